// Stands in for what the phone's two Java activities share: the game-services account (scores
// and achievement progress kept in memory), their log, and UnitySendMessage, which answers the
// game by GameObject.Find(name).SendMessage(method, text). As on the phone, the answers arrive
// asynchronously: Physics.Simulate delivers them at the end of the frame they were sent in.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
	internal abstract class JavaActivity
	{
		static readonly JavaActivity sUnityGameActivity = new UnityGameActivity();
		static readonly JavaActivity sMainActivity = new MainActivity();
		static readonly Queue<string[]> sMessages = new Queue<string[]>();

		// The best score per leaderboard and the progress per achievement reported so far.
		static readonly Dictionary<string, long> sScores = new Dictionary<string, long>();
		static readonly Dictionary<string, double> sAchievements = new Dictionary<string, double>();

		// By the class name that follows the package ("…/MainActivity").
		internal static JavaActivity Find(string className)
		{
			string name = className.Substring(className.LastIndexOf('/') + 1);
			if (name == "UnityGameActivity") return sUnityGameActivity;
			if (name == "MainActivity") return sMainActivity;
			return null;
		}

		// One method by its Java name; returns what it returns (null for void).
		internal abstract object Call(string method, jvalue[] args);

		protected static string Text(jvalue arg) { return AndroidJNI.GetString(arg); }

		protected static void Log(string text) { Console.WriteLine("[phone] " + text); }

		protected static void UnitySendMessage(string objectName, string method, string text)
		{
			sMessages.Enqueue(new[] { objectName, method, text });
		}

		// Delivers the answers sent so far (those sent meanwhile wait for the next frame).
		internal static void DeliverMessages()
		{
			for (int n = sMessages.Count; n > 0; n--)
			{
				string[] m = sMessages.Dequeue();
				GameObject receiver = GameObject.Find(m[0]);
				if (receiver != null) receiver.SendMessage(m[1], m[2], SendMessageOptions.DontRequireReceiver);
			}
		}

		protected static void ReportScore(string leaderboard, long score)
		{
			long best;
			if (!sScores.TryGetValue(leaderboard, out best) || score > best) sScores[leaderboard] = score;
			Log("score " + score + " reported to leaderboard " + leaderboard);
		}

		protected static void ReportAchievement(string achievement, double progress)
		{
			double kept;
			if (!sAchievements.TryGetValue(achievement, out kept) || progress > kept) sAchievements[achievement] = progress;
			Log("achievement " + achievement + " progress " + progress);
		}

		// The player's own standing: first place with the best score kept, or not on the board.
		protected static string OwnState(string leaderboard, string rankKey, string scoreKey)
		{
			long best;
			if (!sScores.TryGetValue(leaderboard, out best)) return "{\"result\":\"UNREGISTERED\"}";
			return "{\"result\":\"SUCCEED\",\"" + rankKey + "\":1,\"" + scoreKey + "\":" + best + "}";
		}

		protected static void ShowLeaderboard(string leaderboard)
		{
			long best;
			Log("shows leaderboard " + leaderboard + (sScores.TryGetValue(leaderboard, out best) ? ": 1. you " + best : ": empty"));
		}

		protected static void ShowAchievements()
		{
			var lines = new List<string>();
			foreach (KeyValuePair<string, double> a in sAchievements) lines.Add(a.Key + " " + a.Value);
			Log("shows achievements: " + (lines.Count > 0 ? string.Join(", ", lines) : "none"));
		}
	}
}
