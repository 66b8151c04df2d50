/*
 * Base for clickable controls. SetUp finds the nearest ancestor carrying a GARRILIX_IController
 * and sends presses to it through OnPressed. When the controller accepts, the control moves to
 * DECISION and plays PressedSound. Awake fills every UI state with a dummy state so the state
 * machine always has an entry, and it can run SetUp straight away. A typed parameter can be
 * attached for the controller to read.
 */
using UnityEngine;

public class GARRILIX_ButtonAction : GARRILIX_UIBase {
		public SystemType	Type = SystemType.NONE;
		public SE			PressedSound;
		public bool			SetUpOnAwake = true;
		private GARRILIX_IController	mController;
		private object				mParameter;

		public enum SystemType {
			NONE,
			BACK,
			ESCAPE,
		}

		public virtual void SetUp() {
			Transform parent = base.transform.parent;
			// The search starts at the parent, so a controller on this same object is not used.
			while (parent != null) {
				Component[] components = parent.GetComponents<Component>();
				foreach (Component component in components) {
					this.mController = component as GARRILIX_IController;
					if (this.mController != null) {
						break;
					}
				}
				if (this.mController != null) {
					break;
				}
				parent = parent.parent;
			}
			if (this.mController == null) {
				Debug.LogWarning(base.name + " Button: Controller is Missing");
			}
			base.ChangeState(GARRILIX_UIState.USUALLY);
		}

		public bool IsParameter<T_TYPE>() {
			if (this.mParameter is T_TYPE) {
				return true;
			}
			return false;
		}

		public void SetParameter<T_TYPE>(T_TYPE iParameter) {
			this.mParameter = iParameter;
		}

		public T_TYPE GetParameter<T_TYPE>() {
			// The cast throws when the stored object is not a T_TYPE; check with IsParameter
			// first.
			return (T_TYPE)this.mParameter;
		}

		protected override void Awake() {
			base.Awake();
			this.mController = null;
			this.mParameter = null;
			GARRILIX_UIState[] states = (GARRILIX_UIState[])System.Enum.GetValues(typeof(GARRILIX_UIState));
			foreach (GARRILIX_UIState state in states) {
				base.SetState(state, new GARRILIX_ButtonState_Dummy());
			}
			if (this.SetUpOnAwake) {
				this.SetUp();
			}
		}

		protected virtual bool OnPressed() {
			if (this.mController != null) {
				GARRILIX_UIState state = base.GetState();
				// Presses while in DECISION or DISABLE are ignored.
				if (state == GARRILIX_UIState.USUALLY || state == GARRILIX_UIState.HOLD) {
					if (this.mController.OnButtonPressed(this)) {
						base.ChangeState(GARRILIX_UIState.DECISION);
						SoundManager.Play(this.PressedSound);
						return true;
					}
				}
			}
			else {
				Debug.LogError(base.name + " Button: Controller is Missing");
			}
			return false;
		}
}
