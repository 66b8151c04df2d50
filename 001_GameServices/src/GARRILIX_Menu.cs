/*
 * Runs a UIPanel as a menu screen. Boot, or a deferred bring-in from Start, slides the panel in,
 * and Terminate slides it out. Each phase is reported by SendMessage to the resume object that
 * opened the menu. When the transition is not running, the completion handler is called directly,
 * so OnBootFinish and OnTerminateFinish still run. A parent that uses BootChild passes its own
 * GameObject as the resume object, so the child's OnBringIn and OnDismissFinish messages disable
 * and later re-enable the parent and fade its blind overlay.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("GARRILIX/Controllers/Menu")]
[RequireComponent(typeof(UIPanel))]
public class GARRILIX_Menu : GARRILIX_Controller
{
	/// <summary>
	/// These names match the protected OnBringIn, OnBringInFinish, OnDismiss and OnDismissFinish
	/// handlers, so a parent menu that receives them runs those handlers with the sending child as
	/// the argument.
	/// </summary>
	private const string MESSAGE_ON_BRING_IN = "OnBringIn";
	private const string MESSAGE_ON_BRING_IN_FINISH = "OnBringInFinish";
	private const string MESSAGE_ON_DISMISS = "OnDismiss";
	private const string MESSAGE_ON_DISMISS_FINISH = "OnDismissFinish";
	
	/// <summary>
	/// Awake uses this to set the starting flags: when true, the menu starts not booted and
	/// terminated; when false, it starts booted and not terminated.
	/// </summary>
	public bool DismissOnStart;

    private UIPanel mPanel;
    private EZTransition mBringIn;
    private EZTransition mDismiss;

    /// <summary>
    /// False until Start runs; a Boot before then only records the request, and Start performs the
    /// bring-in a frame later.
    /// </summary>
    private bool mIsStart;
    private bool mIsBoot;
	private bool mIsTerminate;
    /// <summary>
    /// Receives every callback message; when null, CallbackMessage sends nothing.
    /// </summary>
    private GameObject mResumeObject;

    /// <summary>
    /// Only one child is tracked at a time; BootChild terminates the previous child first.
    /// </summary>
    private GARRILIX_Menu mChild;
    /// <summary>
    /// While false, ESCAPE presses are still reported as consumed but do nothing.
    /// </summary>
    private bool mIsEscape;

    #region Public
    /// <summary>
    /// Ignored while booted; mIsBoot is only cleared by OnTerminateFinish, so a menu can be booted
    /// again only after its dismiss transition has completed.
    /// </summary>
    public virtual void Boot(GameObject iResumeObject)
    {
        if (IsBoot()) { return; }

		mIsBoot = true;
		mResumeObject = iResumeObject;

        if (mIsStart) { BringIn(mResumeObject); }
    }
    protected virtual void BringIn(GameObject iResumeObject)
    {
        mResumeObject = iResumeObject;
		
        mPanel.BringIn();
        mPanel.AddTempTransitionDelegate(OnTransitionComplete);
		
        // Snaps the blind without a tween to match the current enabled state, so a disabled panel
        // shows its overlay at once.
        SetBlind(!IsEnable(), false);
		CallbackMessage(MESSAGE_ON_BRING_IN);
		
        // Without a running transition no completion would arrive, so completion is invoked here
        // to keep OnBootFinish in the sequence.
        if (!mBringIn.IsRunning()) { OnTransitionComplete(null, mBringIn); }
    }

    /// <summary>
    /// Replaces the resume object before dismissing, so the dismiss messages go to the new
    /// receiver; passing null silences them.
    /// </summary>
    public void Terminate(GameObject iResumeObject)
    {
        if (IsTerminate()) { return; }

		mResumeObject = iResumeObject;

        Terminate();
    }
    /// <summary>
    /// Ignored until OnBootFinish has cleared mIsTerminate, so a Terminate during the bring-in has
    /// no effect.
    /// </summary>
    public virtual void Terminate()
    {
        if(IsTerminate()) { return; }
		
		mIsTerminate = true;

        if (mChild != null)
        {
            mChild.Terminate();
            mChild = null;

            // The child's OnDismissFinish can no longer clear mChild here, so this menu re-enables
            // itself directly and its blind fades out.
            SetEnable(true);
        }

		mPanel.Dismiss();
		mPanel.AddTempTransitionDelegate(OnTransitionComplete);
		
		CallbackMessage(MESSAGE_ON_DISMISS);
		
        if (!mDismiss.IsRunning()) { OnTransitionComplete(null, mDismiss); }
    }

    public bool IsBoot() { return mIsBoot; }
	public bool IsTerminate() { return mIsTerminate; }


    public bool IsEnable() { return mPanel.controlIsEnabled; }
    /// <summary>
    /// Applies the state to the panel and to every GARRILIX_Button below it, and fades the blind in
    /// when disabling and out when enabling.
    /// </summary>
    public virtual void SetEnable(bool iEnable)
    {
		mPanel.controlIsEnabled = iEnable;

        GARRILIX_Button[] buttons = GetComponentsInChildren<GARRILIX_Button>();
        for (int i = 0; i < buttons.Length; i++) { buttons[i].SetControl(iEnable); }

		SetBlind(!iEnable, true);
    }

    /// <summary>
    /// Returns true when the press is consumed. BACK and ESCAPE always return true, even when
    /// ESCAPE is ignored; all other types return false.
    /// </summary>
    public override bool OnButtonPressed(GARRILIX_ButtonAction iButton)
    {
        switch (iButton.Type)
        {
            case GARRILIX_ButtonAction.SystemType.BACK:
                OnBack();
                return true;
            
            case GARRILIX_ButtonAction.SystemType.ESCAPE:
                if (mIsEscape)
                {
                    // An override of OnEscape that returns false falls back to the BACK behaviour.
                    if (!OnEscape()) { OnBack(); }
                }
                return true;

            default:
                { }break;
        }

        return false;
    }

    public void BootChild(GARRILIX_Menu iMenu)
    {
        // The old child is terminated with a null resume object, so its dismiss messages never
        // reach this menu; the new child's OnBringIn message, sent to this GameObject, disables
        // this menu.
        if (mChild != null) { mChild.Terminate(null); }
        iMenu.Boot(this.gameObject);

        mChild = iMenu;
    }

    public void SetEscape(bool iIs) { mIsEscape = iIs; }
    #endregion

    #region Protected
    protected virtual void OnBack() { Terminate(); }
    protected virtual bool OnEscape() { return false; }
    
    protected virtual void OnBootFinish() 
	{
		// Reopens the way for Terminate only once the bring-in has finished.
		mIsTerminate = false; 
		CallbackMessage(MESSAGE_ON_BRING_IN_FINISH);
	}
    protected virtual void OnTerminateFinish() 
	{ 
		mIsBoot = false;
		CallbackMessage(MESSAGE_ON_DISMISS_FINISH);
	}

    protected virtual void OnBringIn(GARRILIX_Menu iMenu) { SetEnable(false); }
    protected virtual void OnBringInFinish(GARRILIX_Menu iMenu) { }

    protected virtual void OnDismiss(GARRILIX_Menu iMenu) { }
    /// <summary>
    /// Clears mChild only when the finishing menu is the current child, so a dismiss from another
    /// menu using this object as resume object keeps the current child.
    /// </summary>
    protected virtual void OnDismissFinish(GARRILIX_Menu iMenu) 
    {
        if (mChild == iMenu) { mChild = null; }
        SetEnable(true); 
    }

    protected void CallbackMessage(string iFunction)
    {
        CallbackMessage(iFunction, this);
    }
    protected void CallbackMessage(string iFunction, object iParameter)
    {
        if (mResumeObject == null) { return; }
		// DontRequireReceiver lets the resume object lack any of these handlers.
		mResumeObject.SendMessage(iFunction, iParameter, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Returns the text after the prefix, or null. For example, "level_3" with "level_" gives "3",
    /// while "level_" alone or "stage_3" gives null.
    /// </summary>
    protected string GetValueFromPrefix(string iString, string iPrefix)
    {
        if (iString.Length <= iPrefix.Length) { return null; }
        if (iString.Substring(0, iPrefix.Length) != iPrefix) { return null; }

        return iString.Substring(iPrefix.Length);
    }

    protected GameObject GetResumeObject() { return mResumeObject; }
    #endregion

    #region MonoBehaviour
    protected override void Awake()
    {
        mPanel = GetComponent<UIPanel>();
        mBringIn = mPanel.GetTransition(UIPanelManager.SHOW_MODE.BringInForward);
        mDismiss = mPanel.GetTransition(UIPanelManager.SHOW_MODE.DismissForward);

		mIsStart = false;
		mIsBoot = !DismissOnStart;
		// With DismissOnStart set, the menu starts as not booted and already terminated; otherwise
		// it starts as booted and not terminated.
		mIsTerminate = !mIsBoot;
		mResumeObject = null;

		mChild = null;
		mIsEscape = true;

        base.Awake();
    }

    protected virtual void Start()
    {
        GameObject resumeObject = mResumeObject;
		bool deactivateAllOnDismiss = mPanel.deactivateAllOnDismiss;
		if (DismissOnStart)
		{
			// A true value here means Boot ran between Awake and Start. The resume object and
			// deactivateAllOnDismiss are suspended during this forced dismiss, and StartOnBoot
			// restores both.
			if (mIsBoot) 
			{
				mResumeObject = null;
				mPanel.deactivateAllOnDismiss = false;
			}
			
			mPanel.Dismiss();
			// Ends the dismiss at once so the panel starts hidden without animating.
			mDismiss.End();
		} 

        mIsStart = true;

        if (DismissOnStart && mIsBoot) { StartCoroutine(StartOnBoot(resumeObject, deactivateAllOnDismiss)); }
    }

    /// <summary>
    /// Checks both action IDs that SetBlind sends.
    /// </summary>
    protected bool IsBlindAnimation()
    {
        if (IsExecutingTween("OnBlindActive")) { return true; }
        if (IsExecutingTween("OnBlindDeactive")) { return true; }

        return false;
    }
    #endregion

    #region Auxiliary
    private IEnumerator StartOnBoot(GameObject iResumeObject, bool iDeactivateAllOnDismiss)
    {
        // Waits one frame after the forced dismiss in Start before restoring settings and bringing
        // the panel in.
        yield return null;

		mPanel.deactivateAllOnDismiss = iDeactivateAllOnDismiss;
        BringIn(iResumeObject);
    }

	/// <summary>
	/// Completions of any other transition are ignored.
	/// </summary>
	private void OnTransitionComplete(UIPanelBase iPanel, EZTransition iTransition)
	{
		if (iTransition == mBringIn) 
		{
			OnBootFinish();
		}
		else if (iTransition == mDismiss) 
		{
			OnTerminateFinish();
		}
	}

    private void SetBlind(bool iIsActive, bool iIsTween)
    {
        ExecuteTween((iIsActive) ? "OnBlindActive" : "OnBlindDeactive", iIsTween);
    }
    #endregion
}
