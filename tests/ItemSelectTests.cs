/*
 * Plays the item select screen through the host from stage select and checks several things: the
 * equipped model and coins, paging and comparing items, buying and equipping, the store opened
 * over it, and the way back. Each job starts on a save copied with a few keys set. Each step's
 * state is taken from the text after a "show" command, and stored values are read back from the
 * save directory. A second class builds the player in-process and checks the stats the equipped
 * items give.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Item select, each job played through the host from stage select on a save made by a first
/// start (language, tutorial question No, Start, today's bonus box): 150 coins, the first board,
/// wear and collar owned and equipped.
/// </summary>
public class ItemSelectTests
{
	/// <summary>
	/// Taps Start on the title, then Item on stage select, with waits long enough for each screen
	/// to load.
	/// </summary>
	const string TO_ITEM_SELECT = "wait 3\ntap Start\nwait 5\ntap Item\nwait 4\n";
	/// <summary>
	/// A leftward swipe along height 90 pages to the next item on the current tab.
	/// </summary>
	const string NEXT_ITEM = "swipe 500 90 300 90 0.3\nwait 1\n";

	/// <summary>Starts on a copy of the first start's save with some keys set, then shows after each step.</summary>
	static string[] Play(string script, out string dir, params string[] keys)
	{
		// A quit is appended so the host ends. Splitting on "> show" and dropping the first part
		// leaves shows[i] as the output printed after the i-th show, up to the next one.
		return HostRunner.RunOnSave(script + "quit\n", out dir, keys).Split("> show").Skip(1).ToArray();
	}

	[Fact]
	public void EnterShowsTheEquippedItemsAndTheCoinsAndASwipeTurnsTheModel()
	{
		string dir;
		// The swipe at height 280 turns the model. The later swipe at height 90 must leave its
		// facing as it was.
		string[] shows = Play(TO_ITEM_SELECT + "show\nswipe 300 280 500 280 0.3\nwait 3\nshow\nswipe 300 90 500 90 0.3\nshow\n", out dir);
		// Reads the facing after the first swipe: the text after " facing " up to the line's end.
		string facing = shows[1].Split(" facing ")[1].Split('\n')[0];

		Assert.Contains("scene: ITEM_SELECT", shows[0]);
		Assert.Contains("menus: Menu_ItemSelect", shows[0]);
		Assert.Contains("text PocketCoin: 150", shows[0]);
		Assert.Contains("text Name: " + HostRunner.Text("Board_Name_001"), shows[0]);
		Assert.Contains("button EquippedButton", shows[0]);
		// The tab being shown lists no button of its own, so the board tab has no "Boad" button
		// (the Wear tab likewise has no "Wear" button).
		Assert.DoesNotContain("button Boad", shows[0]);
		Assert.Contains("bgm: ITEM_SELECT_BGM", shows[0]);
		Assert.Contains("model: Board_001, Wear_001, Collar_001 facing 0", shows[0]);
		Assert.NotEqual("0", facing);
		Assert.Contains(" facing " + facing, shows[2]);
	}

	[Fact]
	public void TabsListTheirItemsAndPagingComparesWithTheEquippedOne()
	{
		string dir;
		// Keys come in threes (name, type, value). Here collar 002 is owned and equipped, so the
		// Collar tab opens on it as equipped.
		string[] shows = Play(TO_ITEM_SELECT + "tap Wear\nwait 1\nshow\n" + NEXT_ITEM + "show\ntap Collar\nwait 1\nshow\n", out dir, "CL_002_Unlocked", "i", "1", "PL_CollarID", "i", "2");

		Assert.Contains("text Name: " + HostRunner.Text("Wear_Name_001"), shows[0]);
		// The equipped item shows "Equal" comparisons. The unowned wear 002, paged to next, shows
		// "Up" lines, its price of 400, and Buy.
		Assert.Contains("text Equal: speed=", shows[0]);
		Assert.Contains("button Boad", shows[0]);
		Assert.DoesNotContain("button Wear", shows[0]);
		Assert.Contains("text Name: " + HostRunner.Text("Wear_Name_002"), shows[1]);
		Assert.Contains("text Speed: 30", shows[1]);
		Assert.Contains("text Roll: 30", shows[1]);
		Assert.Contains("text Up: speed+", shows[1]);
		Assert.Contains("text Up: turn+", shows[1]);
		Assert.Contains("text Coin: 400", shows[1]);
		Assert.Contains("button Buy", shows[1]);
		Assert.Contains("text Name: " + HostRunner.Text("Collar_Name_002"), shows[2]);
		Assert.Contains("button EquippedButton", shows[2]);
	}

	[Fact]
	public void BuyAnItemWithCoinsThenEquipIt()
	{
		string dir;
		// Collar 002 costs 100, so buying it leaves 150 - 100 = 50. Paging on to collar 003 and
		// tapping Buy with 50 coins gets the fail message instead.
		string[] shows = Play(TO_ITEM_SELECT + "tap Collar\n" + NEXT_ITEM + "tap Buy\nwait 1\nshow\ntap Yes\nwait 0.2\nshow\nwait 2\nshow\ntap Yes\nwait 1\nshow\n"
			+ NEXT_ITEM + "tap Buy\nwait 1\nshow\ntap OK\nwait 1\n", out dir);

		Assert.Contains("text Message: " + HostRunner.Text("Item_Buy_Question", HostRunner.Text("Collar_Name_002")), shows[0]);
		Assert.Contains("text Coin: 100", shows[0]);
		Assert.Contains("text PocketCoin: 50", shows[1]);
		Assert.Contains("button Equip", shows[1]);
		Assert.Matches("sounds: .*EQUIPLOCK", shows[1]);
		// Two seconds after the purchase, a second dialog asks whether to equip the new collar.
		// Its Yes equips it (shows[3]).
		Assert.Contains("text Message: " + HostRunner.Text("Item_Buy_Result_Question", HostRunner.Text("Collar_Name_002")), shows[2]);
		Assert.Contains("button EquippedButton", shows[3]);
		Assert.Contains("text Message: " + HostRunner.Text("Fail_UnLock_Format"), shows[4]);
		Assert.Equal("1", HostRunner.Saved(dir, "CL_002_Unlocked"));
		Assert.Equal("0", HostRunner.Saved(dir, "CL_003_Unlocked"));
		Assert.Equal("2", HostRunner.Saved(dir, "PL_CollarID"));
		Assert.Equal("50", HostRunner.Saved(dir, "PL_Coin"));
	}

	[Fact]
	public void EquipAnOwnedItemAndFindItEquippedOnTheNextStart()
	{
		string dir;
		// Board 002 is owned but not equipped. Equip switches to it, and Back goes to stage
		// select, waiting for the scene change.
		string[] shows = Play(TO_ITEM_SELECT + NEXT_ITEM + "show\ntap Equip\nwait 0.2\nshow\ntap Back\nwait 4\n", out dir, "BD_002_Unlocked", "i", "1");
		// A plain Run on the same directory starts the host again on the saved prefs. This checks
		// that the equipped board comes back from the save.
		string[] again = HostRunner.Run(TO_ITEM_SELECT + "show\nquit\n", dir).Split("> show").Skip(1).ToArray();

		Assert.Contains("button Equip", shows[0]);
		Assert.Contains("text Up: speed+", shows[0]);
		Assert.Contains("button EquippedButton", shows[1]);
		Assert.Contains("text Equal: speed=", shows[1]);
		Assert.Matches("sounds: .*EQUIP ", shows[1]);
		Assert.Equal("2", HostRunner.Saved(dir, "PL_BoardID"));
		Assert.Contains("text Name: " + HostRunner.Text("Board_Name_002"), again[0]);
		Assert.Contains("button EquippedButton", again[0]);
		Assert.Contains("model: Board_002, Wear_001, Collar_001", again[0]);
	}

	[Fact]
	public void CoinBGOpensTheStoreOverItemSelect()
	{
		string dir;
		// Escape here closes only the store and leaves item select open.
		string[] shows = Play(TO_ITEM_SELECT + "tap CoinBG\nwait 1\nshow\nkey escape\nwait 1\nshow\n", out dir);

		Assert.Contains("menus: Menu_ItemSelect, Menu_Store", shows[0]);
		Assert.Contains("button CoinBG (disabled)", shows[0]);
		Assert.Contains("menus: Menu_ItemSelect\n", shows[1]);
		// The trailing newline checks that the button is listed with no "(disabled)" suffix once
		// the store has closed.
		Assert.Contains("button CoinBG\n", shows[1]);
	}

	[Fact]
	public void BackAndEscapeLeadToStageSelect()
	{
		string dir;
		// The same trip is made twice: once leaving by Back, and once, after returning with Item,
		// leaving by the escape key.
		string[] shows = Play(TO_ITEM_SELECT + "tap Back\nwait 4\nshow\ntap Item\nwait 4\nkey escape\nwait 4\nshow\n", out dir);

		Assert.Contains("scene: STAGE_SELECT", shows[0]);
		Assert.Contains("menus: Menu_StageSelect", shows[0]);
		Assert.Contains("scene: STAGE_SELECT", shows[1]);
	}
}

/// <summary>The stats a run takes from the player: the equipped items' values summed, their rates multiplied.</summary>
[Collection("InProcessEngine")]
public class ItemSelectStatsTests
{
	[Fact]
	public void PlayerStatsComeFromTheEquippedItems()
	{
		// Each item singleton is loaded only if none exists yet, so the Player can read item
		// values without a second copy being made.
		if (Boards.GetInstance() == null) UnityEngine.Object.Instantiate(Resources.Load("Singletons/Boards"));
		if (Wears.GetInstance() == null) UnityEngine.Object.Instantiate(Resources.Load("Singletons/Wears"));
		if (Collars.GetInstance() == null) UnityEngine.Object.Instantiate(Resources.Load("Singletons/Collars"));
		Player player = new Player();
		player.SetBoardID(4);
		player.SetWearID(2);
		player.SetCollarID(3);
		// UpdateStatus recomputes the stats from the three IDs set just before. The asserts below
		// hold only after this call.
		player.UpdateStatus();

		Assert.Equal(2f, player.GetMinSpeed());
		// The three addends are the maximum speeds of the three equipped items.
		Assert.Equal(15f + 3f + 2f, player.GetMaxSpeed());
		Assert.Equal(9f + 1.5f + 1f, player.GetAcceleration());
		Assert.Equal(170f + 30f + 30f, player.GetTurnMaxSpeed());
		Assert.Equal(0.4f, player.GetDeceleration());
	}
}
