/*
 * Modal dialog built on GARRILIX_Menu. SetUp fills in the message, picks one, two or three of the
 * Buttons by index and parents them onto the matching locator set; BringIn then shows only those
 * buttons. Pressing one stores its index as the result and terminates the dialog. When termination
 * finishes, an OnDialogFinish callback is sent, after which GetResult reports the index or
 * RESULT_NONE.
 */
using UnityEngine;

[AddComponentMenu("GARRILIX/Controllers/Dialog")]
public class GARRILIX_Dialog : GARRILIX_Menu {
		public const int	RESULT_NONE = -1;
		private const string MESSAGE_ON_DIALOG_FINISH = "OnDialogFinish";
		public SpriteText	Message;
		public Transform[]	Buttons;
		public Transform[]	Locator_1;
		public Transform[]	Locator_2;
		public Transform[]	Locator_3;
		private int[] mButtons;
		private int mResult;

		public int GetResult() {
			return this.mResult;
		}

		public bool SetUp(string iMessage, params int[] iButtons) {
			// Refuses to change a dialog that is already booted.
			if (base.IsBoot()) {
				return false;
			}
			this.Message.Text = iMessage;
			this.mButtons = iButtons;
			Transform[] locators = null;
			// Only one to three buttons are handled; any other count leaves locators null and
			// returns false.
			switch (iButtons.Length) {
				case 1:	{
					locators = this.Locator_1;
					break;
				}
				case 2: {
					locators = this.Locator_2;
					break;
				}
				case 3: {
					locators = this.Locator_3;
					break;
				}
			}
			if (locators == null) {
				return false;
			}
			// Example: SetUp(msg, 0, 2) puts Buttons[0] under Locator_2[0] and Buttons[2] under
			// Locator_2[1].
			for (int i = 0; i < locators.Length; ++i) {
				Transform button = this.Buttons[this.mButtons[i]];
				Vector3 scale = button.localScale;
				button.parent = locators[i];
				button.localPosition = Vector3.zero;
				button.localRotation = Quaternion.identity;
				// Reparenting keeps the world scale and changes the local one, so the saved local
				// scale is put back under the new parent.
				button.localScale = scale;
			}
			return true;
		}

		public override void Boot(GameObject iResumeObject) {
			// Cleared before booting so an earlier answer is not reported again.
			this.mResult = GARRILIX_Dialog.RESULT_NONE;
            base.Boot(iResumeObject);
		}

		protected override void BringIn(GameObject iResumeObject) {
			base.BringIn(iResumeObject);
			for(int i = 0; i < this.Buttons.Length; ++i) {
				bool isEnable = false;
				if (this.mButtons != null) {
					foreach (int index in this.mButtons) {
						if (index == i) {
							isEnable = true;
							break;
						}
					}
				}
				if (this.Buttons[i] != null) {
					this.Buttons[i].gameObject.SetActive(isEnable);
				}
			}
		}

		public override bool OnButtonPressed(GARRILIX_ButtonAction iButton) {
			for (int i = 0; i < this.Buttons.Length; ++i) {
				if (this.Buttons[i] == null) {
					continue;
				}
				// Buttons are matched by GameObject name, so each entry needs a distinct name.
				if (iButton.name == this.Buttons[i].name) {
					this.mResult = i;
					this.Terminate();
					return true;
				}
			}
			return base.OnButtonPressed(iButton);
		}

		protected override void OnTerminateFinish() {
			base.OnTerminateFinish();
			this.CallbackMessage(GARRILIX_Dialog.MESSAGE_ON_DIALOG_FINISH);
		}

		protected override void Awake() {
			base.Awake();
			this.mButtons = null;
			this.mResult = GARRILIX_Dialog.RESULT_NONE;
		}
}
