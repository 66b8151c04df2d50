/*
 * Stands in for EZ GUI's panels: UIPanelBase, UIPanel, UIPanelManager.SHOW_MODE and EZTransition.
 * BringIn activates the panel's GameObject and runs its bring-in transition; Dismiss runs the
 * dismiss transition and, when it completes and deactivateAllOnDismiss is set, deactivates the
 * GameObject. A transition only takes time (TRANSITION_SECONDS of real time, so a paused game
 * still opens and closes its menus). On completion, the delegates added with
 * AddTempTransitionDelegate are called once and dropped.
 */
using UnityEngine;

public class UIPanelManager
{
	public enum SHOW_MODE
	{
		BringInForward,
		DismissForward
	}
}

/// <summary>One of a panel's transitions; it runs for a fixed time after its panel starts it.</summary>
public class EZTransition
{
	public const float TRANSITION_SECONDS = 0.25f;

	private readonly UIPanelBase mPanel;
	private bool mIsRunning;
	private float mEndTime;

	internal EZTransition(UIPanelBase panel) { mPanel = panel; }

	public bool IsRunning() { return mIsRunning; }

	/// <summary>Ends a running transition at once, with its completion.</summary>
	public void End()
	{
		if (!mIsRunning) { return; }
		mIsRunning = false;
		mPanel.OnTransitionEnd(this);
	}

	internal void Start()
	{
		mIsRunning = true;
		mEndTime = Time.realtimeSinceStartup + TRANSITION_SECONDS;
	}

	internal void Step()
	{
		if (mIsRunning && Time.realtimeSinceStartup >= mEndTime) { End(); }
	}
}

public class UIPanelBase : MonoBehaviour
{
	public delegate void TransitionCompleteDelegate(UIPanelBase panel, EZTransition transition);

	/// <summary>When set, a completed dismiss deactivates the panel's GameObject (and so all below it).</summary>
	public bool deactivateAllOnDismiss = true;

	protected bool m_controlIsEnabled = true;

	private EZTransition[] mTransitions;
	private EZTransition mRunning;
	private bool mIsShown;
	private TransitionCompleteDelegate mTempDelegates;

	/// <summary>While false, the UIButtons whose nearest panel this is ignore input.</summary>
	public bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set { m_controlIsEnabled = value; }
	}

	public EZTransition GetTransition(UIPanelManager.SHOW_MODE mode)
	{
		if (mTransitions == null)
		{
			mTransitions = new EZTransition[2];
			for (int i = 0; i < mTransitions.Length; i++) { mTransitions[i] = new EZTransition(this); }
		}
		return mTransitions[(int)mode];
	}

	public void AddTempTransitionDelegate(TransitionCompleteDelegate del) { mTempDelegates += del; }

	public virtual void BringIn()
	{
		StartTransition(UIPanelManager.SHOW_MODE.BringInForward, true);
		gameObject.SetActive(true);
	}

	public virtual void Dismiss()
	{
		StartTransition(UIPanelManager.SHOW_MODE.DismissForward, false);
	}

	/// <summary>Called by a transition as it ends.</summary>
	internal void OnTransitionEnd(EZTransition transition)
	{
		if (mRunning == transition) { mRunning = null; }

		TransitionCompleteDelegate delegates = mTempDelegates;
		mTempDelegates = null;
		if (delegates != null) { delegates(this, transition); }

		// The completion runs first; a BringIn started from it keeps the panel active.
		if (!mIsShown && deactivateAllOnDismiss) { gameObject.SetActive(false); }
	}

	protected virtual void Update()
	{
		if (mRunning != null) { mRunning.Step(); }
	}

	/// <summary>A transition still running is ended (with its completion) before the next starts.</summary>
	private void StartTransition(UIPanelManager.SHOW_MODE mode, bool isShown)
	{
		if (mRunning != null) { mRunning.End(); }
		mIsShown = isShown;
		mRunning = GetTransition(mode);
		mRunning.Start();
	}
}

public class UIPanel : UIPanelBase
{
}
