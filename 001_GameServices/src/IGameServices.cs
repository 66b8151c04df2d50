/*
 * Contract for a game-services backend covering login state, the player and friends, achievements
 * and leaderboards, with each action answering with a bool.
 */
using System.Collections.Generic;

/*
	@brief ゲームサービスのインターフェース
*/
public interface IGameServices
{
	bool IsLogin();
	GameServices.IUser GetMyself();
	GameServices.Friends GetFriends();
	bool Login();
	bool Logout();
	bool LoadFriends();
	bool InviteFriends(List<string> iFriendIDs);
	bool ShowAchievements();
	bool ReportAchievement(string iAchievementID, double iProgress);
	bool ShowLeaderboards(string iLeaderboardID);
	bool ReportLeaderBoardScoreImmidiate(string iLeaderBoardID, long iReportValue);
	bool RequestOwnLeaderBoardState(string iLeaderBoardID);
}
