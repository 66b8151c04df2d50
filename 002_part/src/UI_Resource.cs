/*
 * Loads one prefab from Resources, picked by a numeric ID and the Type field, and hands it to the
 * required EL_ObjectLinker, whose Create result becomes the object this component tracks. The
 * current ID is cached so repeated SetResource calls with the same number do nothing.
 * ResetResource destroys the tracked object and sets the ID back to 0, which stands for empty. Get
 * returns the tracked object or null.
 */
using UnityEngine;

[ ExecuteInEditMode ]
[ RequireComponent( typeof( EL_ObjectLinker ) ) ]
public class UI_Resource : UI_Color
{
	/// <summary>
	/// Each format pads the ID to three digits, so 7 becomes "007" under its folder.
	/// </summary>
	const string FORMAT_STAGE_IMAGE      = "StageImages/StageImage_{0:000}";
	const string FORMAT_STAGE_LABEL      = "StageLabels/StageLabel_{0:000}";
	const string FORMAT_STAGE_BACKGROUND = "StageBackgrounds/StageBackground_{0:000}";
	const string FORMAT_DAILY_BACKGROUND = "DailyBackgrounds/Background_{0:000}";
	const string FORMAT_DAILY_DAY        = "DailyDays/Day_{0:000}";
	const string FORMAT_PRODUCT_ICON     = "ProductIcons/Icon_{0:000}";
	const string FORMAT_DAILY_ALREADY_GET = "DailyAlreadyGet/Icon_{0:000}";
	const string FORMAT_BOARD_ICON       = "BoardIcons/Icon_{0:000}";
	const string FORMAT_WEAR_ICON        = "WearIcons/Icon_{0:000}";
	const string FORMAT_COLLAR_ICON      = "CollarIcons/Icon_{0:000}";
	const string FORMAT_TUTORIAL_ICON    = "TutorialImages/Image_{0:000}";

	public UI_ResourceType Type;

	EL_ObjectLinker mLinker;
	/// <summary>
	/// 0 means nothing loaded, so SetResource(0) while empty returns at once.
	/// </summary>
	int mID;
	GameObject mResource;

	public GameObject Get()
	{
		return mResource;
	}

	public void SetResource( int iID )
	{
		if ( iID == mID ) {
			return;
		}
		
		// The old object is cleared first, so a failed load below leaves the component empty with
		// ID 0.
		ResetResource();

		Transform zObject = GetResource( iID );
		if ( zObject == null ) {
			return;
		}

		// The prefab sits on the linker only for the Create call and is cleared right after.
		mLinker.Object = zObject;
		mResource      = mLinker.Create().gameObject;
		mLinker.Object = null;

		// A button on the new object is set up here.
		GARRILIX_Button zButton = mResource.GetComponent<GARRILIX_Button>();
		if ( zButton != null ) {
			zButton.SetUp();
		}

		// Recorded only after a successful load, so a failed ID is retried on the next call.
		mID = iID;
	}

	public void ResetResource()
	{
		if ( mResource != null ) {
			Destroy( mResource );
		}

		mID       = 0;
		mResource = null;
	}

	Transform GetResource( int iID )
	{
		Transform  zResult = null;
		switch( Type ) {
		case UI_ResourceType.STAGE_IMAGE      : zResult = LoadResource<Transform>( string.Format( FORMAT_STAGE_IMAGE     , iID ) ); break;
		case UI_ResourceType.STAGE_LABEL      : zResult = LoadResource<Transform>( string.Format( FORMAT_STAGE_LABEL     , iID ) ); break;
		case UI_ResourceType.STAGE_BACKGROUND : zResult = LoadResource<Transform>( string.Format( FORMAT_STAGE_BACKGROUND, iID ) ); break;
		case UI_ResourceType.DAILY_BACKGROUND : zResult = LoadResource<Transform>( string.Format( FORMAT_DAILY_BACKGROUND, iID ) ); break;
		case UI_ResourceType.DAILY_DAY        : zResult = LoadResource<Transform>( string.Format( FORMAT_DAILY_DAY       , iID ) ); break;
		case UI_ResourceType.DAILY_ALREADY_GET: zResult = LoadResource<Transform>( string.Format( FORMAT_DAILY_ALREADY_GET       , iID ) ); break;
		case UI_ResourceType.PRODUCT_ICON     : zResult = LoadResource<Transform>( string.Format( FORMAT_PRODUCT_ICON    , iID ) ); break;
		case UI_ResourceType.BOARD_ICON       : zResult = LoadResource<Transform>( string.Format( FORMAT_BOARD_ICON      , iID ) ); break;
		case UI_ResourceType.WEAR_ICON        : zResult = LoadResource<Transform>( string.Format( FORMAT_WEAR_ICON      , iID ) ); break;
		case UI_ResourceType.COLLAR_ICON      : zResult = LoadResource<Transform>( string.Format( FORMAT_COLLAR_ICON      , iID ) ); break;
		case UI_ResourceType.TUTORIAL_IMAGE   : zResult = LoadResource<Transform>( string.Format( FORMAT_TUTORIAL_ICON    , iID ) ); break;
		// An unhandled Type logs an error and yields null, which SetResource treats as a failed
		// load.
		default:  Debug.LogError( "Resource type [" + Type + "] is not found." ); break;
		}
		
		return zResult;
	}
	
	T_TYPE LoadResource<T_TYPE>( string iPath ) where T_TYPE : Component
	{
		// Resources.Load returns null for a missing path, and the cast lets that null through.
		return (T_TYPE)Resources.Load( iPath, typeof( T_TYPE ) );
	}
	
	void Awake()
	{
		mLinker   = GetComponent<EL_ObjectLinker>();
		mID       = 0;
		mResource = null;
	}
}
