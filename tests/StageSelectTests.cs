/*
 * Plays stage select through the host on copies of a first start's save, with given keys set, and
 * checks the outcomes. It covers paging through the stages, unlocking one with coins, starting a
 * run, leaving, the daily bonus and the store dialogs. Outcomes are checked both in the printed
 * screens and in the values saved to the prefs directory. Two Play overloads exist; the one
 * without a directory serves tests that never read the save afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Stage select, the daily bonus and the store, each played through the host on a save made by a
/// first start (language, tutorial question No, Start, today's bonus box): 150 coins, no stage
/// unlocked, today's bonus taken.
/// </summary>
public class StageSelectTests
{
	/// <summary>
	/// From the title, Start leads to stage select, and the wait lets it load.
	/// </summary>
	const string TO_STAGE_SELECT = "wait 3\ntap Start\nwait 5\n";

	static string Play(string script, out string dir, params string[] keys)
	{
		return HostRunner.RunOnSave(script, out dir, keys);
	}

	static string Play(string script, params string[] keys)
	{
		string dir;
		// The directory is dropped, since these callers check only the output.
		return Play(script, out dir, keys);
	}

	[Fact]
	public void BrowseStagesBySwipeWithWrapAround()
	{
		// A leftward swipe moves to the next stage. From stage 2, two rightward swipes reach stage
		// 1 and then wrap to stage 7. A leftward swipe from 7 wraps back to stage 1.
		string output = Play(TO_STAGE_SELECT + "show\nswipe 600 240 200 240 0.5\nshow\nswipe 200 240 600 240 0.5\nwait 1\nswipe 200 240 600 240 0.5\nwait 1\nshow\nswipe 600 240 200 240 0.5\nwait 1\nshow\nquit\n");
		string[] shows = output.Split("> show").Skip(1).ToArray();

		// Today's bonus is already taken in this save, so the bonus menu never opens.
		Assert.DoesNotContain("Menu_DailyBonus", output);
		Assert.Contains("text StageName: " + HostRunner.Text("Stage_Name_001"), shows[0]);
		Assert.Contains("text StageCaption: " + HostRunner.Text("Stage_Description_001"), shows[0]);
		Assert.Contains("text UnlockCoin: 100", shows[0]);
		Assert.Contains("text CurrentCoin: 150", shows[0]);
		Assert.Contains("bgm: StageSelect", shows[0]);
		Assert.Contains("text StageName: " + HostRunner.Text("Stage_Name_002"), shows[1]);
		Assert.Matches("sounds: .*SE_Cursor", shows[1]);
		Assert.Contains("text UnlockCoin: 300", shows[1]);
		Assert.Contains("text StageName: " + HostRunner.Text("Stage_Name_007"), shows[2]);
		Assert.Contains("text StageName: " + HostRunner.Text("Stage_Name_001"), shows[3]);
	}

	[Fact]
	public void TheSaveLoadsOnAPhoneSetToAnotherRegion()
	{
		// A new prefs directory is filled with the first start's save lines. The host is then run
		// under the de_DE locale, whose number and date formats differ from the ones used
		// elsewhere.
		string dir = HostRunner.NewPrefsDir();
		File.WriteAllLines(Path.Combine(dir, "PlayerPrefs.txt"), HostRunner.FirstStartSave.Value);
		string output = HostRunner.Run(TO_STAGE_SELECT + "show\nquit\n", dir, "de_DE.UTF-8");

		Assert.DoesNotContain("Exception", output);
		Assert.Contains("text CurrentCoin: 150", output);
	}

	[Fact]
	public void UnlockAStageWithCoinsAndKeepIt()
	{
		string dir;
		// Stage 1 costs 100, so unlocking it leaves 150 - 100 = 50. Stage 2 costs 300, which is
		// more than 50, so its unlock fails.
		string output = Play(TO_STAGE_SELECT + "tap UnLock\nwait 1\nshow\ntap Yes\nwait 0.5\nshow\nswipe 600 240 200 240 0.5\nwait 1\ntap UnLock\nwait 1\nshow\ntap OK\nwait 1\nquit\n", out dir);
		string[] shows = output.Split("> show").Skip(1).ToArray();

		Assert.Contains("text Message: " + HostRunner.Text("Stage_Unlock_Question", HostRunner.Text("Stage_Name_001")), shows[0]);
		Assert.Contains("text HighScore: 0", shows[1]);
		Assert.Contains("text CurrentCoin: 50", shows[1]);
		Assert.Matches("sounds: .*SE_Tougth", shows[1]);
		Assert.Contains("text Message: " + HostRunner.Text("Fail_UnLock_Format"), shows[2]);

		// A new run on the same directory must still show the unlocked stage's high score and 50
		// coins.
		output = HostRunner.Run(TO_STAGE_SELECT + "show\nquit\n", dir);
		Assert.Contains("text HighScore: 0", output);
		Assert.Contains("text CurrentCoin: 50", output);
	}

	[Fact]
	public void StartRunsOnlyAnUnlockedStage()
	{
		// Only stage 1 is unlocked. Start on stage 2 stays on stage select, and Start back on
		// stage 1 enters MAIN.
		string output = Play(TO_STAGE_SELECT + "swipe 600 240 200 240 0.5\nwait 1\ntap Start\nwait 5\nshow\nswipe 200 240 600 240 0.5\nwait 1\ntap Start\nwait 5\nshow\nquit\n", "ST_001_Unlocked", "i", "1");
		string[] shows = output.Split("> show").Skip(1).ToArray();

		Assert.Contains("scene: STAGE_SELECT", shows[0]);
		Assert.Contains("scene: MAIN", shows[1]);
	}

	[Theory]
	[InlineData("tap Back", "TITLE")]
	[InlineData("key escape", "TITLE")]
	[InlineData("tap Item", "ITEM_SELECT")]
	public void LeaveStageSelect(string command, string scene)
	{
		string output = Play(TO_STAGE_SELECT + command + "\nwait 5\nshow\nquit\n");

		Assert.Contains("scene: " + scene, output);
	}

	// Yesterday: the next box; a missed day: the row again; after the seventh: the first.
	[Theory]
	[InlineData(1, "1", 100, "2")]
	[InlineData(3, "1", 50, "1")]
	[InlineData(1, "6", 1000, "0")]
	public void DailyBonusOpensOnANewDay(int daysAgo, string index, int coins, string nextIndex)
	{
		string dir;
		// The date is written as a string in the current culture's default format, one to three
		// days before today.
		string date = DateTime.Now.Date.AddDays(-daysAgo).ToString();
		// The daily bonus opens on arrival at stage select. Its box is tapped, and OK closes it.
		string output = Play(TO_STAGE_SELECT + "show\ntap TodayBox\nwait 4\nshow\ntap OK\nwait 2\nshow\nquit\n", out dir, "DB_LastDate", "s", date, "DB_Index", "i", index);
		string[] shows = output.Split("> show").Skip(1).ToArray();

		Assert.Contains("menus: Menu_StageSelect, Menu_DailyBonus", shows[0]);
		Assert.Contains("text Message: " + HostRunner.Text("DailyBonus_MessageFormat", HostRunner.Text("DailyBonus_Contents_Format", coins)), shows[1]);
		Assert.Contains("text CurrentCoin: " + (150 + coins), shows[1]);
		Assert.DoesNotContain("Menu_DailyBonus", shows[2]);
		// Index 6 gives 1000 coins and saves 0 as the next index, so the row wraps after the
		// seventh box. Index 1 after a missed day gives 50 and saves 1.
		Assert.Equal(nextIndex, HostRunner.Saved(dir, "DB_Index"));
		Assert.Equal((150 + coins).ToString(), HostRunner.Saved(dir, "PL_Coin"));
	}

	[Fact]
	public void StoreAsksTheBillingStandInWhichAnswersUnpaid()
	{
		string output = Play(TO_STAGE_SELECT + "tap CoinBG\nwait 1\ntap Product_1\nwait 1\nshow\ntap Yes\nwait 2\nshow\ntap OK\nwait 1\ntap Back\nwait 1\nshow\nquit\n");
		string[] shows = output.Split("> show").Skip(1).ToArray();
		// The product's name exactly as the store screen and its messages print it.
		string name = "コイン1000枚";

		Assert.Contains("text Name: " + name, shows[0]);
		Assert.Contains("text Name: 広告なし", shows[0]);
		Assert.Contains("text Message: " + HostRunner.Text("Store_PurchaseQuestion", name), shows[0]);
		Assert.Contains("Dialog_Purchase", shows[1]);
		Assert.Contains("text Message: " + HostRunner.Text("Products_PurchaseMessage_Cancelled", name), shows[1]);
		Assert.Contains("text CurrentCoin: 150", shows[1]);
		Assert.Contains("menus: Menu_StageSelect\n", shows[2]);
	}

	[Fact]
	public void StoreRefusesAdReleaseTwiceAndAFullWallet()
	{
		// With ads already released and the wallet near full, each product is refused with its own
		// message.
		string output = Play(TO_STAGE_SELECT + "tap CoinBG\nwait 1\ntap Product_2\nwait 1\nshow\ntap OK\nwait 1\ntap Product_1\nwait 1\nshow\nquit\n", "IsReleaseAd", "i", "1", "PL_Coin", "i", "999999000");
		string[] shows = output.Split("> show").Skip(1).ToArray();

		Assert.Contains("text Message: " + HostRunner.Text("Store_AlreadyPurchased"), shows[0]);
		Assert.Contains("text Message: " + HostRunner.Text("Store_TooManyPocket"), shows[1]);
	}

	[Fact]
	public void QueuedPurchaseIsShownOnceAtTheNextStart()
	{
		string dir;
		// One purchase is queued in the save with state Succeeded. At start a dialog reports it,
		// and OK adds its coins: 150 becomes 1150.
		string output = Play("wait 3\nshow\ntap OK\nwait 1\nquit\n", out dir, "Products_PurchaseCount", "i", "1", "Products_Purchase_000_ID", "s", "ancientsurfer_coin_001", "Products_Purchase_000_State", "s", "Succeeded");

		Assert.Contains("text Message: " + HostRunner.Text("Products_PurchaseMessage_Succeeded", "コイン1000枚"), output);
		Assert.Equal("1150", HostRunner.Saved(dir, "PL_Coin"));
		// A further start shows no purchase dialog, so the queue is emptied once the purchase has
		// been shown.
		Assert.DoesNotContain("Dialog_Purchase", HostRunner.Run("wait 3\nshow\nquit\n", dir));
	}
}
