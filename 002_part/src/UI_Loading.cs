/*
 * Loading screen that ignores button presses until SetFinish is called. After that, the first
 * press marks the finishing animation as done and passes the press on to the base menu.
 */
using UnityEngine;

public class UI_Loading : GARRILIX_Menu {
	private bool mIsFinish;
	private bool mIsFinishAnimation;
	
	public void SetFinish ()
	{
		this.mIsFinish = true;
		this.UpdateStatus();
	}
	
	public bool IsFinishAnimation ()
	{
		return this.mIsFinishAnimation;
	}
	
	public override bool OnButtonPressed (GARRILIX_ButtonAction iButton)
	{
		// Returning false before SetFinish leaves IsFinishAnimation false.
		if (this.mIsFinish == false) { return false; }
		
		this.mIsFinishAnimation = true;
		return base.OnButtonPressed(iButton);
	}
	
	protected override void Awake ()
	{
		base.Awake();
		this.mIsFinish = false;
		this.mIsFinishAnimation = false;
	}
	
	protected override void Start ()
	{
		this.UpdateStatus();
	}
	
	private void UpdateStatus ()
	{
	}
}
