/*
 * An EZ GUI button that opens URL after its delay when the invoking pointer event arrives. The URL
 * is skipped when the device reports no network reachability.
 */
using UnityEngine;

[AddComponentMenu("EZ GUI/Controls/Weblink Button")]
public class UIBtnWWW : UIButton 
{
	public string URL;
	
	public override void OnInput(ref POINTER_INFO ptr)
	{
		if( deleted )
			return;
		
		base.OnInput(ref ptr);

		// Base handling has already run at this point, so a disabled or hidden button still
		// processes input but never opens the link.
		if( !m_controlIsEnabled || IsHidden() )
			return;
		
		if( ptr.evt == whenToInvoke )
		{
			// DoURL is scheduled by name, delay seconds after the event.
			Invoke( "DoURL", delay );
		}
	}
	
	protected void DoURL()
	{
		if( Application.internetReachability != NetworkReachability.NotReachable )
		{
			Application.OpenURL( URL );
		}
	}
	
	public override void Copy( SpriteRoot s )
	{
		// Copies with all flags.
		Copy( s, ControlCopyFlags.All );
	}
	
	public override void Copy( SpriteRoot s, ControlCopyFlags flags )
	{
		base.Copy( s, flags );
		// URL is taken only from another UIBtnWWW and only when the Settings flag is set.
		if( !( s is UIBtnWWW ) )
			return;	
		
		UIBtnWWW o = (UIBtnWWW)s;		
		if ((flags & ControlCopyFlags.Settings) == ControlCopyFlags.Settings)
		{
			URL = o.URL;
		}
	}
	

	public static UIBtnWWW Create( string name, Vector3 pos )
	{
		GameObject go = new GameObject( name );
		go.transform.position = pos;
		return (UIBtnWWW)go.AddComponent( typeof( UIBtnWWW ) );
	}
	
	public static UIBtnWWW Create( string name, Vector3 pos, Quaternion rotation )
	{
		GameObject go = new GameObject( name );
		go.transform.position = pos;
		go.transform.rotation = rotation;
		return (UIBtnWWW)go.AddComponent( typeof( UIBtnWWW ) );
	}
}
