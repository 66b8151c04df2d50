/*
 * Fills one help page: it removes any image under ImageLocator, sets the description from a
 * numbered string key, and instantiates the numbered image prefab. Every language except Japanese
 * loads a prefab whose name carries a language suffix.
 */
using UnityEngine;


public class UI_HelpPage : MonoBehaviour
{
	private const string	HELP_IMAGE_FORMAT				=	"HelpImages/Image_{0:000}";
	private const string	HELP_DESCRIPTION_FORMAT			=	"Help_{0:000}";


	public SpriteText		Description;
	public Transform		ImageLocator;


	public void SetUp( Help iHelp, int iIndex )
	{
		foreach( Transform t in ImageLocator ) Object.Destroy( t.gameObject );

		if( iHelp == null )
		{
			Description.Text = string.Empty;
			return;
		}

		// Keys are one-based and zero-padded, so index 0 gives Help_001.
		string	desc_key	= string.Format( HELP_DESCRIPTION_FORMAT, iIndex+1 );
		Description.Text	= GameStrings.GetString( desc_key );

		string				path	= string.Format( HELP_IMAGE_FORMAT, iIndex+1 );
		if( Localize.GetLanguage() != Localize.Language.JAPANESE ) path += "_" + Localize.GetLanguage();
		Transform			obj		= Resources.Load( path, typeof(Transform) ) as Transform;
		Transform			image	= SceneManager.InstantiateOnScene( obj, ImageLocator );
		image.localScale	= obj.localScale;
		obj	= null;
	}
}
