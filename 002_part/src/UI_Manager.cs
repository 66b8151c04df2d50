/*
 * Keeps a static, name-keyed registry of menus and dialogs under the UI root, creating each from a
 * Resources prefab on first request and reusing it afterwards. Initialize must run first: it fills
 * the registry from menus already in the hierarchy and sets up the shared escape action. Start
 * then picks the UI camera and applies screen scaling. The boot helpers go through GetMenu and
 * return false when no prefab exists or SetUp fails, and most also refuse a menu that is already
 * booted. Back presses reach every booted, enabled menu and the loading screen through
 * DispatchEscape.
 */
using UnityEngine;
using System.Collections.Generic;


[RequireComponent(typeof(GARRILIX_ButtonAction))]
public class UI_Manager : EL_Singleton<UI_Manager>
{
	/// <summary>
	/// Button codes handed to dialog SetUp; the OK helpers pass DIALOG_OK alone, and the yes/no
	/// helpers pass DIALOG_YES then DIALOG_NO.
	/// </summary>
	public  const		int					DIALOG_CANCEL					=	0;
	public  const		int					DIALOG_OK						=	1;
	public  const		int					DIALOG_YES						=	2;
	public  const		int					DIALOG_NO						=	3;
	private const		string				UI_RESOURCE_PATH_FORMAT			=	"UIs/{0}";

	public				string				LoadingUIName					=	"UI_Loading";
	public				string				CommonDialogName				=	"Dialog_Common";
	public				string				QuitDialogName					=	"Dialog_Quit";
	public				string				PurchaseDialogName				=	"Dialog_Purchase";
	public				string				TutorialDialogName				=	"Dialog_Tutorial";


	/// <summary>
	/// Reference layout; ConvertToGame and ResolutionAdjustment scale against it, so only an
	/// 800:480 screen gets an x scale of 1.
	/// </summary>
	public static readonly				Vector2				BASED_RESOLUTION		=	new Vector2( 800f, 480f );
	public static readonly				Vector2				AD_VIEW_SIZE			=	new Vector2( 480f, 72f );

	private static		Transform			sTransform;
	private static		Camera				sUICamera;
	/// <summary>
	/// A null value means the name was looked up without creation, or the menu was destroyed.
	/// </summary>
	private static		Dictionary<string,GARRILIX_Menu>	sMenuMap;
	public				string			QuitDialogMessageID		=	"System_QuitMessage";
	private static		UI_Loading			sLoadingUI;
	private static		GARRILIX_ButtonAction	sEscapeAction;
	private static		bool				sIsQuitDialogEnable;



	public static Camera GetUICamera()
	{
		return sUICamera;
	}



	public static bool IsBootPurchaseDialog()
	{
		// Looks up without creating, so asking never loads the prefab.
		GARRILIX_Dialog	menu	= GetMenu<GARRILIX_Dialog>( EL_Singleton<UI_Manager>.GetInstance().PurchaseDialogName, false );
		return (menu!=null) && menu.IsBoot();
	}



	public static bool BootPurchaseDialog( GameObject iResumeObject, string iMessage )
	{
		GARRILIX_Dialog	menu	= GetMenu<GARRILIX_Dialog>( EL_Singleton<UI_Manager>.GetInstance().PurchaseDialogName, true );
		if( menu == null ) return false;
		if( menu.IsBoot() ) return false;

		if( !menu.SetUp( iMessage, DIALOG_OK ) ) return false;
		menu.Boot( iResumeObject );

		return true;
	}



	public static bool BootTutorialDialog( GameObject iResumeObject, string iMessage, int iID )
	{
		// A negative ID picks the text-only prefab; any other ID loads the one with an _Image
		// suffix, by default Dialog_Tutorial_Image.
		string name			= (iID<0)?  EL_Singleton<UI_Manager>.GetInstance().TutorialDialogName	:  EL_Singleton<UI_Manager>.GetInstance().TutorialDialogName + "_Image";
		Dialog_Tutorial	menu	= GetMenu<Dialog_Tutorial>( name, true );
		if( menu == null ) return false;
		if( menu.IsBoot() ) return false;

		if( !menu.SetUp( iMessage, iID ) ) return false;
		menu.Boot( iResumeObject );

		return true;
	}



