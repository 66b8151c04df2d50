/*
 * A dialog that labels its buttons the same way as the common dialog, by index as Cancel, OK, Yes
 * and No. On Terminate it quits the application when the result is DIALOG_YES, before the base
 * dialog tears down.
 */
using UnityEngine;

public class Dialog_Quit : UI_Dialog
{
	public override void Terminate()
	{
		// The quit request runs before base.Terminate, so the dialog's own cleanup still happens
		// either way.
		if (GetResult() == UI_Manager.DIALOG_YES)
		{
			Application.Quit();
		}

		base.Terminate();
	}

	protected override void Awake()
	{
		base.Awake();

		if (Buttons.Length > 0)
			SetLabel(Buttons[0], "Dialog_Cancel");
		if (Buttons.Length > 1)
			SetLabel(Buttons[1], "Dialog_OK");
		if (Buttons.Length > 2)
			SetLabel(Buttons[2], "Dialog_Yes");
		if (Buttons.Length > 3)
			SetLabel(Buttons[3], "Dialog_No");
	}

	private void SetLabel(Transform iButton, string iStringID)
	{
		if (iButton == null)
			return;

		var sprite = iButton.GetComponentInChildren<SpriteText>();
		if (sprite != null)
		{
			sprite.Text = GameStrings.GetString(iStringID);
		}
	}
}
