/*
 * Full GARRILIX_Button that also controls the buttons under it. It passes each child's press on as
 * its own press, while GetCaller reports that child.
 */
using UnityEngine;

[AddComponentMenu("GARRILIX/Controls/Button Group Button")]
public class GARRILIX_ButtonGroupButton : GARRILIX_Button, GARRILIX_IController {
		private GARRILIX_ButtonAction mCaller;

		public GARRILIX_ButtonAction GetCaller() {
			return this.mCaller;
		}

		public bool OnButtonPressed(GARRILIX_ButtonAction iButton) {
			GARRILIX_ButtonAction previousCaller = this.mCaller;
			this.mCaller = iButton;
			bool result = this.OnPressed();
			this.mCaller = previousCaller;
			return result;
		}

		protected override void Awake() {
			base.Awake();
			this.mCaller = null;
		}
}
