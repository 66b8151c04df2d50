// The run (MAIN scene): each job played through the host from the title through stage select, on
// the first start's save with the stage unlocked (150 coins).
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RunTests
{
	/// <summary>
	/// Taps Start on the title, then Start on stage select, which begins the run in the MAIN scene.
	/// </summary>
	const string START = "wait 3\ntap Start\nwait 5\ntap Start\n";
	// Down the face, up to the lip, a turn in the air landing down the face, then along it.
	const string STEER = "wait 5\nhold TurnRight 0.1\nwait 0.2\nhold TurnLeft 0.4\nwait 0.5\nhold TurnRight 0.5\nwait 0.5\nshow\nhold TurnLeft 0.15\n";

	static string Play(string script, out string dir, int stage = 1, params string[] keys)
	{
		// Formats the stage as three digits, so stage 3 gives the key "ST_003_Unlocked" and the
		// current ID "3". Any extra keys follow.
		string id = stage.ToString("000");
		return HostRunner.RunOnSave(script, out dir, new[] { "ST_" + id + "_Unlocked", "i", "1", "ST_CurrentID", "i", stage.ToString() }.Concat(keys).ToArray());
	}

	static string[] Shows(string output)
	{
		// Drops the output before the first show, so element i is what followed the i-th show.
		return output.Split("> show").Skip(1).ToArray();
	}

	// The last value of a text in a show (the result screen's comes after the HUD's).
	static float Value(string show, string name)
	{
		// Matches digits and dots only. Any text whose value is not a plain number is never picked
		// up.
		MatchCollection m = Regex.Matches(show, "text " + name + ": ([0-9.]+)");
		// Invariant culture keeps "." as the decimal point on any machine locale. With no match at
		// all, m.Count is 0 and the index -1 throws.
		return float.Parse(m[m.Count - 1].Groups[1].Value, CultureInfo.InvariantCulture);
	}

	[Fact]
	public void ARunShowsTheHudEndsOnTheResultAndKeepsCoinsAndHighScore()
	{
		string dir;
		// The first two shows are 3 s apart during the run. After 40 s more the result screen is
		// up, and Stage leaves it before quitting.
		string output = Play(START + "wait 5\nshow\nwait 3\nshow\nwait 40\nshow\ntap Stage\nwait 5\nquit\n", out dir);
		string[] shows = Shows(output);

		Assert.Contains("menus: Menu_Main\n", shows[0]);
		Assert.Contains("bgm: WALK", shows[0]);
		Assert.True(Value(shows[1], "Distance") > Value(shows[0], "Distance"));
		Assert.True(Value(shows[1], "Score") > Value(shows[0], "Score"));
		Assert.Contains("menus: Menu_Main, Menu_Result", shows[2]);
		Assert.Contains("bgm: CLEAR", shows[2]);
		int score = (int)Value(shows[2], "Score");
		int coins = (int)Value(shows[2], "TotalCoin");
		// The result score is at least the distance, and the run picked up at least one coin.
		Assert.True(score >= (int)Value(shows[2], "Distance") && coins > 0);
		Assert.Contains("[phone] full-screen ad shown and closed", output);
		Assert.Equal(score.ToString(), HostRunner.Saved(dir, "ST_001_HighScore"));

		// Starts the host again on the same save and goes to stage select to read the kept high
		// score and coins.
		string again = Shows(HostRunner.Run("wait 3\ntap Start\nwait 3\nshow\nquit\n", dir))[0];
		Assert.Contains("text HighScore: " + score, again);
		// The coins start at 150 from the save, so the kept total is 150 plus the run's TotalCoin.
		Assert.Contains("text CurrentCoin: " + (150 + coins), again);
	}

	[Fact]
	public void HoldingTheTurnButtonsSteersIntoAJumpScoredOnLanding()
	{
		string dir;
		// Each Play starts on its own copy of the save, so both runs begin alike. After the second
		// call, dir refers to the steered run.
		string[] still = Shows(Play(START + "wait 45\nshow\nquit\n", out dir));
		string[] steered = Shows(Play(START + STEER + "wait 40\nshow\nquit\n", out dir));

		Assert.Matches(@"text AirTrickScore: [1-9]", steered[0]);
		// Gravity once a frame: the lip throws the board about 0.9 up.
		Assert.InRange(Value(steered[0], "JumpHeightScore"), 0.8f, 1.0f);
		Assert.Contains("TRICK_SUCCESS", steered[0]);
		// Without steering, the turn angle stays 0. The steered run ends with a nonzero angle and
		// a jump, and a different distance and coin count.
		Assert.Equal(0f, Value(still[0], "TurnAngle"));
		Assert.True(Value(steered[1], "TurnAngle") > 0f && Value(steered[1], "JumpHeight") > 0f);
		Assert.NotEqual(Value(still[0], "Distance"), Value(steered[1], "Distance"));
		Assert.NotEqual(Value(still[0], "TotalCoin"), Value(steered[1], "TotalCoin"));
	}

	[Fact]
	public void PauseFreezesTheRunAndResumeGoesOn()
	{
		string dir;
		// Escape pauses the run. Two shows 2 s apart must read the same distance; after Resume the
		// distance grows again. The Pause button opens the same menu.
		string[] shows = Shows(Play(START + "wait 8\nkey escape\nwait 1\nshow\nwait 2\nshow\ntap Resume\nwait 1\nshow\ntap Pause\nwait 1\nshow\nquit\n", out dir));

		Assert.Contains("menus: Menu_Main, Menu_Pause", shows[0]);
		Assert.Contains("button Resume", shows[0]);
		Assert.Equal(Value(shows[0], "Distance"), Value(shows[1], "Distance"));
		Assert.DoesNotContain("Menu_Pause", shows[2]);
		Assert.True(Value(shows[2], "Distance") > Value(shows[1], "Distance"));
		Assert.Contains("menus: Menu_Main, Menu_Pause", shows[3]);
	}

	[Fact]
	public void RetryAndExitFromPauseAskFirstAndDropTheRunsCoins()
	{
		string dir;
		// Retry and Exit each go through a question dialog first. Yes on Retry restarts MAIN at a
		// smaller distance. Yes on Exit reaches stage select with the run's coin not kept.
		string output = Play(START + "wait 8\nshow\ntap Pause\nwait 1\ntap Retry\nwait 1\nshow\ntap Yes\nwait 6\nshow\n" +
			"tap Pause\nwait 1\ntap Exit\nwait 1\nshow\ntap Yes\nwait 6\nshow\nquit\n", out dir);
		string[] shows = Shows(output);

		Assert.Contains("text CoinCount: 1", shows[0]);
		Assert.Contains("text Message: " + HostRunner.Text("Pause_RetryQuestion"), shows[1]);
		Assert.Contains("scene: MAIN", shows[2]);
		Assert.True(Value(shows[2], "Distance") < Value(shows[0], "Distance"));
		Assert.Contains("text Message: " + HostRunner.Text("Pause_ExitQuestion"), shows[3]);
		Assert.Contains("scene: STAGE_SELECT", shows[4]);
		Assert.Contains("text CurrentCoin: 150", shows[4]);
		Assert.Contains("[phone] full-screen ad shown and closed", output);
		Assert.Equal("150", HostRunner.Saved(dir, "PL_Coin"));

		// With IsReleaseAd set to 1, the same exit shows no full-screen ad.
		string released = Play(START + "wait 8\ntap Pause\nwait 1\ntap Exit\nwait 1\ntap Yes\nwait 6\nshow\nquit\n", out dir, 1, "IsReleaseAd", "i", "1");
		Assert.Contains("scene: STAGE_SELECT", released);
		Assert.DoesNotContain("full-screen ad", released);
	}

	[Fact]
	public void RetryAndItemOnTheResultStoreTheCoinsFirst()
	{
		string dir;
		// Retry and then Item are each tapped on a result screen. The saved coins must include the
		// TotalCoin of both runs, while only one full-screen ad appears over both exits.
		string output = Play(START + "wait 45\nshow\ntap Retry\nwait 6\nshow\nwait 45\nshow\ntap Item\nwait 6\nshow\nquit\n", out dir);
		string[] shows = Shows(output);

		Assert.Contains("scene: MAIN", shows[1]);
		Assert.Contains("menus: Menu_Main\n", shows[1]);
		Assert.Contains("Menu_Result", shows[2]);
		Assert.Contains("scene: ITEM_SELECT", shows[3]);
		Assert.Single(Regex.Matches(output, "full-screen ad shown"));
		int coins = 150 + (int)Value(shows[0], "TotalCoin") + (int)Value(shows[2], "TotalCoin");
		Assert.Equal(coins.ToString(), HostRunner.Saved(dir, "PL_Coin"));
	}

	[Fact]
	public void AfterStageThreeTheReviewIsAskedOnce()
	{
		string dir;
		// Stage 3 is run twice. The first result asks for the review, and Yes opens the review
		// page. The second result asks nothing, and escape then leaves for stage select.
		string output = Play(START + "wait 60\nshow\ntap Yes\nwait 1\ntap Retry\nwait 6\nwait 60\nshow\nkey escape\nwait 6\nshow\nquit\n", out dir, 3);
		string[] shows = Shows(output);

		Assert.Contains("text Message: " + HostRunner.Text("ReviewMessage_001"), shows[0]);
		Assert.Contains("[phone] opens the store's review page", output);
		Assert.Contains("Menu_Result", shows[1]);
		Assert.DoesNotContain("Dialog_Common", shows[1]);
		Assert.Contains("scene: STAGE_SELECT", shows[2]);
		Assert.Equal("1", HostRunner.Saved(dir, "IsOpenReview"));
		Assert.NotEqual("0", HostRunner.Saved(dir, "ST_003_HighScore"));
	}

	[Fact]
	public void TheSharkComesOnItsStagesBesideCoinsAndObstacles()
	{
		string dir;
		// Thirty-six half-second waits, each followed by a show, cover 18 s of the run.
		string watch = string.Concat(Enumerable.Repeat("wait 0.5\nshow\n", 36));
		// Stage 4 must produce the shark's sounds and a hit, besides coins and an obstacle hit.
		// Stage 1, run the same way, has no "SHARK_" entry at all.
		string shark = Play(START + watch + "quit\n", out dir, 4);
		string calm = Play(START + watch + "quit\n", out dir, 1);

		Assert.Contains("CoinGet", shark);
		Assert.Contains("ON_HIT", shark);
		Assert.Contains("SHARK_APPEAR", shark);
		Assert.Contains("SHARK_READY", shark);
		Assert.Contains("SHARK_HIT", shark);
		Assert.Contains("Menu_Result", shark);
		Assert.DoesNotContain("SHARK_", calm);
	}
}

