/*
 * Boots the game once in this process, the way the host does, and drives it with the host's script
 * lines to check the debug menu's toggles and steppers against the game's state and against what
 * "show" prints. Every test in the class shares that one boot and its save. Each test therefore
 * reaches the debug menu from stage select, and most tests press their toggles a second time and
 * close the menu with escape, so the next test finds the state it expects. Tests that enter a run
 * go through StartRun and LeaveRun, which bring the game back to stage select with the same
 * toggles pressed again.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// In-process tests of the engine's static state run one after another, apart from the rest.
[CollectionDefinition("InProcessEngine", DisableParallelization = true)]
public class InProcessEngineCollection { }

/// <summary>The game booted once in this process as the host boots it.</summary>
public class BootedGame
{
	public BootedGame()
	{
		// The folder is set before Boot so this boot uses an empty save of its own, which is why
		// ToStageSelect has to play through the first-start screens.
		Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", HostRunner.NewPrefsDir());
		Program.Boot();
	}

	/// <summary>Runs script lines through the host and gives what it printed.</summary>
	public string Run(params string[] lines)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		// Every line's output goes into one writer, and the finally block puts the console back
		// even when a line throws.
		Console.SetOut(output);
		try { foreach (string line in lines) Program.Run(line); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	/// <summary>Plays on to stage select from the title (first start, or after a reset).</summary>
	public void ToStageSelect()
	{
		// The taps follow the first-start path from the title: language, the question after it,
		// Start, and today's box. This works only from the title, so any other scene except stage
		// select would make these taps miss.
		if (SceneManager.GetCurrentScene() == Game.Scene.STAGE_SELECT) return;
		Run("wait 5", "tap Japanese", "tap OK", "wait 2", "tap No", "wait 2", "tap Start", "wait 3", "tap TodayBox", "wait 3", "tap OK", "wait 2");
	}

	/// <summary>Stage select opens the debug menu over itself, as a caller would.</summary>
	public string OpenDebugMenu()
	{
		ToStageSelect();
		// The menu is booted over stage select's own menu object, and the "wait 1" after it lets
		// the menu appear before its texts are read.
		GameDebug.BootDebugMenu(UI_Manager.GetMenu<GARRILIX_Menu>("Menu_StageSelect", false).gameObject);
		return Run("wait 1");
	}
}

/// <summary>
/// Joins the collection that forbids parallel runs, because the boot lives in the engine's static
/// state.
/// </summary>
[Collection("InProcessEngine")]
public class DebugTests : IClassFixture<BootedGame>
{
	readonly BootedGame mGame;

	/// <summary>
	/// xUnit makes one BootedGame for the whole class and hands the same instance to each test.
	/// </summary>
	public DebugTests(BootedGame game) { mGame = game; }

	string Tap(params string[] names)
	{
		// All taps run first and then a single "show", so the returned text ends with the screen
		// as it stands after the last tap.
		return mGame.Run(Array.ConvertAll(names, n => "tap " + n)) + mGame.Run("show");
	}

	[Fact]
	public void TheMenuOpensOverStageSelectAndBackClosesIt()
	{
		mGame.OpenDebugMenu();
		Assert.True(GameDebug.IsDebugMenu());
		Assert.Matches("menus: .*Menu_Debug", mGame.Run("show"));

		string output = mGame.Run("key escape", "wait 1", "show");
		Assert.False(GameDebug.IsDebugMenu());
		Assert.Contains("scene: STAGE_SELECT", output);
		Assert.Contains("button Start\n", output);
	}

	[Fact]
	public void FlagTogglesShowTheirValueAndTheBackgroundFollows()
	{
		mGame.OpenDebugMenu();
		Renderer background = UI_Manager.GetMenu<Menu_Debug>("Menu_Debug", false).Background;
		// The starting values are kept so the checks hold whichever way each flag began, and so
		// the second round of taps can be checked against them.
		bool hide = GameDebug.IsHideDebugButton(), bg = GameDebug.IsDebugMenuBG(), ad = Game.IsReleaseAd();

		string output = Tap("HideDebugButton", "DebugMenuBG", "DisableAds");
		Assert.Contains("text HideDebugButton: " + !hide, output);
		Assert.Contains("text DebugMenuBG: " + !bg, output);
		Assert.Equal(!bg, background.enabled);
		Assert.Contains("text DisableAds: " + !ad, output);
		// The expected banner message follows the starting ad flag rather than a fixed value.
		Assert.Contains(ad ? "banner ad shown" : "banner ad removed", output);

		output = Tap("HideDebugButton", "DebugMenuBG", "DisableAds");
		Assert.Contains("text HideDebugButton: " + hide, output);
		Assert.Equal(bg, background.enabled);
		Assert.Equal(ad, Game.IsReleaseAd());
		mGame.Run("key escape", "wait 1");
	}

	[Fact]
	public void UnlockAllMakesEveryStageAndItemReportUnlockedAndStageSelectFollows()
	{
		mGame.OpenDebugMenu();
		Assert.False(GameDebug.IsUnlockAll());

		string output = Tap("UnlockAll");
		Assert.Contains("text UnlockAll: True", output);
		Assert.All(Singleton<Stages>.GetInstance().GetStages(), s => Assert.True(s.IsUnlocked()));
		Assert.All(EL_Singleton<Boards>.GetInstance().GetBoards(), b => Assert.True(b.IsUnlocked()));
		Assert.All(EL_Singleton<Wears>.GetInstance().GetWears(), w => Assert.True(w.IsUnlocked()));
		Assert.All(EL_Singleton<Collars>.GetInstance().GetCollars(), c => Assert.True(c.IsUnlocked()));
		Assert.Contains("text HighScore:", output);		// stage select shows its first stage as unlocked
		Assert.DoesNotContain("text UnlockCoin:", output);

		output = Tap("UnlockAll");
		Assert.Contains("text UnlockAll: False", output);
		Assert.False(Singleton<Stages>.GetInstance().GetStages()[1].IsUnlocked());
		Assert.Contains("text UnlockCoin:", output);
		mGame.Run("key escape", "wait 1");
	}

	[Fact]
	public void CoinStepsByTheCoinAddAmountAndStageSelectShowsTheCoins()
	{
		mGame.OpenDebugMenu();
		int coin = Player.GetMyself().GetCoin();

		// CoinAdd goes up one step to 2, and each Coin/Add then adds 2, so coin + 4. After that,
		// CoinAdd/Sub brings the step back to 1, and Coin/Sub takes 1 away, leaving coin + 3.
		string output = Tap("CoinAdd/Add", "Coin/Add", "Coin/Add");
		Assert.Contains("text CoinAdd: 2", output);
		Assert.Contains("text Coin: " + (coin + 4), output);
		Assert.Contains("text CurrentCoin: " + (coin + 4), output);

		output = Tap("CoinAdd/Sub", "Coin/Sub");
		Assert.Contains("text CoinAdd: 1", output);
		Assert.Contains("text CurrentCoin: " + (coin + 3), output);
		mGame.Run("key escape", "wait 1");
	}

	[Fact]
	public void TimeScaleStepsTheGameSpeed()
	{
		mGame.OpenDebugMenu();

		Assert.Contains("text TimeScale: 1.1", Tap("TimeScale/Add"));
		Assert.Equal(1.1f, Time.timeScale, 3);
		// The frame step is 1/60 s scaled by timeScale, so 1.1 × 1/60 ≈ 0.01833.
		Assert.Equal(1.1f / 60f, Time.deltaTime, 5);

		// The newline makes the check match exactly "1" and not the "1.1" shown before.
		Assert.Contains("text TimeScale: 1\n", Tap("TimeScale/Sub"));
		Assert.Equal(1f, Time.timeScale, 3);
		mGame.Run("key escape", "wait 1");
	}

	[Fact]
	public void WearBoardAndCollarStepTheEquippedItems()
	{
		mGame.OpenDebugMenu();
		Player player = Player.GetMyself();

		// Starting from 1 for each item, one Wear/Add gives 2, two Board/Adds give 3, and one
		// Collar/Add gives 2.
		string output = Tap("Wear/Add", "Board/Add", "Board/Add", "Collar/Add");
		Assert.Contains("text Wear: [002]", output);
		Assert.Contains("text Board: [003]", output);
		Assert.Contains("text Collar: [002]", output);
		Assert.Equal(new[] { 2, 3, 2 }, new[] { player.GetWearID(), player.GetBoardID(), player.GetCollarID() });

		// Two Wear/Subs from 2 stop at 1, two Board/Subs take 3 down to 1, and one Collar/Sub
		// takes 2 down to 1.
		output = Tap("Wear/Sub", "Wear/Sub", "Board/Sub", "Board/Sub", "Collar/Sub");
		Assert.Contains("text Wear: [001]", output);		// the first is the lowest
		Assert.Equal(new[] { 1, 1, 1 }, new[] { player.GetWearID(), player.GetBoardID(), player.GetCollarID() });
		mGame.Run("key escape", "wait 1");
	}

	[Fact]
	public void CurrentStageStepsTheStage()
	{
		mGame.OpenDebugMenu();
		Stages stages = Singleton<Stages>.GetInstance();

		Assert.Contains("text CurrentStage: [002]", Tap("CurrentStage/Add"));
		Assert.Equal(2, stages.GetCurrentStage().ID);

		// Two steps down from stage 2 end at stage 1, not below it.
		Assert.Contains("text CurrentStage: [001]", Tap("CurrentStage/Sub", "CurrentStage/Sub"));
		Assert.Equal(1, stages.GetCurrentStage().ID);
		mGame.Run("key escape", "wait 1");
	}

	[Fact]
	public void TheOverlayShowsTheFrameRateAndTheFingersOnTheScreen()
	{
		mGame.OpenDebugMenu();

		string output = Tap("DebugRender", "DebugRenderBase") + mGame.Run("wait 1", "show");
		Assert.Contains("text DebugRender: True", output);
		Assert.Matches("menus: .*Menu_DebugRender", output);
		Assert.Contains("text FPSDefine: 60.00", output);
		Assert.Contains("text FPSReal: 60.00", output);
		Assert.Contains("text TouchCount: 0", output);
		Assert.DoesNotContain("text PlayerSpeed:", output);		// the play group is off

		// A finger resting on the screen, fed to the engine frame by frame as the host does.
		for (int i = 0; i < 20; i++)
		{
			// The resting finger is set again before each of the 20 frames, so the overlay sees
			// one touch in every frame.
			Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Stationary, position = new Vector2(700, 40) });
			EngineLoop.Step();
		}
		output = mGame.Run("show");
		Assert.Contains("text TouchCount: 1", output);
		Assert.Contains("text Touch0: FingerID[0] Phase[Stationary] (700", output);

		// The overlay's toggles are turned off in the reverse order they were turned on.
		output = mGame.Run("tap DebugRenderBase", "tap DebugRender", "wait 1", "show");
		Assert.DoesNotMatch("menus: .*Menu_DebugRender", output);
		Assert.DoesNotContain("text FPSReal:", output);
		mGame.Run("key escape", "wait 1");
	}

	// Stage select's Start with every stage unlocked, the given debug buttons pressed first.
	void StartRun(params string[] toggles)
	{
		mGame.OpenDebugMenu();
		Tap(toggles);
		// Checking for MAIN stops a test whose run never started before its in-run checks are
		// made.
		mGame.Run("key escape", "wait 1", "tap Start", "wait 5");
		Assert.Equal(Game.Scene.MAIN, SceneManager.GetCurrentScene());
	}

	void LeaveRun(params string[] toggles)
	{
		// Leaves the run through the pause menu, then presses the toggles again on stage select to
		// undo them.
		mGame.Run("tap Pause", "wait 1", "tap Exit", "wait 1", "tap Yes", "wait 3");
		mGame.OpenDebugMenu();
		Tap(toggles);
		mGame.Run("key escape", "wait 1");
	}

	[Fact]
	public void TheOverlayFollowsTheRideAndTheWave()
	{
		StartRun("UnlockAll", "DebugRender", "DebugRenderPlay");
		string output = mGame.Run("wait 2", "tap Pause", "wait 1", "show");		// paused: the overlay catches up
		PlayerController player = MainManager.GetPlayer();
		WaveController wave = MainManager.GetWave();

		Assert.True(wave.GetDistance() > 0);
		// The expected texts use the overlay's own F2 and F4 formats. They are read from the same
		// objects while the game is paused, so the values cannot move between "show" and the read.
		Assert.Contains(string.Format("text PlayerSpeedMin: {0:F2}", player.GetBoard().GetSpeedMin()), output);
		Assert.Contains(string.Format("text PlayerSpeedMax: {0:F2}", player.GetBoard().GetSpeedMax()), output);
		Assert.Contains(string.Format("text PlayerSpeed: {0:F2}", player.GetBoard().GetSpeed()), output);
		Assert.Contains(string.Format("text WaveSpeed: {0:F4}", wave.GetSpeed()), output);
		Assert.Contains(string.Format("text WaveDistance: {0:F4}", wave.GetDistance()), output);
		mGame.Run("tap Resume", "wait 1");
		LeaveRun("UnlockAll", "DebugRenderPlay", "DebugRender");
	}

	[Fact]
	public void WaveLineRenderShowsTheWaveLinesOfARunAndHidesThemAgain()
	{
		StartRun("UnlockAll", "DebugWaveRender");
		Transform wave = MainManager.GetWave().transform;
		Renderer[] lines = wave.GetComponentsInChildren<Renderer>();
		Assert.NotEmpty(lines);
		Assert.All(lines, r => Assert.True(r.enabled));

		mGame.Run("tap Pause", "wait 1");
		// During a run the debug menu is booted over the pause menu instead of stage select.
		GameDebug.BootDebugMenu(UI_Manager.GetMenu<GARRILIX_Menu>("Menu_Pause", false).gameObject);
		Assert.Contains("text DebugWaveRender: False", mGame.Run("wait 1", "tap DebugWaveRender", "show"));
		// The riders' lines (the wave's own children) are hidden at once.
		foreach (Transform child in wave)
		{
			// Only the wave's children that hold a WaveLine are checked.
			if (child.GetComponent<WaveLine>() != null) Assert.False(child.GetComponentInChildren<Renderer>().enabled);
		}
		mGame.Run("key escape", "wait 1", "tap Resume", "wait 1");
		LeaveRun("UnlockAll");
	}

	[Fact]
	public void AWearChosenDuringARunDressesTheSurfer()
	{
		StartRun("UnlockAll");
		mGame.Run("tap Pause", "wait 1");
		GameDebug.BootDebugMenu(UI_Manager.GetMenu<GARRILIX_Menu>("Menu_Pause", false).gameObject);
		mGame.Run("wait 1", "tap Wear/Add", "key escape", "wait 1", "tap Resume", "wait 1");
		// One Wear/Add from the first wear makes the surfer's model the second wear.
		Assert.StartsWith("Wear_002", MainManager.GetPlayer().GetBuilder().GetModel().name);
		LeaveRun("UnlockAll", "Wear/Sub");
	}

	[Fact]
	public void UnlockAllOutlastsARun()
	{
		StartRun("UnlockAll");
		// The run is left by hand rather than through LeaveRun, so the flag can be checked before
		// it is toggled off.
		mGame.Run("tap Pause", "wait 1", "tap Exit", "wait 1", "tap Yes", "wait 3");
		Assert.Equal(Game.Scene.STAGE_SELECT, SceneManager.GetCurrentScene());
		Assert.True(GameDebug.IsUnlockAll());		// the save on leaving the run keeps it
		mGame.OpenDebugMenu();
		Tap("UnlockAll");
		mGame.Run("key escape", "wait 1");
	}

	[Fact]
	public void ResetGameResetsTheSaveAndReturnsToTheTitle()
	{
		mGame.OpenDebugMenu();
		// A nonzero coin count before the reset is what makes the zero after it show that the save
		// was cleared.
		Assert.NotEqual(0, Player.GetMyself().GetCoin());

		string output = Tap("ResetGame");
		output += mGame.Run("wait 3", "show");
		Assert.Contains("scene: TITLE", output);
		Assert.False(GameDebug.IsDebugMenu());
		Assert.Equal(0, Player.GetMyself().GetCoin());
		Assert.False(Game.IsLanguageQuestion());
	}

	[Fact]
	public void QuitGameAsksTheApplicationToQuit()
	{
		mGame.OpenDebugMenu();

		// The tap line makes Run give false, and the application records the quit request.
		Assert.False(Program.Run("tap QuitGame"));
		Assert.True(Application.IsQuitRequested);

		// The rest of this process's tests go on.
		typeof(Application).GetProperty("IsQuitRequested").SetValue(null, false);
		// Closes the debug menu so the next test finds stage select.
		mGame.Run("key escape", "wait 1");
	}
}
