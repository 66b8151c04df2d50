// The tutorial from the title's question to item select: one job a phase through the host.
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Drives the game host with scripted input (taps, swipes, waits, key presses and show dumps) and
/// checks the dumps for each tutorial phase, from the title through stage select, main play and
/// item select. Each test either starts fresh by answering the first-start questions with YES or
/// runs on a save from Saved with earlier phases marked done, so one phase can be tested without
/// replaying the others. HostRunner.Screen(output, n) picks the dump of the nth show, counting from
/// zero, so the number and order of show commands in a script fix what each index means. The last
/// test runs twice on the same prefs folder to check what the tutorial leaves behind.
/// </summary>
public class TutorialTests
{
	// First start: language chosen, "use the tutorial?" answered Yes.
	const string YES = "wait 3\ntap Japanese\ntap OK\nwait 2\ntap Yes\nwait 2\n";
	// A tap anywhere closes a message; the next one comes after the close, a pause and the bring-in.
	const string CLOSE = "swipe 400 400 400 400 0\nwait 2\n";
	// From the title of a save (below) into the next screen.
	const string TO_STAGES = "wait 3\ntap Start\nwait 3\n";

	/// <summary>
	/// Concatenates n copies of a script fragment; for example, Times(2, CLOSE) closes two messages
	/// in a row, and n of zero gives an empty string.
	/// </summary>
	static string Times(int n, string s) { return string.Concat(Enumerable.Repeat(s, n)); }

	static string Message(string name, int index)
	{
		// Builds the expected dump line from the Japanese game string; for example, name "Main"
		// and index 5 give the key Tutorial_Main_Message005, padded to three digits.
		return "text Message: " + HostRunner.GameString(string.Format("Tutorial_{0}_Message{1:000}", name, index), "Japanese") + "\n";
	}

