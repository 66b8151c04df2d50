/*
 * Holds the stage table loaded into List and tracks which stage is current. Initialize builds an
 * ID lookup over List and stamps each stage with its array position, and previous/next navigation
 * reads that position. Stage names and descriptions come from the string table through formatted
 * keys.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ステージユーティリティ
/// </summary>
public class Stages : XMLImportSingleton<Stages>
{
	const string NAME_FORMAT        = "Stage_Name_{0:000}";
	const string DESCRIPTION_FORMAT = "Stage_Description_{0:000}";

	/// <summary>
	/// Stage order here defines Index, so previous and next follow array order, not ID order.
	/// </summary>
	public Stage[] List;
	private EL_IDMap<int, Stage> mStageMap;
	private Stage mCurrentStage = null;

	#region Utility
	/// <summary>全ステージを取得する</summary>
	public Stage[] GetStages()
	{
		return List;
	}

	/// <summary>ステージを取得する</summary>
	public Stage GetStage( int iID )
	{
		// Returns null for an ID absent from the map instead of throwing.
		return ( mStageMap.ContainsKey( iID ) ) ? mStageMap[ iID ] : null;
	}


	/// <summary>現在のステージを指定する</summary>
	public void SetCurrentStage( Stage iStage )
	{
		mCurrentStage = iStage;
	}

	/// <summary>現在のステージを取得する</summary>
	public Stage GetCurrentStage()
	{
		return mCurrentStage;
	}

	/// <summary>前のステージを取得する</summary>
	public Stage GetPreviousStage()
	{
		// Returns null when no stage is current or the current one sits at Index 0; relies on
		// Initialize having stamped Index.
		return ( mCurrentStage != null && mCurrentStage.Index > 0 ) ? List[ mCurrentStage.Index - 1 ] : null;
	}

	/// <summary>次のステージを取得する</summary>
	public Stage GetNextStage()
	{
		// Returns null at the last slot, for example Index 4 in a five-stage List.
		return ( mCurrentStage != null && mCurrentStage.Index < List.Length - 1 ) ? List[ mCurrentStage.Index + 1 ] : null;
	}

	/// <summary>ステージ名を取得する</summary>
	public static string GetName( int iID )
	{
		// The key pads the ID to three digits, so ID 7 looks up "Stage_Name_007".
		return GameStrings.GetString( string.Format( NAME_FORMAT, iID ) );
	}

	/// <summary>ステージ説明文を取得する</summary>
	public static string GetDescription( int iID )
	{
		return GameStrings.GetString( string.Format( DESCRIPTION_FORMAT, iID ) );
	}

	public void ClearAllStageNew()
	{
		foreach( Stage aStage in List )
		{
			aStage.SetNew(false);
		}
	}
	#endregion


	#region Override
	protected override void Initialize()
	{
		mStageMap     = new EL_IDMap<int, Stage>( List, 0 );
		mCurrentStage = null;

		// Index must equal the array slot so GetPreviousStage and GetNextStage can step through
		// List directly.
		for ( int i = 0 ; i < List.Length ; i++ )
		{
			List[ i ].Index = i;
		}
	}
	#endregion
}
