/*
 * An EZ GUI button that never changes its control state, because SetControlState is overridden
 * with an empty body.
 */
using UnityEngine;

/// <summary>
/// UI 버튼(상태변화 없음)
/// </summary>
[AddComponentMenu("GARRILIX/Controls/No State Button")]
public class GARRILIX_UIButton_NoState : UIButton
{
	public override void SetControlState( UIButton.CONTROL_STATE s, bool suppressTransitions )
	{
	}
}