// The surfer's waits rest on the wear's motion clips (MotionController treats every clip that is not
// Once as playing forever): paddling runs past 2 s, the take-off ends. A requested fall outlasts an
// obstacle hit after it.
[Collection("InProcessEngine")]
public class RunRuleTests
{
	[Fact]
	public void PaddlingRunsPastTwoSecondsAndTheTakeOffEnds()
	{
		GameObject wear = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Wears/Wear_001", typeof(GameObject)));
		MotionController motion = new GameObject("Motion").AddComponent<MotionController>();
		// The controller plays clips on the wear model's Animation component.
		motion.SetUp(wear.GetComponent<Animation>());

		motion.Play("Paddling_001");
		// Steps the engine by hand and requires the paddling clip to still be playing once its
		// time has passed 2 s.
		for (int i = 0; i < 130; i++) EngineLoop.Step();
		Assert.True(motion.IsPlaying() && motion.GetTime() >= 2f);

		motion.CrossFade("TakeOff_001", 0.3f);
		// One step after the cross-fade starts, the take-off is still playing. It must have ended
		// 61 steps later.
		EngineLoop.Step();
		Assert.True(motion.IsPlaying());
		for (int i = 0; i < 61; i++) EngineLoop.Step();
		Assert.False(motion.IsPlaying());

		// Destroy is deferred to the end of a frame, so the step after it carries out the removal.
		UnityEngine.Object.Destroy(wear);
		UnityEngine.Object.Destroy(motion.gameObject);
		EngineLoop.Step();
	}

	[Fact]
	public void APlayerWhoseFallIsRequestedDoesNotStumble()
	{
		GameObject surfer = new GameObject("Surfer");
		PlayerController player = surfer.AddComponent<PlayerController>();
		player.ChangeState(PlayerState.FAILED_RIDE);
		// Once the state is FAILED_RIDE, a change to STUMBLE is refused (it returns false) and the
		// fall request stays set.
		bool stumbled = player.ChangeState(PlayerState.STUMBLE);
		UnityEngine.Object.DestroyImmediate(surfer);

		Assert.False(stumbled);
		Assert.True(player.IsFailedRequest());
	}
}
