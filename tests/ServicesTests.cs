// Game services, achievements, leaderboards and ads through the phone's stand-in (the review is in
// RunTests): the jobs through the host, then the readers of the phone's own-rank answers called directly.
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ServicesTests
{
	// First start: Japanese, no tutorial, on the title.
	const string TITLE = "wait 3\ntap Japanese\ntap OK\nwait 2\ntap No\nwait 2\n";

	[Fact]
	public void GooglePlayButtonOpensGameCenterWhoseButtonsShowAchievementsAndLeaderboard()
	{
		string output = HostRunner.Run(TITLE + "tap GooglePlay\nshow\ntap Achievement\ntap Leaderboard\ntap Back\nwait 1\nshow\ntap Start\nwait 1\nquit\n");
		// No Skip(1) here: shows[0] is the output before the first show and holds the sign-in made
		// at start, shows[1] the part from the first show to the second.
		string[] shows = output.Split("> show");

		Assert.Contains("[phone] signed in to game services", shows[0]);
		Assert.Contains("menus: Menu_Title, Menu_GameCenter\n", shows[1]);
		// The achievements line must come directly after the echoed tap, with the banner removal
		// on the next line.
		Assert.Matches(@"> tap Achievement\n\[phone\] shows achievements: .*\n\[phone\] banner ad removed", shows[1]);
		Assert.Contains("[phone] shows leaderboard " + Game.SCORE_LEADERBOARD_ID, shows[1]);
		Assert.Contains("menus: Menu_Title\n", shows[2]);
		// Leaving the title lets the banner back.
		Assert.Matches(@"> tap Start\n(> .*\n)*\[phone\] banner ad shown", shows[2]);
	}

	[Fact]
	public void AchievementProgressReachesThePhoneEveryThirtySeconds()
	{
		// Stays on the title for 30 s, long enough for one achievement progress report to be sent.
		string output = HostRunner.Run(TITLE + "wait 30\nquit\n");

		// 100 of 10000 coins, one of four boards, stage 7 locked, 3 of 12 items unlocked.
		Assert.Contains("[phone] achievement achievement_coin progress 1\n", output);
		Assert.Contains("[phone] achievement achievement_board progress 25\n", output);
		Assert.Contains("[phone] achievement achievement_unlock progress 0\n", output);
		Assert.Contains("[phone] achievement achievement_all_equipment progress 25\n", output);
	}

	[Fact]
	public void TheTitleShowsTheRankAndScoreReportedAfterARunPastTheFullScreenAd()
	{
		// A first run on stage 1 (bonus taken, stage bought), the result left, back to the title.
		string output = HostRunner.Run(TITLE + "tap Start\nwait 5\ntap TodayBox\nwait 4\ntap OK\nwait 2\ntap UnLock\nwait 1\ntap Yes\nwait 2\n"
			+ "tap Start\nwait 40\ntap Stage\nwait 5\ntap Back\nwait 5\nshow\nquit\n");

		// The report must be the line right after the echoed "tap Stage". Group 1 captures the
		// reported score, which must not be "0".
		Match report = Regex.Match(output, @"> tap Stage\n\[phone\] score (\d+) reported to leaderboard " + Game.SCORE_LEADERBOARD_ID);
		Assert.True(report.Success && report.Groups[1].Value != "0");
		Assert.Contains("[phone] full-screen ad shown and closed", output);
		Assert.Contains("scene: TITLE\n", output.Split("> show")[1]);
		// The title then shows rank 1 together with the very score that was reported.
		Assert.Contains("text RankText: 1\ntext ScoreText: " + report.Groups[1].Value + "\n", output);
	}

	[Collection("InProcessEngine")]
	public class Readers
	{
		[Theory]
		[InlineData("{\"result\":\"SUCCEED\",\"Rank\":3,\"Score\":1200}", true, 3, 1200)]
		[InlineData("{\"result\":\"UNREGISTERED\"}", false, 0, 0)]
		public void GameServicesReadsTheOwnRankAnswerWithCapitalKeys(string json, bool ok, long rank, long score)
		{
			object[] got = null;
			// The static event is kept and replaced by a capture, then put back after the call, so
			// other tests see the original handler.
			EL_Event<bool, long, long> kept = EL_GameServices.ReceiveOwnReaderBoardEvent;
			EL_GameServices.ReceiveOwnReaderBoardEvent = (bool r, long k, long s) => got = new object[] { r, k, s };
			EL_GameServices_Android reader = new GameObject("Reader").AddComponent<EL_GameServices_Android>();
			// A SUCCEED answer yields true with the capitalised Rank and Score. The UNREGISTERED
			// answer yields false, 0, 0.
			reader.OnReceiveFilteredRankFromLeaderboards(json);
			EL_GameServices.ReceiveOwnReaderBoardEvent = kept;
			UnityEngine.Object.DestroyImmediate(reader.gameObject);

			Assert.Equal(new object[] { ok, rank, score }, got);
		}

		[Fact]
		public void AchievementManagerReadsTheOwnRankAnswerWithLowerCaseKeys()
		{
			object[] got = null;
			EL_Event<bool, long, long> kept = AchievementManager.ReceiveOwnReaderBoardEvent;
			AchievementManager.ReceiveOwnReaderBoardEvent = (bool r, long k, long s) => got = new object[] { r, k, s };
			AchievementManager reader = new GameObject("Reader").AddComponent<AchievementManager>();
			// The answer holds both "rank":2 and "Rank":5. The expected 2 shows that only the
			// lower-case keys are read here.
			reader.OnReceiveFilteredRankFromLeaderboards("{\"result\":\"SUCCEED\",\"rank\":2,\"score\":900,\"Rank\":5}");
			AchievementManager.ReceiveOwnReaderBoardEvent = kept;
			UnityEngine.Object.DestroyImmediate(reader.gameObject);

			Assert.Equal(new object[] { true, 2L, 900L }, got);
		}

		[Fact]
		public void AGoneActivityLeavesTheOwnRankRequestRefused()
		{
			EL_GameServices_Android backend = new GameObject("Backend").AddComponent<EL_GameServices_Android>();
			// SendMessage calls OnDestroyActivity on the object's components, as when the activity
			// ends. After that, the own-rank request must return false.
			backend.gameObject.SendMessage("OnDestroyActivity");
			bool asked = backend.RequestOwnLeaderBoardState(Game.SCORE_LEADERBOARD_ID);
			UnityEngine.Object.DestroyImmediate(backend.gameObject);

			Assert.False(asked);
		}
	}
}
