// Stands in for the engine's UnityEngine.Application (and NetworkReachability) on the phone.
// Quit only asks: the host ends its loop when IsQuitRequested is set. Engine scenes are not
// written, so LoadLevelAdditiveAsync loads nothing and is done at once.
using System;

namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static bool IsQuitRequested { get; private set; }

		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static void Quit() { IsQuitRequested = true; }

		// The phone opens its browser.
		public static void OpenURL(string url) { Console.WriteLine("[phone] open URL " + url); }

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return new AsyncOperation(); }
	}
}
