/*
 * An EZ GUI button that sets UIManager's ray state from its own input before the normal button
 * handling. A repeat button keeps the ray constant while ACTIVE and inactive otherwise. Other
 * buttons request a momentary ray on their invoking event.
 */
using UnityEngine;

[AddComponentMenu("EZ GUI/Controls/Action Button")]
public class UIActionBtn : UIButton 
{
	public override void OnInput( ref POINTER_INFO ptr )
	{
		if( deleted )
			return;

		// A disabled or hidden button skips the ray change and gets only base handling.
		if( !m_controlIsEnabled || IsHidden() )
		{
			base.OnInput( ref ptr );
			return;
		}

		if( repeat )
		{
			UIManager.instance.RayActive = controlState == CONTROL_STATE.ACTIVE ? UIManager.RAY_ACTIVE_STATE.Constant : UIManager.RAY_ACTIVE_STATE.Inactive;
		}
		else if( ptr.evt == whenToInvoke )
		{
			UIManager.instance.RayActive = UIManager.RAY_ACTIVE_STATE.Momentary;
		}

		base.OnInput( ref ptr );
	}

	/// <summary>
	/// Creates a new GameObject at pos and returns the UIActionBtn added to it.
	/// </summary>
	public static UIActionBtn Create( string name, Vector3 pos )
	{
		GameObject go = new GameObject( name );
		go.transform.position = pos;
		return (UIActionBtn)go.AddComponent( typeof( UIActionBtn ) );
	}
	
	public static UIActionBtn Create( string name, Vector3 pos, Quaternion rotation )
	{
		GameObject go = new GameObject( name );
		go.transform.position = pos;
		go.transform.rotation = rotation;
		return (UIActionBtn)go.AddComponent( typeof( UIActionBtn ) );
	}
}
