/*
 * Front for sign-in, friends, achievements and leaderboards that forwards each call to an
 * IGameServices backend. Initialize attaches EL_GameServices_Android as that backend on the same
 * GameObject. Until then every call returns false or null instead of throwing. The static events
 * start with empty handlers and are shared across the whole program.
 */
using UnityEngine;
using System.Collections.Generic;

public class EL_GameServices : EL_Singleton< EL_GameServices >
{
	//--------------------------------------------------------------------
	//
	// 外部公開定数
	//
	//--------------------------------------------------------------------

	// デイリー, ウィークリー, 全期間
	public enum LeaderBoardTimeScope
	{
		/// <summary>
		/// The explicit values keep the numbering fixed if members are reordered.
		/// </summary>
		DAILY = 0,
		WEEKLY = 1,
		ALLTIME = 2,
	};

	// 全体, 友達のみ
	public enum LeaderBoardUserScope
	{
		GLOBAL = 0,
		FRIEND = 1,
	};


	//--------------------------------------------------------------------
	//
	// private 変数
	//
	//--------------------------------------------------------------------

	IGameServices mGameServices;


	//--------------------------------------------------------------------
	//
	// public イベント
	//
	//--------------------------------------------------------------------

	public static EL_Event<bool>                    SignInEvent                 = new EL_Event<bool>( ( bool iSucceeded ) => {} );
	public static EL_Event                          SignOutEvent                = new EL_Event(       () => {} );
	public static EL_Event<bool>                    LoadFriendsEvent            = new EL_Event<bool>( ( bool iSucceeded ) => {} );
	/// <summary>
	/// Carries a success flag, a rank and a score, and starts with an empty handler like the other
	/// events.
	/// </summary>
	public static EL_Event<bool,long,long>          ReceiveOwnReaderBoardEvent  = new EL_Event<bool,long,long>( ( bool iResult, long iRank, long iScore ) => {} );


	/// <summary>
	/// ログインしているか
	/// </summary>
	/// <returns>ログインしていれば真</returns>
	public bool IsLogin()
	{
		// No backend yet counts as not logged in.
		if ( mGameServices == null ) return false;
		return mGameServices.IsLogin();
	}


	/// <summary>
	/// 自分の情報を取得
	/// </summary>
	/// <returns>自分の情報</returns>
	public GameServices.IUser GetMyself()
	{
		// Goes through IsLogin, so a missing backend and a signed-out user both yield null.
		if ( IsLogin() == true )
		{
			return mGameServices.GetMyself();
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// 友達情報を取得
	/// </summary>
	/// <returns>友達情報</returns>
	public GameServices.Friends GetFriends()
	{
		// Same guard as GetMyself: null means not signed in or no backend, not an empty friend
		// list.
		if ( IsLogin() == false ) return null;
		return mGameServices.GetFriends();
	}


	/// <summary>
	/// ログイン
	/// </summary>
	/// <returns>コール成否</returns>
	public bool Login()
	{
		// This and the calls below check only that a backend exists, not that a user is logged in,
		// and return the backend's own result.
		if ( mGameServices == null ) return false;
		return mGameServices.Login(); // 非同期関数
	}

	/// <summary>
	/// ログアウト
	/// </summary>
	/// <returns>コール成否</returns>
	public bool Logout()
	{
		if ( mGameServices == null ) return false;
		return mGameServices.Logout(); // 非同期関数
	}

    /// <summary>
    /// 友達を読み込む
    /// </summary>
    /// <returns>コール成否</returns>
    public bool LoadFriends()
    {
        if ( mGameServices == null ) return false;
        return mGameServices.LoadFriends(); // 非同期関数
    }

	/// <summary>
	/// 友達を招待する
	/// </summary>
	/// <returns>コール成否</returns>
	public bool InviteFriends( List<string> iFriendIDs )
	{
		// iFriendIDs is passed through unchanged; nothing here checks for null or an empty list.
		if( mGameServices == null ) return false;
		return mGameServices.InviteFriends( iFriendIDs ); // 非同期関数
	}

	/// <summary>
	/// 実績を表示する
	/// </summary>
	/// <returns>コール成否</returns>
	public bool ShowAchievements()
	{
		if ( mGameServices == null ) return false;
		return mGameServices.ShowAchievements(); // 非同期関数
	}

	/// <summary>
	/// 実績を報告
	/// </summary>
	/// <returns>コール成否</returns>
	public bool ReportAchievement( string iAchievementID, double iProgress )
	{
		// iProgress is forwarded as given, and any range it must fall in is left to the backend.
		if ( mGameServices == null ) return false;
		return mGameServices.ReportAchievement( iAchievementID, iProgress ); // 非同期関数
	}

	/// <summary>
	/// リーダーボードを表示
	/// </summary>
	/// <returns>コール成否</returns>
	public bool ShowLeaderboards( string iLeaderBoardID )
	{
		if ( mGameServices == null ) return false;
		return mGameServices.ShowLeaderboards( iLeaderBoardID ); // 非同期関数
	}

	/// <summary>
	/// スコアを登録
	/// </summary>
	/// <returns>コール成否</returns>
	public bool ReportLeaderBoardScoreImmidiate( string iLeaderBoardID, long iReportValue )
	{
		// iReportValue is a long, so large scores pass through without narrowing.
		if ( mGameServices == null ) return false;
		return mGameServices.ReportLeaderBoardScoreImmidiate( iLeaderBoardID, iReportValue ); // 非同期関数
	}

	/// <summary>
	/// スコアを取得する
	/// </summary>
	/// <returns>コール成否</returns>
	public bool RequestOwnLeaderBoardState( string iLeaderBoardID )
	{
		if ( mGameServices == null ) return false;
		return mGameServices.RequestOwnLeaderBoardState( iLeaderBoardID ); // 非同期関数
	}


	//--------------------------------------------------------------------
	//
	// 初期化
	//
	//--------------------------------------------------------------------
	protected override void Initialize()
	{
		// AddComponent attaches the backend to this same GameObject, so it is destroyed along with
		// this object.
		mGameServices = gameObject.AddComponent< EL_GameServices_Android >();
	}
}