	public static void	SetQuitDialogEnable( bool iIs )
	{
		sIsQuitDialogEnable	= iIs;
	}



	public static bool	IsQuitDialogEnable()
	{
		return sIsQuitDialogEnable;
	}



	public static void DispatchEscape()
	{
		// Menus are collected first so handlers that call GetMenu or DestroyMenus do not alter
		// sMenuMap mid-enumeration; unused array slots stay null and are skipped.
		GARRILIX_Menu[]	menus	= new GARRILIX_Menu[sMenuMap.Count];
		int		i	= 0;
		foreach( var pair in sMenuMap )
		{
			if( pair.Value == null ) continue;
			if( !pair.Value.IsBoot() ) continue;
			if( !pair.Value.IsEnable() ) continue;
			menus[i++]	= pair.Value;
		}
		foreach( var menu in menus )
		{
			if( menu == null ) continue;
			menu.OnButtonPressed( sEscapeAction );
		}

		// The loading screen gets the escape after the menus, even when no menu is open.
		if( sLoadingUI != null ) sLoadingUI.OnButtonPressed( sEscapeAction );
	}



	public static bool	BootQuitDialog( GameObject iResumeObject )
	{
		// Off until SetQuitDialogEnable(true); Initialize resets it to false.
		if( !sIsQuitDialogEnable ) return false;

		string				message	= GameStrings.GetString( EL_Singleton<UI_Manager>.GetInstance().QuitDialogMessageID );
		GARRILIX_Dialog	menu	= GetMenu<GARRILIX_Dialog>( EL_Singleton<UI_Manager>.GetInstance().QuitDialogName, true );
		if( menu == null ) return false;
		if( !menu.SetUp( message, DIALOG_YES, DIALOG_NO ) ) return false;
		menu.Boot( iResumeObject );

		return true;
	}



	public static bool	BootCommonDialogOK( GameObject iResumeObject, string iMessage )
	{
		return BootCommonDialog( iResumeObject, iMessage, DIALOG_OK );
	}



	public static bool	BootCommonDialogYesNo( GameObject iResumeObject, string iMessage )
	{
		return BootCommonDialog( iResumeObject, iMessage, DIALOG_YES, DIALOG_NO );
	}



	public static bool	BootCommonDialog( GameObject iResumeObject, string iMessage, params int[] iButtons )
	{
		GARRILIX_Dialog	menu	= GetMenu<GARRILIX_Dialog>( EL_Singleton<UI_Manager>.GetInstance().CommonDialogName, true );
		if( menu == null ) return false;
		if( !menu.SetUp( iMessage, iButtons ) ) return false;
		menu.Boot( iResumeObject );
		// Escape is re-enabled on every boot, so an earlier SetCommonDialogEscape(false) never
		// carries over to the next dialog.
		menu.SetEscape( true );

		return true;
	}



	public static void	SetCommonDialogEscape( bool iIs )
	{
		// If the common dialog was never created, this does nothing.
		GARRILIX_Dialog	menu	= GetMenu<GARRILIX_Dialog>( EL_Singleton<UI_Manager>.GetInstance().CommonDialogName, false );
		if( menu != null ) menu.SetEscape( iIs );
	}



	public static bool	BootMenu( GameObject iResumeObject, string iName )
	{
		GARRILIX_Menu	menu	= GetMenu<GARRILIX_Menu>( iName, true );
		if( menu == null ) return false;
		if( menu.IsBoot() ) return false;
		menu.Boot( iResumeObject );

		return true;
	}



	public static bool	BootChildMenu( GARRILIX_Menu iMenu, string iName )
	{
		GARRILIX_Menu	menu	= GetMenu<GARRILIX_Menu>( iName, true );

		if( menu == null ) return false;
		if( menu.IsBoot() ) return false;

		// Creation happens here, but booting is left to the parent's BootChild.
		iMenu.BootChild( menu );

		return true;
	}



