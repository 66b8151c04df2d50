/*
 * Shows a product's name and an icon picked by where its ID sits in a fixed list, or clears both
 * when the product is null.
 */
using UnityEngine;

public class UI_Product : GARRILIX_ButtonGroup
{
	public UI_Resource Icon;
	public SpriteText   Name;
	
	static readonly string[] PRODUCT_BINDS = {
		"ancientsurfer_coin_001",
		"ancientsurfer_coin_002",
		"ancientsurfer_coin_003",
		"ancientsurfer_coin_004",
		"ancientsurfer_coin_005",
		"ancientsurfer_release_ad"
	};

	public void SetUp( Product iProduct )
	{
		SetParameter( iProduct );
			
		if ( iProduct == null ) {
			Icon.ResetResource();
			Name.Text = string.Empty;
			return;
		}
			
		// Icon number is the list position plus one, so the third entry gives 3; an unmatched ID
		// gives 0.
		int zIndex = 0;
		for ( int zLoop = 0; zLoop < PRODUCT_BINDS.Length; zLoop++ ) {
			if ( PRODUCT_BINDS[ zLoop ] == iProduct.ID ) {
				zIndex = zLoop + 1;
				break;
			}
		}
			
		Icon.SetResource( zIndex );
		Name.Text = (string)iProduct.Name;
	}
	
	public void UpdateStatus()
	{
		
	}
}
