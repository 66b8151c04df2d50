/*
 * Global static state for the game: scene and layer enums, flags for language, review, clear and
 * ending, ad visibility, pause and time scale, the looping water sound and the player's own
 * leaderboard rank. The setters for the ad flags and for pause or time scale immediately reapply
 * their combined effect to the native ad view or to Time.timeScale.
 */
using UnityEngine;

public class Game
{
	public enum Scene
	{
		TITLE,
		CREDITS,
		STAGE_SELECT,
		ITEM_SELECT,
		MAIN,
	}


	public enum Layer
	{
		DEFAULT			= 0x00,
		TRANSPARENT_FX	= 0x01,
		IGNORE_RAYCAST	= 0x02,
		WATER			= 0x04,
		UI				= 0x18,
		UI_IGNORE_RAYCAST	= 0x19,
		UI_DROP_TARGET	= 0x1a,
	}

	
	//================================================================================
	// 定数(readonly).
	//================================================================================
	
	public const string				SCORE_LEADERBOARD_ID	= "YOUR_LEADERBOARD_ID";


	//================================================================================
	// 静的メンバ変数.
	//================================================================================

	private static bool				sIsLanguageQuestion		= false;
	private static bool				sIsOpenReview			= false;
	private static bool				sIsReleaseAd			= false;
	private static bool				sIsHideAd				= false;
	private static bool				sIsClear				= false;
	private static bool				sIsEnding				= false;
	private static bool				sIsPause				= false;
	private static float			sTimeScale				= 1.0f;


	private static bool				sIsValidRank			= false;
	private static long				sCurrentRank			= 0;
	private static long				sCurrentScore			= 0;

	private static Sound			sWaterSound				= null;
	
	
	//================================================================================
	// アクセッサ.
	//================================================================================
	public static LayerMask GetLayerMask( params Layer[] iLayers )
	{
		LayerMask	mask	= 0;
		foreach( Layer layer in iLayers )
		{
			// Each layer number sets one bit, masked to 0..31 to fit an int. WATER (4) gives 16
			// and DEFAULT (0) gives 1, so the two together give 17. A call with no layers returns
			// 0.
			mask	|= 1 << ( (int)layer & 31 );
		}
		
		return	mask;
	}
	
	
	public static void SetLanguageQuestion( bool iIs )
	{
		sIsLanguageQuestion	= iIs;
	}

	public static bool IsLanguageQuestion()
	{
		return	sIsLanguageQuestion;
	}


	public static void SetClear( bool iIs )
	{
		sIsClear		= iIs;
	}
		
	public static bool IsClear()
	{
		return	sIsClear;
	}


	public static void SetEnding( bool iIs )
	{
		sIsEnding		= iIs;
	}
		
	public static bool IsEnding()
	{
		return	sIsEnding;
	}


	public static void SetOpenReview( bool iIs )
	{
		sIsOpenReview		= iIs;
	}
		
	public static bool IsOpenReview()
	{
		return	sIsOpenReview;
	}


	public static void SetReleaseAd( bool iIs )
	{
		sIsReleaseAd		= iIs;
		
		UpdateReleaseAd();
	}
		
	public static bool IsReleaseAd()
	{
		return	sIsReleaseAd;
	}


	public static void SetHideAd( bool iIs )
	{
		sIsHideAd			= iIs;
		
		UpdateReleaseAd();
	}
		
	public static bool IsHideAd()
	{
		return	sIsHideAd;
	}


	public static void UpdateReleaseAd()
	{
		// The banner view is torn down if full-screen ads are in use or if either the release or
		// the hide flag is set. It is created again only when all three are off.
		if(	Native.IsFullScreenAds() ||
			sIsReleaseAd ||
			sIsHideAd )
		{
			Native.TerminateAdView();
		}
		else
		{
			Native.InitializeAdView();
		}
	}


	public static void SetPause( bool iIs )
	{
		sIsPause	= iIs;

		UpdateTimeScale();
	}
	
	public static void SetTimeScale( float iScale )
	{
		sTimeScale	= iScale;

		UpdateTimeScale();
	}

	public static float GetTimeScale()
	{
		return	sTimeScale;
	}

	public static void UpdateTimeScale()
	{
		// Pause overrides every scale. Otherwise the game scale is multiplied by the debug scale,
		// so 0.5 with a debug scale of 2 runs at 1.0.
		Time.timeScale	= sIsPause ? 0.0f : sTimeScale * GameDebug.GetTimeScale();
	}


	public static void SetWaterSound( bool iIs )
	{
		// At most one water sound is kept. Repeated true calls do not start another, and false
		// destroys it and clears the reference so that IsWaterSound reports false.
		if( iIs && sWaterSound == null )
		{
			sWaterSound	= SoundManager.PlayGetSound( SE.WATER_01 );
		}
		else if( !iIs && sWaterSound != null )
		{
			sWaterSound.Destroy();
			sWaterSound	= null;
		}
	}

	public static bool IsWaterSound()
	{
		return	sWaterSound != null;
	}



	public static long GetCurrentRank()
	{
		return	sCurrentRank;
	}

	public static long GetCurrentScore()
	{
		return	sCurrentScore;
	}
	
	public static bool IsValidCurrentRank()
	{
		return	sIsValidRank;
	}

	public static void ReceiveOwnLeaderBoardStateChanged( bool iReceiveSuccess, long iNewRank, long iNewScore )
	{
		// A failed receive leaves the previous rank, score and validity flag untouched, and
		// nothing here sets the flag back to false.
		if( iReceiveSuccess )
		{
			sIsValidRank	= true;
			sCurrentRank	= iNewRank;
			sCurrentScore	= iNewScore;
		}
	}
}
