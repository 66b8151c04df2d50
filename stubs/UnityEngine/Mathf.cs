// Stands in for the engine's UnityEngine.Mathf (float maths) and UnityEngine.Random.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }

		public static float Clamp(float value, float min, float max)
		{
			if (value < min) return min;
			if (value > max) return max;
			return value;
		}

		public static int Clamp(int value, int min, int max)
		{
			if (value < min) return min;
			if (value > max) return max;
			return value;
		}
	}

	// A fixed seed, so that a run of the host repeats itself.
	public static class Random
	{
		static readonly System.Random sRandom = new System.Random(1);

		// Float: min..max inclusive.
		public static float Range(float min, float max) { return min + (float)sRandom.NextDouble() * (max - min); }

		// Int: min inclusive, max exclusive (min when max <= min).
		public static int Range(int min, int max) { return max <= min ? min : sRandom.Next(min, max); }
	}
}
