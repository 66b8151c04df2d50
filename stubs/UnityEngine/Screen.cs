// Stands in for the engine's UnityEngine.Screen (with Resolution and ScreenOrientation): the
// phone's screen, 800x480 and full screen unless SetResolution changes it.
namespace UnityEngine
{
	public enum ScreenOrientation
	{
		AutoRotation
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 800;
		public static int height { get; private set; } = 480;
		public static bool fullScreen { get; private set; } = true;

		// The display's own resolution.
		public static Resolution currentResolution { get { return new Resolution { width = 800, height = 480 }; } }

		public static ScreenOrientation orientation { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}
}