	// A save with the tutorial on, its first `done` phases finished and stage 1 bought.
	static string Saved(int done)
	{
		string dir = HostRunner.NewPrefsDir();
		// Each line is a tab-separated key, the type letter i and the value 1; scripts run on such
		// a save begin with TO_STAGES rather than YES.
		string text = "IsLanguageQuestion\ti\t1\nTutorialEnabled\ti\t1\nST_001_Unlocked\ti\t1\n";
		// Marks phases 000 up to done-1; for example, Saved(3) writes phases 000, 001 and 002, and
		// Saved(0) writes none.
		for (int i = 0; i < done; i++) text += string.Format("TutorialPhase_{0:000}\ti\t1\n", i);
		File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), text);
		return dir;
	}

	[Fact]
	public void TitlePhaseGuidesToStartAndStartFinishesIt()
	{
		// Dump 0 is the title with the tap guide, and dump 1 is the screen reached after Start.
		string output = HostRunner.Run(YES + "show\ntap Start\nwait 3\nshow\nquit\n");

		Assert.Contains("text UI_TutorialTap: ☟\ntext UI_TutorialTapTextJP: タップ\n", HostRunner.Screen(output, 0));
		Assert.Contains("scene: STAGE_SELECT\n", HostRunner.Screen(output, 1));
		Assert.Contains(Message("StageSelect1", 0), HostRunner.Screen(output, 1));
		Assert.DoesNotContain("UI_Tutorial", HostRunner.Screen(output, 1));
	}

	[Fact]
	public void StageSelectOneSwipesTopsUpCoinsUnlocksAndStartsStageOne()
	{
		// Dumps 0 to 5 are: entry, after the left swipe, after the right swipe, after escape,
		// after the unlock purchase, and the main scene.
		string output = HostRunner.Run(YES + "tap Start\nwait 3\nshow\n" + Times(2, CLOSE) + "show\n"
			+ "swipe 600 240 200 240 0.5\nwait 3\n" + CLOSE + "show\nswipe 200 240 600 240 0.5\nwait 3\n" + Times(2, CLOSE)
			+ "key escape\nwait 2\nshow\ntap UnLock\nwait 1\ntap Yes\nwait 3\nshow\n" + CLOSE + "tap Start\nwait 5\nshow\nquit\n");

		// On entry, every listed button is disabled while the messages play.
		Assert.Contains("button Back (disabled)\nbutton CoinBG (disabled)\nbutton Start (disabled)\nbutton Item (disabled)\n", HostRunner.Screen(output, 0));
		Assert.Contains("text UI_TutorialSwipeToLeft: ←☜\ntext UI_TutorialSwipeTextJP: スワイプ\n", HostRunner.Screen(output, 1));
		Assert.Contains("text UI_TutorialSwipe: ☞→\n", HostRunner.Screen(output, 2));
		// Escape is off: the tap guide on UnLock stays, with the coins topped up to stage 1's price.
		Assert.Contains("scene: STAGE_SELECT\n", HostRunner.Screen(output, 3));
		Assert.Contains("text CurrentCoin: 100\ntext UI_TutorialTap: ☟\n", HostRunner.Screen(output, 3));
		Assert.Contains("button UnLock\n", HostRunner.Screen(output, 3));
		Assert.Contains(Message("StageSelect1", 5), HostRunner.Screen(output, 4));
		Assert.Contains("scene: MAIN\n", HostRunner.Screen(output, 5));
		Assert.Contains(Message("Main", 0), HostRunner.Screen(output, 5));

		// With stage 1 already unlocked, the two unlock messages are skipped: Start's comes next.
		string unlocked = HostRunner.Run(TO_STAGES + Times(2, CLOSE) + "swipe 600 240 200 240 0.5\nwait 3\n" + CLOSE
			+ "swipe 200 240 600 240 0.5\nwait 3\nshow\nquit\n", Saved(1));
		Assert.Contains("text CurrentCoin: 0\n" + Message("StageSelect1", 5), HostRunner.Screen(unlocked, 0));
	}

	[Fact]
	public void MainPhaseGuidesThreeRunsThenLeavesTheResultOnlyByStage()
	{
		// Saved(3) starts at the main phase; dumps are the first result, the second run's message,
		// the result after escape, and stage select after tapping Stage.
		string output = HostRunner.Run(TO_STAGES + "tap Start\nwait 5\n" + Times(5, CLOSE) + "wait 6\nshow\ntap Next\nwait 5\nshow\n"
			+ Times(4, CLOSE) + "wait 6\ntap Next\nwait 5\n" + Times(8, CLOSE) + "wait 60\n" + Times(2, CLOSE)
			+ "key escape\nwait 2\nshow\ntap Stage\nwait 5\nshow\nquit\n", Saved(3));

		Assert.Contains("text NextDescription: " + HostRunner.GameString("Tutorial_Next_Description", "Japanese"), HostRunner.Screen(output, 0));
		Assert.Contains("text UI_TutorialDown: ▼\n", HostRunner.Screen(output, 0));
		Assert.Contains("button Next\n", HostRunner.Screen(output, 0));
		Assert.Contains(Message("Main", 5), HostRunner.Screen(output, 1));
		Assert.Contains("menus: Menu_Main, Menu_Result\n", HostRunner.Screen(output, 2));
		Assert.Contains("text UI_TutorialDown: ▼\n", HostRunner.Screen(output, 2));
		// Stage is the only enabled result button here.
		Assert.Contains("button Item (disabled)\nbutton Retry (disabled)\nbutton Stage\n", HostRunner.Screen(output, 2));
		Assert.Contains("scene: STAGE_SELECT\n", HostRunner.Screen(output, 3));
		Assert.Contains(Message("StageSelect2", 0), HostRunner.Screen(output, 3));
	}

	[Fact]
	public void StageSelectTwoGuidesToItem()
	{
		// Saved(4) lands on the second stage-select phase, and one close brings up the tap guide
		// on Item.
		string output = HostRunner.Run(TO_STAGES + CLOSE + "show\ntap Item\nwait 4\nshow\nquit\n", Saved(4));

		Assert.Contains("text UI_TutorialTap: ☟\n", HostRunner.Screen(output, 0));
		Assert.Contains("button Back (disabled)\nbutton CoinBG (disabled)\nbutton Start (disabled)\nbutton Item\n", HostRunner.Screen(output, 0));
		Assert.Contains("scene: ITEM_SELECT\n", HostRunner.Screen(output, 1));
		Assert.Contains(Message("ItemSelect", 0), HostRunner.Screen(output, 1));
	}

	[Fact]
	public void ItemSelectPhaseEndsTheTutorialWithCoinsForGoodAfterARestart()
	{
		// The folder is kept so that the second run reads what the first run saved.
		string prefs = Saved(5);
		string output = HostRunner.Run(TO_STAGES + "tap Item\nwait 4\nshow\n" + CLOSE + "show\n" + Times(6, CLOSE) + "wait 1\n" + CLOSE
			+ "wait 1\nshow\ntap Buy\nwait 1\ntap Yes\nwait 2\nshow\nquit\n", prefs);
		// This run has no YES and no TO_STAGES; it goes straight from the title through Start on
		// the saved state.
		string second = HostRunner.Run("wait 5\nshow\ntap Start\nwait 4\nshow\nquit\n", prefs);

		Assert.Contains("text UI_TutorialDown: ▼\n", HostRunner.Screen(output, 0));
		Assert.Contains("button Back (disabled)\n", HostRunner.Screen(output, 0));
		Assert.Contains("button Buy (disabled)\n", HostRunner.Screen(output, 0));
		Assert.Contains(Message("ItemSelect", 1) + "text UI_TutorialUp: ▲\n", HostRunner.Screen(output, 1));
		Assert.Contains("text PocketCoin: 1000\n", HostRunner.Screen(output, 2));
		Assert.Contains("button Back\n", HostRunner.Screen(output, 2));
		// The purchase takes the pocket coins from 1000 to 500.
		Assert.Contains("text PocketCoin: 500\n", HostRunner.Screen(output, 3));
		// Checked against the whole second output, so no tutorial element may appear on any of its
		// screens.
		Assert.DoesNotContain("Tutorial", second);
		Assert.Contains("button Help\n", HostRunner.Screen(second, 0));
		Assert.Contains("menus: Menu_StageSelect, Menu_DailyBonus\n", HostRunner.Screen(second, 1));
	}
}
