using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

/// <summary>
/// Runs the built host as its own process with a script, each run with its own PlayerPrefs folder
/// unless one is given (to start again on the same save). The folders go when the tests are done.
/// </summary>
public static class HostRunner
{
	static readonly List<string> sPrefsDirs = new List<string>();

	static HostRunner()
	{
		AppDomain.CurrentDomain.ProcessExit += (sender, e) =>
		{
			foreach (string dir in sPrefsDirs) Directory.Delete(dir, true);
		};
	}

	public static string NewPrefsDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), "host-prefs-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		lock (sPrefsDirs) sPrefsDirs.Add(dir);
		return dir;
	}

	public static string Run(string script, string prefsDir = null, string locale = null)
	{
		string scriptFile = Path.GetTempFileName();
		File.WriteAllText(scriptFile, script);
		ProcessStartInfo info = new ProcessStartInfo("dotnet")
		{
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			WorkingDirectory = AppContext.BaseDirectory,
		};
		info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		info.ArgumentList.Add(scriptFile);
		info.Environment["PLAYERPREFS_DIR"] = prefsDir ?? NewPrefsDir();
		if (locale != null) info.Environment["LC_ALL"] = locale;
		using (Process process = Process.Start(info))
		{
			var error = process.StandardError.ReadToEndAsync();
			string output = process.StandardOutput.ReadToEnd();
			if (!process.WaitForExit(600000)) process.Kill(true);
			File.Delete(scriptFile);
			return output + error.Result;
		}
	}

	/// <summary>
	/// The save of a first start: Japanese, tutorial question No, Start, today's bonus box (150 coins,
	/// the first board, wear and collar owned, no stage unlocked).
	/// </summary>
	public static readonly Lazy<string[]> FirstStartSave = new Lazy<string[]>(() =>
	{
		string dir = NewPrefsDir();
		Run("wait 3\ntap Japanese\ntap OK\nwait 2\ntap No\nwait 2\nwait 3\ntap Start\nwait 5\ntap TodayBox\nwait 4\ntap OK\nwait 2\nquit\n", dir);
		return File.ReadAllLines(Path.Combine(dir, "PlayerPrefs.txt"));
	});

	/// <summary>Runs on a copy of the first start's save with some keys set ("key", "i|s|f", value).</summary>
	public static string RunOnSave(string script, out string dir, params string[] keys)
	{
		dir = NewPrefsDir();
		List<string> lines = FirstStartSave.Value.ToList();
		for (int i = 0; i < keys.Length; i += 3)
		{
			lines.RemoveAll(l => l.StartsWith(keys[i] + "\t"));
			lines.Add(keys[i] + "\t" + keys[i + 1] + "\t" + keys[i + 2]);
		}
		File.WriteAllLines(Path.Combine(dir, "PlayerPrefs.txt"), lines);
		return Run(script, dir);
	}

	/// <summary>A value in the save of a run.</summary>
	public static string Saved(string dir, string key)
	{
		return File.ReadAllLines(Path.Combine(dir, "PlayerPrefs.txt")).First(l => l.StartsWith(key + "\t")).Split('\t')[2];
	}

	/// <summary>What the n-th "show" printed (0-based).</summary>
	public static string Screen(string output, int n)
	{
		string rest = output.Split("> show\n")[n + 1];
		int end = rest.IndexOf("\n> ");
		return end < 0 ? rest : rest.Substring(0, end + 1);
	}

	/// <summary>A Japanese GameStrings text, formatted.</summary>
	public static string Text(string id, params object[] args)
	{
		return string.Format(GameString(id, "Japanese"), args);
	}

	/// <summary>Text of a GameStrings entry as the data holds it.</summary>
	public static string GameString(string id, string language)
	{
		XDocument data = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "Singletons", "GameStrings.prefab"));
		return data.Descendants("GameString").First(e => (string)e.Element("ID") == id).Element(language).Value;
	}
}

public class HostTests
{
	[Fact]
	public void FirstStartShowsTheTitleWithTheLanguageMenuOverItAndPlaysItsMusicAndTheWater()
	{
		string output = HostRunner.Run("wait 5\nshow\nquit\n");

		Assert.Contains("scene: TITLE", output);
		Assert.Matches(@"menus: .*Menu_Title", output);
		Assert.Contains("text Copyright: " + HostRunner.GameString("Copyright", "Japanese"), output);
		Assert.Contains("text RankText: ------", output);
		Assert.Contains("text ScoreText: ------", output);
		Assert.Matches(@"menus: .*Menu_Title.*, Menu_Language", output);
		Assert.Contains("button Start (disabled)", output);
		Assert.Contains("bgm: TITLE_BGM\nsounds: TITLE_BGM 0.80, WATER_01 1.00\n", output);
	}
}
