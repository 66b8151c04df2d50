// Stands in for the engine's UnityEngine.Input (with Touch, TouchPhase and KeyCode). The host
// feeds it: SetTouches each frame (the fingers on the screen during that frame, in pixels from
// the bottom left), PressKey for a key that is down for one frame; EngineLoop calls EndFrame
// after each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum KeyCode
	{
		Escape,
		F5
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		static Touch[] sTouches = new Touch[0];
		static readonly HashSet<KeyCode> sKeysDown = new HashSet<KeyCode>();

		public static int touchCount { get { return sTouches.Length; } }

		public static Touch GetTouch(int index) { return sTouches[index]; }

		public static bool GetKeyDown(KeyCode key) { return sKeysDown.Contains(key); }

		public static void SetTouches(params Touch[] touches) { sTouches = touches ?? new Touch[0]; }

		public static void PressKey(KeyCode key) { sKeysDown.Add(key); }

		public static void EndFrame() { sKeysDown.Clear(); }
	}
}
