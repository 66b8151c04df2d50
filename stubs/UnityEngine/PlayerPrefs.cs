// Stands in for the game engine's PlayerPrefs: typed values by key, kept in the file
// PlayerPrefs.txt in the folder named by the environment variable PLAYERPREFS_DIR (default: the
// current directory). Read on first use; written by Save(), which EngineLoop also calls after
// OnApplicationQuit. One key a line: key, tab, type letter (i, f, s), tab, value; backslash,
// tab and line breaks are escaped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> sValues;

		static string FilePath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR");
				return Path.Combine(string.IsNullOrEmpty(dir) ? Directory.GetCurrentDirectory() : dir, "PlayerPrefs.txt");
			}
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (sValues == null)
				{
					sValues = new Dictionary<string, object>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							string[] parts = line.Split('\t');
							if (parts.Length != 3) continue;
							string value = Unescape(parts[2]);
							CultureInfo c = CultureInfo.InvariantCulture;
							sValues[Unescape(parts[0])] = parts[1] == "i" ? int.Parse(value, c) : parts[1] == "f" ? float.Parse(value, c) : (object)value;
						}
					}
				}
				return sValues;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }

		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			var text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				text.Append(Escape(pair.Key)).Append('\t').Append(type).Append('\t').Append(Escape(value)).Append('\n');
			}
			File.WriteAllText(FilePath, text.ToString());
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			var text = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				text.Append(c);
			}
			return text.ToString();
		}
	}
}
