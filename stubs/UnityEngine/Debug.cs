// Stands in for the engine's UnityEngine.Debug: each message is one line on standard output
// (line breaks inside it become spaces).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Write("[log] ", message); }
		public static void LogWarning(object message) { Write("[warning] ", message); }
		public static void LogError(object message) { Write("[error] ", message); }

		static void Write(string kind, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine(kind + text.Replace("\r\n", " ").Replace('\n', ' '));
		}
	}
}
