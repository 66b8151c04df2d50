/*
 * Pressed-look state. On entry it records the press time on the button and tints HOLD_COLOR. It
 * then moves the local scale toward HOLD_SCALE at a fixed speed, snapping to it once every moving
 * axis has reached or passed the target.
 */
using System;
using UnityEngine;

public class GARRILIX_ButtonState_Hold : GARRILIX_UIStateBase<GARRILIX_Button> {
		private bool mIsEnabled;
		private Transform mTransform;
		private Vector3 mScale;
		private Vector3 mVelocity;
		private bool mIsFinish;
		private DateTime mUpdateTime;

		public override void Enter() {
			base.Enter();
			base.GetThis().SetPress(DateTime.Now);
			UI_Color uiColor = base.GetThis().GetComponent<UI_Color>();
			UIButton uiButton = base.GetThis().GetComponent<UIButton>();
			if (base.GetThis().IsDisableColor == false) {
				if (uiColor != null) {
					uiColor.SetColor(GARRILIX_Button.HOLD_COLOR);
				}
				else if (uiButton != null) {
					uiButton.SetColor(GARRILIX_Button.HOLD_COLOR);
				}
			}
			// IsAutoFeedback is read only on entry, so changing it mid-hold has no effect until
			// the next entry.
			this.mIsEnabled = base.GetThis().IsAutoFeedback;
			this.mTransform = base.GetThis().transform;
			this.mScale = this.mTransform.localScale;
			// Per-second speed: (0.8 - 1.0) / HOLD_SECONDS is about -3 for x and y and 0 for z, so
			// shrinking from 1.0 takes roughly 0.067 s.
			this.mVelocity = (GARRILIX_Button.HOLD_SCALE - GARRILIX_Button.USUALLY_SCALE) / GARRILIX_Button.HOLD_SECONDS;
			this.mIsFinish = false;
			this.mUpdateTime = DateTime.Now;
		}

		public override void Update() {
			base.Update();
			if (this.mIsEnabled == false) {
				return;
			}
			if (this.mIsFinish) {
				return;
			}
			DateTime time = DateTime.Now;
			TimeSpan span = time - this.mUpdateTime;
			// Steps by the real time since the last update, so the animation length does not
			// depend on frame rate.
			this.mScale = this.mScale + (this.mVelocity * (float)span.TotalSeconds);
			this.mIsFinish = true;
			// An axis with zero speed, such as z, never blocks finishing. A start scale already at
			// or below the target finishes on the first update.
			if (this.mVelocity.x > 0.0f && this.mScale.x < GARRILIX_Button.HOLD_SCALE.x) {
				this.mIsFinish = false;
			}
            else if (this.mVelocity.x < 0.0f && this.mScale.x > GARRILIX_Button.HOLD_SCALE.x) {
				this.mIsFinish = false;
			}
            if (this.mVelocity.y > 0.0f && this.mScale.y < GARRILIX_Button.HOLD_SCALE.y) {
				this.mIsFinish = false;
			}
            else if (this.mVelocity.y < 0.0f && this.mScale.y > GARRILIX_Button.HOLD_SCALE.y) {
				this.mIsFinish = false;
			}
			if (this.mVelocity.z > 0.0f && this.mScale.z < GARRILIX_Button.HOLD_SCALE.z) {
				this.mIsFinish = false;
			}
            else if (this.mVelocity.z < 0.0f && this.mScale.z > GARRILIX_Button.HOLD_SCALE.z) {
				this.mIsFinish = false;
			}
			if (this.mIsFinish) {
				this.mTransform.localScale = GARRILIX_Button.HOLD_SCALE;
			}
			else {
				this.mTransform.localScale = this.mScale;
			}
			this.mUpdateTime = time;
		}

		public override void Exit() {
			base.Exit();
			// While repeating, the hold color is kept, matching the usual state, which also paints
			// HOLD_COLOR during a repeat.
			if (base.GetThis().IsDisableColor == false && base.GetThis().IsRepeating() == false) {
				UI_Color uiColor = base.GetThis().GetComponent<UI_Color>();
				UIButton uiButton = base.GetThis().GetComponent<UIButton>();
				if (uiColor != null) {
					uiColor.SetColor(GARRILIX_Button.USUALLY_COLOR);
				}
				else if (uiButton != null) {
					uiButton.SetColor(GARRILIX_Button.USUALLY_COLOR);
				}
			}
		}
}
