/*
 * Drives a pressable control on top of a UIButton. Each frame, Update maps the UIButton control
 * state to the USUALLY, HOLD or DISABLE visual state, and the inherited state machine runs the
 * matching GARRILIX_ButtonState objects for scale and color feedback. SetUp points the UIButton's
 * callback at OnPressed, so presses reach the controller through the base class. When IsRepeat is
 * set, a touch that stays in HOLD for RepeatStartSeconds switches on the UIButton's repeat mode.
 * Losing the touch, leaving HOLD or disabling the button switches it off again.
 */
using System;
using UnityEngine;

[AddComponentMenu("GARRILIX/Controls/Button")]
[RequireComponent(typeof(UIButton))]
public class GARRILIX_Button : GARRILIX_ButtonAction {
		/// <summary>
		/// Durations of the scale animations in the hold and usual states; each one divides the
		/// scale change to get a per-second speed.
		/// </summary>
		public const float	HOLD_SECONDS = 0.0666666675f;
		public const float	USUALLY_SECONDS = 0.0333333351f;
		public bool			IsAutoFeedback = false;
		public bool			IsDisableColor = false;
		public bool			IsRepeat = false;
		public float		RepeatStartSeconds = 0.0f;
		public static readonly Vector3	HOLD_SCALE = new Vector3(0.8f, 0.8f, 1.0f);
		public static readonly Color	HOLD_COLOR = Color.white;
		public static readonly Vector3	USUALLY_SCALE = new Vector3(1.0f, 1.0f, 1.0f);
		public static readonly Color	USUALLY_COLOR = Color.gray;
		public static readonly Vector3	DISABLE_SCALE = new Vector3(1.0f, 1.0f, 1.0f);
		public static readonly Color	DISABLE_COLOR = new Color(0.25f, 0.25f, 0.25f, 1.0f);
		private UIButton		mButton;
		private BoxCollider		mCollider;
		/// <summary>
		/// Time of the press that starts the repeat countdown; it stays unchanged while a repeat is
		/// running.
		/// </summary>
		private DateTime		mPress;
		/// <summary>
		/// mIsRepeat copies IsRepeat at each press and is cleared when the hold ends;
		/// mIsRepeatStart is set once the UIButton's repeat mode has been switched on.
		/// </summary>
		private bool			mIsRepeat;
		private bool			mIsRepeatStart;

		public override void SetUp() {
			base.SetUp();
			if (this.mButton == null) {
				this.mButton = base.GetComponent<UIButton>();
			}
			// The UIButton calls OnPressed by name, so renaming that method stops every press from
			// arriving.
			this.mButton.scriptWithMethodToInvoke = this;
			this.mButton.methodToInvoke = "OnPressed";
		}

		public void SetEnable(bool iEnable) {
			this.mButton.controlIsEnabled = iEnable;
		}

		public bool IsEnable() {
			return this.mButton.controlIsEnabled;
		}

		public void SetControl(bool iEnable) {
			Collider collider = this.GetCollider();
			if (collider == null) {
				return;
			}
			collider.enabled = iEnable;
		}

		public bool IsControl() {
			Collider collider = this.GetCollider();
			return collider.enabled;
		}

		public void SetHide(bool iIsHide) {
			this.mButton.Hide(iIsHide);
		}

		public bool IsHidden() {
			return this.mButton.IsHidden();
		}

		public void SetPress(DateTime iTime) {
			// Hold.Enter calls this on every entry to HOLD; once a repeat has started, re-entry is
			// ignored so the countdown keeps the first press time.
			if (this.mIsRepeatStart) {
				return;
			}
			this.mPress = iTime;
			this.mIsRepeat = this.IsRepeat;
			this.mIsRepeatStart = false;
		}

		public float GetRepeatSeconds() {
			if (this.mIsRepeatStart == false){
				return 0.0f;
			}
			// Seconds since the repeat began: a press 1.5 s ago with RepeatStartSeconds 0.5 gives
			// 1.0; before the repeat starts the result is 0.
			return Mathf.Max((float)(DateTime.Now - this.mPress).TotalSeconds - this.RepeatStartSeconds, 0.0f);
		}

		public bool IsRepeating() {
			return this.mIsRepeat;
		}

		protected override void Awake() {
			this.mButton = base.GetComponent<UIButton>();
			this.mCollider = base.GetComponent<BoxCollider>();
			this.mPress = DateTime.Now;
			this.mIsRepeat = false;
			this.mIsRepeatStart = false;
			// Components are fetched before base.Awake, which may run SetUp. The real states are
			// registered after it so they replace the dummy states it installs for every
			// GARRILIX_UIState.
			base.Awake();
			base.SetState(GARRILIX_UIState.USUALLY, new GARRILIX_ButtonState_Usually());
			base.SetState(GARRILIX_UIState.HOLD, new GARRILIX_ButtonState_Hold());
			base.SetState(GARRILIX_UIState.DECISION, new GARRILIX_ButtonState_Decision());
			base.SetState(GARRILIX_UIState.DISABLE, new GARRILIX_ButtonState_Disable());
		}

		protected override void Update() {
			if (this.mButton != null) {
				if (this.IsEnable()) {
					UIButton.CONTROL_STATE state = this.mButton.controlState;
					switch (state) {
						// Control states not listed here leave the current visual state unchanged,
						// so DECISION set by OnPressed lasts until one of these comes back.
						case UIButton.CONTROL_STATE.OVER:
						case UIButton.CONTROL_STATE.NORMAL: {
							base.ChangeState(GARRILIX_UIState.USUALLY);
							break;
						}
						case UIButton.CONTROL_STATE.ACTIVE: {
							base.ChangeState(GARRILIX_UIState.HOLD);
							break;
						}
					}
					if (this.IsRepeat) {
						EL_InputManager manager = EL_Singleton<EL_InputManager>.GetInstance();
						EL_InputManager.Touch touch;
						if (manager.GetTouch(out touch)) {
							// Repeat starts only while a touch is down, the press was armed by
							// SetPress and the button is still in HOLD; leaving HOLD cancels it.
							if (this.mIsRepeat && !this.mIsRepeatStart) {
								if (base.GetState() == GARRILIX_UIState.HOLD) {
									float seconds = (float)(DateTime.Now - this.mPress).TotalSeconds;
									if (this.IsRepeat && seconds >= this.RepeatStartSeconds) {
										this.mButton.repeat = true;
										this.mIsRepeatStart = true;
									}
								}
								else {
									this.mButton.repeat = false;
									this.mIsRepeat = false;
									this.mIsRepeatStart = false;
								}
							}
						}
						else {
							// No touch at all ends any repeat.
							this.mButton.repeat = false;
							this.mIsRepeat = false;
							this.mIsRepeatStart = false;
						}
					}
				}
				else {
					base.ChangeState(GARRILIX_UIState.DISABLE);
					if (this.IsRepeat) {
						this.mButton.repeat = false;
						this.mIsRepeat = false;
						this.mIsRepeatStart = false;
					}
				}
			}
			base.Update();
		}

		private BoxCollider GetCollider() {
			if (this.mCollider == null) {
				this.mCollider = base.GetComponent<BoxCollider>();
			}
			return this.mCollider;
		}
}