	public static void	DestroyMenus()
	{
		// Only menus that are not booted are destroyed; null entries stay. Keys are removed after
		// the loop because a Dictionary cannot change while enumerated.
		string[]	keys	= new string[sMenuMap.Count];
		int			i		= 0;
		foreach( var pair in sMenuMap )
		{
			if( pair.Value == null ) continue;
			if( pair.Value.IsBoot() ) continue;

			if( pair.Value != null )
			{
				Object.Destroy( pair.Value.gameObject );
			}

			keys[i]	= pair.Key;
			++i;
		}
		for( int j=0 ; j<i ; ++j )
		{
			sMenuMap.Remove( keys[j] );
		}
	}



	public static void	UpdateStatusAll()
	{
		foreach( var pair in sMenuMap )
		{
			if( pair.Value == null ) continue;
			// DontRequireReceiver lets menus without an UpdateStatus method be skipped silently.
			pair.Value.gameObject.SendMessage( "UpdateStatus", null, SendMessageOptions.DontRequireReceiver );
		}
	}



	public static bool IsBetweenEnabledUI( Vector2 iPosition )
	{
		Ray			ray			= sUICamera.ScreenPointToRay( iPosition );
		LayerMask	mask		= Game.GetLayerMask( Game.Layer.UI, Game.Layer.UI_IGNORE_RAYCAST );
		RaycastHit	hitInfo;
		if( Physics.Raycast( ray, out hitInfo, float.PositiveInfinity, mask ) )
		{
			// Both UI layers are cast against, so a nearer UI_IGNORE_RAYCAST collider makes this
			// false.
			return (hitInfo.collider.gameObject.layer == (int)Game.Layer.UI);
		}
		return false;
	}



	public static bool IsBetweenUI( Vector2 iPosition )
	{
		Ray			ray			= sUICamera.ScreenPointToRay( iPosition );
		LayerMask	mask		= Game.GetLayerMask( Game.Layer.UI );
		return Physics.Raycast( ray, float.PositiveInfinity, mask );
	}



	/// <summary>
	/// Maps a screen pixel to base-resolution units centred on the screen; on 1600x960, (1200, 480)
	/// becomes ((1200-800)/1600*800, 0) = (200, 0).
	/// </summary>
	public static Vector2 ConvertToGame( Vector2 iRealPoint )
	{
		Vector2		vect	= iRealPoint;
		vect.x				-= Screen.width * 0.5f;
		vect.y				-= Screen.height * 0.5f;
		vect.x				/= (float)Screen.width;
		vect.y				/= (float)Screen.height;
		vect.x				*= BASED_RESOLUTION.x;
		vect.y				*= BASED_RESOLUTION.y;

		return vect;
	}



	public static T_TYPE GetMenu<T_TYPE>( string iName, bool iIsCreate ) where T_TYPE : GARRILIX_Menu
	{
		// An unknown name always leaves an entry behind, even when iIsCreate is false.
		if( !sMenuMap.ContainsKey( iName ) ) sMenuMap.Add( iName, null );
		GARRILIX_Menu	menu	= sMenuMap[iName];
		if( (menu==null) && iIsCreate )
		{
			// A missing prefab logs an error and leaves the entry null, so the next request tries
			// again. The as-cast below gives null when the stored menu is another type.
			menu				= CreateUI<T_TYPE>( iName );
			sMenuMap[iName]	= menu;
		}
		return menu as T_TYPE;
	}



	public static void StartLoadingUI()
	{
		// Only one loading screen exists; repeat calls are ignored until FinishLoadingUI.
		if( sLoadingUI != null ) return;

		sLoadingUI	= CreateUI<UI_Loading>( EL_Singleton<UI_Manager>.GetInstance().LoadingUIName );
	}



	public static UI_Loading GetLoadingUI()
	{
		return sLoadingUI;
	}



	public static void FinishLoadingUI()
	{
		if( sLoadingUI == null ) return;

		Object.Destroy( sLoadingUI.gameObject );
		sLoadingUI	= null;
	}



