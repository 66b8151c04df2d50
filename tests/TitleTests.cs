// The title screen and its menus (language, tutorial question, options, help, credits, quit): each
// job through the host, then the slider rule the options rest on.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class TitleTests
{
	// First start: the language menu, then the tutorial question.
	const string QUESTION = "wait 3\ntap Japanese\ntap OK\nwait 2\n";
	// On the title with the tutorial question answered No.
	const string TITLE = QUESTION + "tap No\nwait 1\n";

	static string Dots(string screen)
	{
		// Joins the single character after each "text Dot…: " in the order printed, so the first
		// of four pages reads "●○○○".
		return string.Concat(Regex.Matches(screen, @"text Dot\w+: (.)").Select(m => m.Groups[1].Value));
	}

	static string Prefs(string dir)
	{
		// The save file holds one tab-separated name, type and value per line, as in
		// "PL_Coin\ti\t100".
		return File.ReadAllText(Path.Combine(dir, "PlayerPrefs.txt"));
	}

	[Fact]
	public void LanguageChosenFirstIsUsedByTheDialogsAndNotAskedAgain()
	{
		// A fresh directory makes this a first start with the language menu. The second run uses
		// the same directory and goes straight to the title.
		string prefs = HostRunner.NewPrefsDir();
		string first = HostRunner.Run("wait 3\ntap English\nshow\ntap OK\nwait 2\nshow\ntap No\nwait 1\nquit\n", prefs);
		string second = HostRunner.Run("wait 5\nshow\nkey escape\nwait 1\nshow\nquit\n", prefs);

		Assert.Contains("text SelectedEnglish: ✓", HostRunner.Screen(first, 0));
		Assert.DoesNotContain("SelectedJapanese", HostRunner.Screen(first, 0));
		Assert.Contains("text Message: " + HostRunner.GameString("Tutorial_001", "English") + "\ntext Label: Yes\ntext Label: No\n", HostRunner.Screen(first, 1));
		// The pattern allows at most one line between the scene and the menu list.
		Assert.Matches(@"^scene: TITLE\n(.*\n)?menus: Menu_Title\n", HostRunner.Screen(second, 0));
		Assert.Contains("text Message: " + HostRunner.GameString("System_QuitMessage", "English") + "\ntext Label: Yes\n", HostRunner.Screen(second, 1));
	}

	[Fact]
	public void TutorialNoTurnsItOffAndGivesStageOnesPrice()
	{
		string prefs = HostRunner.NewPrefsDir();
		string output = HostRunner.Run(QUESTION + "show\ntap No\nwait 1\nshow\nquit\n", prefs);

		Assert.Contains("text Label: はい\ntext Label: いいえ\n", HostRunner.Screen(output, 0));
		Assert.Contains("button Help\nbutton Option\nbutton Credit\n", HostRunner.Screen(output, 1));
		// Answering No saves the tutorial as off and sets the coins to 100.
		Assert.Contains("TutorialEnabled\ti\t0\n", Prefs(prefs));
		Assert.Contains("PL_Coin\ti\t100\n", Prefs(prefs));
	}

	[Fact]
	public void TutorialYesStartsTheTitleTutorial()
	{
		string output = HostRunner.Run(QUESTION + "tap Yes\nwait 2\nshow\nquit\n");

		// After Yes only Start stays enabled; Help, Option and Credit are listed as disabled.
		Assert.Contains("button Start\nbutton Help (disabled)\nbutton Option (disabled)\nbutton Credit (disabled)\n", HostRunner.Screen(output, 0));
	}

	[Fact]
	public void StartLeadsToStageSelectWithNoTutorialAfterNo()
	{
		string output = HostRunner.Run(TITLE + "tap Start\nwait 3\nshow\nquit\n");

		Assert.StartsWith("scene: STAGE_SELECT\n", HostRunner.Screen(output, 0));
		Assert.Contains("bgm: StageSelect\n", HostRunner.Screen(output, 0));
		Assert.DoesNotContain("Tutorial", output);
	}

	[Fact]
	public void CreditsScrollByThemselvesAndBySwipeAndGoBackToTheTitleWithItsMusic()
	{
		string output = HostRunner.Run(TITLE + "tap Credit\nwait 3\nshow\nwait 5\nshow\nswipe 400 100 400 400 0.5\nshow\nkey escape\nwait 3\nshow\nquit\n");
		string[] lines = { HostRunner.GameString("Credits_Text_000", "Japanese"), HostRunner.GameString("Credits_Text_001", "Japanese"), HostRunner.GameString("Credits_Text_002", "Japanese") };

		Assert.StartsWith("scene: CREDITS\n", HostRunner.Screen(output, 0));
		Assert.Contains("text Line0: " + lines[0] + "\ntext Line1: " + lines[1] + "\n", HostRunner.Screen(output, 0));
		Assert.Contains("text Line1: " + lines[1] + "\ntext Line2: " + lines[2] + "\n", HostRunner.Screen(output, 1));
		Assert.DoesNotContain("Line0", HostRunner.Screen(output, 1));
		Assert.DoesNotContain("Line1", HostRunner.Screen(output, 2));
		Assert.DoesNotContain("Line3", output);
		Assert.StartsWith("scene: TITLE\n", HostRunner.Screen(output, 3));
		// The title music and water sounds keep the same volumes on all four screens, the credits
		// included.
		for (int i = 0; i < 4; i++) Assert.Contains("bgm: TITLE_BGM\nsounds: TITLE_BGM 0.80, WATER_01 1.00\n", HostRunner.Screen(output, i));
	}

	// The game cleared and its ending not seen: the credits hold no Back and end with the stage
	// clear, which a tap leaves only once it has been shown for a while.
	[Fact]
	public void ClearedGameEndsWithTheStageClearOnce()
	{
		string dir;
		// A tap is given as a swipe that starts and ends at one point with zero duration.
		string tap = "swipe 400 240 400 240 0\n";
		// The first tap, 2 s in, leaves the credits showing. A tap after 5 s more returns to the
		// title. A second visit to the credits then has a Back button, since GameEnding is now
		// saved as 1.
		string output = HostRunner.RunOnSave("wait 3\ntap Credit\nwait 2\nshow\n" + tap + "wait 1\nshow\nwait 5\n" + tap + "wait 3\nshow\ntap Credit\nwait 3\nshow\nquit\n",
			out dir, "GameClear", "i", "1", "GameEnding", "i", "0");

		Assert.DoesNotContain("CreateUI is not found", output);
		Assert.StartsWith("scene: CREDITS\n", HostRunner.Screen(output, 0));
		Assert.DoesNotContain("button Back", HostRunner.Screen(output, 0));
		Assert.StartsWith("scene: CREDITS\n", HostRunner.Screen(output, 1));
		Assert.StartsWith("scene: TITLE\n", HostRunner.Screen(output, 2));
		Assert.Contains("button Back\n", HostRunner.Screen(output, 3));
		Assert.Equal("1", HostRunner.Saved(dir, "GameEnding"));
	}

	[Fact]
	public void HelpPagesTurnBySwipeAndBackClosesThem()
	{
		string output = HostRunner.Run(TITLE + "tap Help\nwait 1\nshow\nswipe 600 260 300 260 0.3\nwait 1\nshow\nkey escape\nwait 1\nshow\nquit\n");

		Assert.Contains("menus: Menu_Title, Menu_Help\n", HostRunner.Screen(output, 0));
		Assert.Contains("text Description: " + HostRunner.GameString("Help_001", "Japanese") + "\n", HostRunner.Screen(output, 0));
		Assert.Equal("●○○○", Dots(HostRunner.Screen(output, 0)));
		Assert.Equal("○●○○", Dots(HostRunner.Screen(output, 1)));
		Assert.Contains("menus: Menu_Title\n", HostRunner.Screen(output, 2));
	}

	[Fact]
	public void OptionsSetTheVolumesAndLanguageKeptForTheNextStart()
	{
		string prefs = HostRunner.NewPrefsDir();
		// BGM Off mutes the music, and SE Off mutes every sound effect. Holding the BGM bar sets
		// the music to 0.50, and a swipe on the lower bar sets the effects to 0.50. Language/Next
		// switches to English. Help opens over the options, and each Back closes one menu.
		string first = HostRunner.Run(TITLE + "tap Option\nwait 1\ntap BGM/Off\nshow\ntap SE/Off\nshow\nhold BGMBar 0.5\nshow\n"
			+ "swipe 650 260 500 260 0.5\nshow\ntap Language/Next\nshow\ntap Help\nwait 1\nshow\ntap Back\nwait 1\nshow\ntap Back\nwait 1\nshow\nquit\n", prefs);
		// The second run opens the options again to check that the volumes and language were kept.
		// BGM Off and a hold on the bar then set the music volume again.
		string second = HostRunner.Run("wait 5\ntap Option\nwait 1\nshow\nkey f5\ntap BGM/Off\nhold BGMBar 0.5\nshow\nquit\n", prefs);

		Assert.Contains("sounds: TITLE_BGM 0.00, WATER_01 1.00", HostRunner.Screen(first, 0));
		Assert.Contains("sounds: TITLE_BGM 0.00, WATER_01 0.00, SE_Cursor 0.00, UI_TAP_REPEAT 0.00\n", HostRunner.Screen(first, 1));
		Assert.Contains("sounds: TITLE_BGM 0.50, WATER_01 0.00", HostRunner.Screen(first, 2));
		Assert.Contains("UI_TAP_REPEAT 0.50", HostRunner.Screen(first, 3));
		Assert.Contains("text Japanese: 日本語\n", HostRunner.Screen(first, 2));
		Assert.Contains("text English: English\n", HostRunner.Screen(first, 4));
		Assert.DoesNotContain("日本語", HostRunner.Screen(first, 4));
		Assert.Contains("menus: Menu_Title, Menu_Option, Menu_Help\n", HostRunner.Screen(first, 5));
		Assert.Contains("menus: Menu_Title, Menu_Option\n", HostRunner.Screen(first, 6));
		Assert.Contains("menus: Menu_Title\n", HostRunner.Screen(first, 7));
		Assert.Contains("text English: English\n", HostRunner.Screen(second, 0));
		Assert.Contains("sounds: TITLE_BGM 0.50, WATER_01 0.50", HostRunner.Screen(second, 0));
		// At 1280x720 the bar's middle gives about half (0.48; the inverse factor gave 0.97).
		float bgm = float.Parse(Regex.Match(HostRunner.Screen(second, 1), @"TITLE_BGM ([0-9.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
		Assert.InRange(bgm, 0.45f, 0.55f);
	}

	[Fact]
	public void BackOnTheTitleAsksToQuitAndYesEndsTheGame()
	{
		// Escape on the title opens the quit dialog, and No closes it. Escape then Yes ends the
		// game, so nothing is printed after the quit.
		string output = HostRunner.Run(TITLE + "key escape\nwait 1\nshow\ntap No\nwait 1\nshow\nkey escape\nwait 1\ntap Yes\nshow\n");

		Assert.Contains("menus: Menu_Title, Dialog_Quit\ntext Copyright: ", HostRunner.Screen(output, 0));
		Assert.Contains("text Message: " + HostRunner.GameString("System_QuitMessage", "Japanese") + "\ntext Label: はい\ntext Label: いいえ\n", HostRunner.Screen(output, 0));
		Assert.Contains("menus: Menu_Title\n", HostRunner.Screen(output, 1));
		Assert.EndsWith("> tap Yes\napplication quit\n", output);
	}
}

[Collection("InProcessEngine")]
public class TitleSliderTests
{
	[Theory]
	[InlineData(0.5f, 0f)]
	[InlineData(1.5f, 150f)]
	[InlineData(-1f, -150f)]
	public void SliderKeepsItsValueInRangeWithTheKnobAtTheGaugeEnd(float value, float knobX)
	{
		// The knob is a child of the slider root, and the gauge is set to 300 wide, growing
		// rightward.
		GameObject root = new GameObject("Slider");
		GameObject gauge = new GameObject("Gauge");
		gauge.transform.parent = root.transform;
		gauge.AddComponent<GARRILIX_UIButton_NoState>().SetSize(300f, 20f);
		GARRILIX_Gauge bar = gauge.AddComponent<GARRILIX_Gauge>();
		bar.Direction = GARRILIX_Gauge.GaugeDirection.RIGHT;
		bar.SetUp();
		UI_Slider slider = root.AddComponent<UI_Slider>();
		slider.Gauge = bar;
		slider.Slider = new GameObject("Knob").transform;
		slider.Slider.parent = root.transform;

		// The value is clamped to 0–1. The knob then sits at (value - 0.5) × 300: 1.5 clamps to 1
		// and gives 150, and -1 clamps to 0 and gives -150.
		slider.SetValue(value);

		Assert.Equal(Mathf.Clamp(value, 0f, 1f), slider.GetValue());
		Assert.Equal(knobX, slider.Slider.localPosition.x);
		// DestroyImmediate removes the objects at once, since no engine step follows in this test.
		Object.DestroyImmediate(root);
	}
}
