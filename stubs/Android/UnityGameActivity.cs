// Stands in for the phone's Java activity of the framework (…/EL/Unity/UnityGameActivity), the
// game-services side of EL_GameServices_Android. Sign-in succeeds when asked. Answers go to the
// GameObject "EL_GameServices" (the singleton that holds the game-services component).
using UnityEngine;

namespace Android
{
	internal class UnityGameActivity : JavaActivity
	{
		const string RECEIVER = "EL_GameServices";
		const string MYSELF = "{\"id\":\"player\",\"name\":\"Player\"}";

		bool mSignedIn;

		internal override object Call(string method, jvalue[] args)
		{
			switch (method)
			{
				case "IsSignedIn":
					return mSignedIn;
				case "BeginUserInitiatedSignIn":
					mSignedIn = true;
					Log("signed in to game services");
					UnitySendMessage(RECEIVER, "OnSignInSucceeded", MYSELF);
					break;
				case "SignOut":
					mSignedIn = false;
					Log("signed out of game services");
					UnitySendMessage(RECEIVER, "OnSignOut", "");
					break;
				case "GetMyself":
					return MYSELF;
				case "LoadFriends":
					UnitySendMessage(RECEIVER, "OnLoadFriends", "[]");
					break;
				case "ShowLeaderboard":
					ShowLeaderboard(Text(args[0]));
					break;
				case "ShowAchievements":
					ShowAchievements();
					break;
				case "ReportAchievement":
					ReportAchievement(Text(args[0]), args[1].d);
					break;
				case "ReportScore":
					ReportScore(Text(args[0]), args[1].j);
					break;
				case "RequestOwnLeaderBoardState":
					UnitySendMessage(RECEIVER, "OnReceiveFilteredRankFromLeaderboards", OwnState(Text(args[0]), "Rank", "Score"));
					break;
			}
			return null;
		}
	}
}