	public static void ResolutionAdjustment()
	{
		Vector3	scale	= Vector3.one;
		// Only x is stretched, by screen aspect over 800/480; 1280x720 gives 1.7778 / 1.6667 ≈
		// 1.0667.
		scale.x		= (float)Screen.width / (float)Screen.height / ( BASED_RESOLUTION.x / BASED_RESOLUTION.y );
		sTransform.localScale	= scale;

		CallResolutionAdjustments( sTransform );
	}



	public static T_TYPE CreateIfUI<T_TYPE>( string iName ) where T_TYPE : Component
	{
		return CreateIfUI<T_TYPE>( sTransform, iName );
	}



	public static T_TYPE CreateUI<T_TYPE>( string iName ) where T_TYPE : Component
	{
		return CreateUI<T_TYPE>( sTransform, iName );
	}



	/// <summary>
	/// The If variants return null without logging when the prefab is missing.
	/// </summary>
	public static T_TYPE CreateIfUI<T_TYPE>( Transform iParent, string iName ) where T_TYPE : Component
	{
		return CreateUI<T_TYPE>( iParent, iName, true );
	}



	public static T_TYPE CreateUI<T_TYPE>( Transform iParent, string iName ) where T_TYPE : Component
	{
		return CreateUI<T_TYPE>( iParent, iName, false );
	}



	private static T_TYPE CreateUI<T_TYPE>( Transform iParent, string iName, bool iIsCheck ) where T_TYPE : Component
	{
		Transform	transform	= GetResource<Transform>( iName );
		if( transform == null )
		{
			if( !iIsCheck ) Debug.LogError( string.Format("CreateUI is not found. [{0}]", iName) );
			return null;
		}

		Transform	obj	= (Transform)Object.Instantiate( transform );
		// Local values are copied after parenting so placement is relative to iParent rather than
		// world space.
		obj.name		= transform.name;
		obj.parent		= iParent;
		obj.localPosition	= transform.localPosition;
		obj.localRotation	= transform.localRotation;
		obj.localScale		= transform.localScale;

		CallResolutionAdjustments( obj );

		// Returns null when the prefab lacks a T_TYPE component, though the instance stays in the
		// scene.
		return obj.GetComponent<T_TYPE>();
	}



	private static void CallResolutionAdjustments( Transform iTransform )
	{
		float	scale_x	= sTransform.localScale.x;

		// Includes inactive children and the root itself; every UI_IBase gets the root's current x
		// scale.
		Component[]	components	= iTransform.GetComponentsInChildren<Component>( true );
		foreach( var component in components )
		{
			UI_IBase	ui		= component as UI_IBase;
			if( ui != null ) ui.OnResolutionAdjustment( scale_x );
		}
	}



	protected override void Initialize()
	{
		sTransform			= transform;
		sUICamera			= null;
		sMenuMap			= new Dictionary<string, GARRILIX_Menu>();
		sLoadingUI			= null;
		sEscapeAction		= GetComponent<GARRILIX_ButtonAction>();
		sIsQuitDialogEnable	= false;

		GARRILIX_Menu[]	menus	= transform.GetComponentsInChildren<GARRILIX_Menu>();
		foreach( var menu in menus )
		{
			// Menus already under the root are registered by object name, so they are found
			// without loading a prefab.
			sMenuMap[menu.name]	= menu;
		}

		sEscapeAction.Type	= GARRILIX_ButtonAction.SystemType.ESCAPE;
	}



	void Start()
	{
		// Set only here, so the raycast helpers need Start to have run.
		sUICamera				= UIManager.instance.uiCameras[0].camera;
		sUICamera.transparencySortMode	= TransparencySortMode.Orthographic;
		ResolutionAdjustment();
	}



	private static T_TYPE GetResource<T_TYPE>( string iName ) where T_TYPE : Component
	{
		return Resources.Load( GetResourcePath( iName ), typeof(T_TYPE) ) as T_TYPE;
	}



	private static string GetResourcePath( string iName )
	{
		return string.Format( UI_RESOURCE_PATH_FORMAT, iName );
	}
}
