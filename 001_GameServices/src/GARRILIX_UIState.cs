/*
 * The state IDs and base classes for states run by GARRILIX_UIBase's state machine.
 * GARRILIX_UIStateBase fixes the owner type so a state can call GetThis() to get its typed owner.
 */
using UnityEngine;

// USUALLY is 0: GetState() reports it before any state is requested.
public enum GARRILIX_UIState
{
	USUALLY,
	HOLD,
	DECISION,
	DISABLE,
	BRING_IN,
	DISMISS,
}

public class GARRILIX_UIStateCore : EL_FSMState<GARRILIX_UIState, GARRILIX_UIBase>
{
	#region Protected
	/// <summary>
	/// The cast uses as, so this returns null when the owner is not a T_TYPE.
	/// </summary>
	protected T_TYPE GetThis<T_TYPE>() where T_TYPE : GARRILIX_UIBase
	{
		return GetThis() as T_TYPE;
	}
	#endregion
}

public class GARRILIX_UIStateBase<T_TYPE> : GARRILIX_UIStateCore where T_TYPE : GARRILIX_UIBase
{
	#region Protected
	protected T_TYPE GetThis()
	{
		return GetThis<T_TYPE>();
	}
    #endregion
}
