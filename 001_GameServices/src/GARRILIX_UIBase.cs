/*
 * Gives a UI MonoBehaviour a state machine keyed by GARRILIX_UIState. The machine is created in Awake,
 * updated every frame and terminated in OnDestroy. BringIn and Dismiss request the matching
 * states, and subclasses install their own state objects through SetState.
 */
using UnityEngine;

public class GARRILIX_UIBase : MonoBehaviour 
{
	EL_FSM<GARRILIX_UIState, GARRILIX_UIBase>	mFSM;

	#region Public
	public GARRILIX_UIState GetState() { return mFSM.GetRequestState(); }

	public virtual bool ChangeState(GARRILIX_UIState iState)
	{
		// Reports false without changing state when mFSM.IsState returns false for the requested
		// ID.
		if (!mFSM.IsState(iState)) { return false; }

		return mFSM.ChangeState(iState);
	}

    public virtual void BringIn() { ChangeState(GARRILIX_UIState.BRING_IN); }
    public virtual void Dismiss() { ChangeState(GARRILIX_UIState.DISMISS); }
    #endregion

    #region Protected
    protected virtual void SetState(GARRILIX_UIState iStateID, GARRILIX_UIStateCore iState)
    {
        mFSM.SwapState(iStateID, iState);
    }
    #endregion

    #region MonoBehaviour
    protected virtual void Awake() { mFSM = new EL_FSM<GARRILIX_UIState, GARRILIX_UIBase>().Initialize(this); }
    protected virtual void OnDestroy()
    {
        if (mFSM != null)
        {
            mFSM.Terminate();
            mFSM = null;
        }
    }

	protected virtual void Update() { mFSM.Update(); }
	#endregion
}
