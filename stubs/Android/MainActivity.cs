// Stands in for the game's own Java MainActivity, the phone side of Native (store link, reviews,
// banner and full-screen ads) and AchievementManager (game services). A full-screen ad closes
// at once and says so to the GameObject "Native"; leaderboard answers go to "AchievementManager".
using UnityEngine;

namespace Android
{
	internal class MainActivity : JavaActivity
	{
		internal override object Call(string method, jvalue[] args)
		{
			switch (method)
			{
				case "GetApplicationURL":
					return "https://play.google.com/store/apps/details?id=app";
				case "OpenReviews":
					Log("opens the store's review page");
					break;
				case "InitializeBanner":
					Log("banner ad shown");
					break;
				case "TerminateBanner":
					Log("banner ad removed");
					break;
				case "ShowFullScreenAds":
					Log("full-screen ad shown and closed");
					UnitySendMessage("Native", "OnFinishFullScreenAds", "");
					break;
				case "ReportAchievementProgressImmidiate":
					ReportAchievement(Text(args[0]), args[1].d);
					break;
				case "ReportLeaderBoardScoreImmidiate":
					ReportScore(Text(args[0]), args[1].j);
					break;
				case "RequestOwnLeaderBoardState":
					UnitySendMessage("AchievementManager", "OnReceiveFilteredRankFromLeaderboards", OwnState(Text(args[0]), "rank", "score"));
					break;
				case "ShowAchievementUI":
					ShowAchievements();
					break;
				case "ShowLeaderBoardUI":
					ShowLeaderboard(Text(args[0]));
					break;
			}
			return null;
		}
	}
}
