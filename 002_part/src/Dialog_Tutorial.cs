/*
 * Tutorial dialog that shows a message and an optional image and closes when the player taps.
 * After boot finishes, taps are ignored for half a second. The first touch that begins after that
 * is tracked by finger ID, and the dialog terminates when that same finger lifts.
 */
using UnityEngine;

public class Dialog_Tutorial : UI_Dialog
{
	//================================================================================
	// 定数(readonly).
	//================================================================================
	private const float							TAP_WAIT_SECONDS	= 0.5f;
	
	//================================================================================
	// 非const関数変数.
	//================================================================================
	public UI_Resource							Image;

	private bool								mIsBootFinish;
	private float								mSeconds;
	private int									mFingerID;



	//=====================================
	// UI_Dialog オーバーライド.
	//=====================================
	public bool SetUp( string iMessage, int iID )
	{
		this.Message.Text		= iMessage;
		// A negative ID shows no image and leaves the Image component as it was.
		if( iID >= 0 && this.Image != null )
		{
			this.Image.Type		= UI_ResourceType.TUTORIAL_IMAGE;
			this.Image.SetResource( iID );
		}
		
		return	true;
	}

	public override void Boot( GameObject iResumeObject )
	{
		base.Boot( iResumeObject );

		// Input handling stays off until OnBootFinish sets this flag, and the wait timer restarts
		// there, so the half second is counted from the end of the boot.
		this.mIsBootFinish	= false;
		this.mSeconds		= 0.0f;
		this.mFingerID		= -1;
	}
	
	public override bool OnButtonPressed( GARRILIX_ButtonAction iButton )
	{
		return	base.OnButtonPressed( iButton );
	}

	
	//=====================================
	// UI_MenuBase オーバーライド.
	//=====================================
	protected override void OnBootFinish()
	{
		base.OnBootFinish();
		
		this.mIsBootFinish		= true;
		this.mSeconds			= 0.0f;
		this.mFingerID			= -1;
	}


	//=====================================
	// MonoBehaviour オーバーライド.
	//=====================================
	private void Update()
	{
		if( !this.IsBoot() )
		{
			return;
		}
		
		if( !this.IsEnable() )
		{
			return;
		}

		if( !this.mIsBootFinish )
		{
			return;
		}

		// mSeconds grows by Time.deltaTime, which follows Time.timeScale, so while the game is
		// paused at scale zero the wait never ends.
		if( this.mSeconds >= TAP_WAIT_SECONDS )
		{
			EL_InputManager	manager		= EL_InputManager.GetInstance();
			
			EL_InputManager.Touch	touch		= new EL_InputManager.Touch();
			bool					success	=
				( this.mFingerID != -1 )
				? manager.GetTouchFromFingerID( out touch, this.mFingerID )
				: manager.GetTouch( out touch );
			if( success )
			{
				if( this.mFingerID != -1 )
				{
					if( touch.Phase == TouchPhase.Ended )
					{
						this.Terminate();
					}
				}
				else
				{
					if( touch.Phase == TouchPhase.Began )
					{
						this.mFingerID	= touch.FingerID;
					}
				}
			}
			else
			{
				// If the tracked finger can no longer be read, tracking is dropped and the next
				// touch that begins is captured instead.
				this.mFingerID	= -1;
			}
		}

		this.mSeconds	+= Time.deltaTime;
	}



	//================================================================================
	// 内部関数.
	//================================================================================
	private void UpdateStatus()
	{
	}
}
