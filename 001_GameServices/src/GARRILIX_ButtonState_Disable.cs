/*
 * Disabled-look state. On entry it sets DISABLE_SCALE when IsAutoFeedback is on and tints
 * DISABLE_COLOR unless IsDisableColor is set, using a UI_Color in preference to the UIButton. On
 * exit it puts back the usual scale and color under the same conditions.
 */
using UnityEngine;

public class GARRILIX_ButtonState_Disable : GARRILIX_UIStateBase<GARRILIX_Button> {
		public override void Enter() {
			base.Enter();
			if (base.GetThis().IsAutoFeedback) {
				base.GetThis().transform.localScale = GARRILIX_Button.DISABLE_SCALE;
			}
			if (base.GetThis().IsDisableColor == false) {
				UI_Color uiColor = base.GetThis().GetComponent<UI_Color>();
				UIButton uiButton = base.GetThis().GetComponent<UIButton>();
				if (uiColor != null) {
					uiColor.SetColor(GARRILIX_Button.DISABLE_COLOR);
				}
				else if (uiButton != null) {
					uiButton.SetColor(GARRILIX_Button.DISABLE_COLOR);
				}
			}
		}

		public override void Exit() {
			base.Exit();
			if (base.GetThis().IsAutoFeedback) {
				base.GetThis().transform.localScale = GARRILIX_Button.USUALLY_SCALE;
			}
			if (base.GetThis().IsDisableColor == false) {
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
