/*
 * Positions the dialog message before booting it, shifting it by EnglishOffset whenever the
 * language is not Japanese.
 */
using UnityEngine;

public class UI_Dialog : GARRILIX_Dialog {
	public Vector3 EnglishOffset;
	
	private Transform mMessageTransform;
	private Vector3 mMessagePosition;
	
	public override void Boot (GameObject iResumeObject)
	{
		// Starting from the position cached in Awake keeps the offset from accumulating when Boot
		// is called repeatedly.
		Vector3 tPosition = this.mMessagePosition;
		if (Localize.GetLanguage() != Localize.Language.JAPANESE)
		{
			tPosition += this.EnglishOffset;
		}
		this.mMessageTransform.localPosition = tPosition;
		
		base.Boot(iResumeObject);
	}
	
	protected override void Awake ()
	{
		base.Awake();
		this.mMessageTransform = this.Message.transform;
		this.mMessagePosition = this.mMessageTransform.localPosition;
	}
}
