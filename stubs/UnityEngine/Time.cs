// Stands in for the game engine's Time. Each frame (EngineLoop.Step) is 1/60 s of game time
// scaled by timeScale; realtimeSinceStartup counts unscaled frames. Nothing sleeps.
namespace UnityEngine
{
	public static class Time
	{
		const double Frame = 1.0 / 60.0;

		static float sTimeScale = 1f;
		internal static double sTime;   // scaled game time since start
		internal static int sFrames;    // frames run

		public static float deltaTime { get { return (float)(Frame * sTimeScale); } }
		public static float realtimeSinceStartup { get { return (float)(sFrames * Frame); } }

		public static float timeScale
		{
			get { return sTimeScale; }
			set { sTimeScale = value; }
		}

		internal static void Advance()
		{
			sTime += Frame * sTimeScale;
			sFrames++;
		}
	}
}
