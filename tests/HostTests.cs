using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

/// <summary>
/// Runs the built host as its own process with a script, each run with its own PlayerPrefs folder
/// unless one is given (to start again on the same save).
/// </summary>
public static class HostRunner
{
	public static string NewPrefsDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), "host-prefs-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public static string Run(string script, string prefsDir = null)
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
		using (Process process = Process.Start(info))
		{
			var error = process.StandardError.ReadToEndAsync();
			string output = process.StandardOutput.ReadToEnd();
			if (!process.WaitForExit(600000)) process.Kill(true);
			File.Delete(scriptFile);
			return output + error.Result;
		}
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
	public void FirstStartShowsTheTitleWithTheLanguageMenuOverIt()
	{
		string output = HostRunner.Run("wait 5\nshow\nquit\n");

		Assert.Contains("scene: TITLE", output);
		Assert.Matches(@"menus: .*Menu_Title", output);
		Assert.Contains("text Copyright: " + HostRunner.GameString("Copyright", "Japanese"), output);
		Assert.Contains("text RankText: ------", output);
		Assert.Contains("text ScoreText: ------", output);
		Assert.Matches(@"menus: .*Menu_Title.*, Menu_Language", output);
		Assert.Contains("button Start (disabled)", output);
	}
}
