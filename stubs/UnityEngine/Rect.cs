// Stands in for the engine's UnityEngine.Rect (x, y, width, height), and UnityEngine.Bounds
// (an axis-aligned box, only held as a value here).
namespace UnityEngine
{
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;
	}

	public struct Bounds
	{
	}
}
