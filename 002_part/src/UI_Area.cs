/*
 * Tests whether a screen point lies inside a rectangle sized by Size and the transform's scale,
 * anchored at the transform's position according to OriginX and OriginY. GetScreenArea converts
 * that position from base-resolution units centred on zero into screen pixels with y growing
 * upward. IsArea then compares the point against those edges, and a point exactly on an edge
 * counts as inside.
 */
using UnityEngine;

public class UI_Area : MonoBehaviour {
	public enum OriginTypeX { LEFT, CENTER, RIGHT, }
	public enum OriginTypeY { TOP, CENTER, BOTTOM, }
	private struct ScreenArea
	{
		public float Left;
		public float Top;
		public float Right;
		public float Bottom;
	}

	public UI_Area.OriginTypeX OriginX;
	public UI_Area.OriginTypeY OriginY;
	public Vector2 Size;

	public bool IsArea (Vector2 iPoint)
	{
		UI_Area.ScreenArea tArea = this.GetScreenArea();
		if (iPoint.x < tArea.Left) { return false; }
		if (iPoint.x > tArea.Right) { return false; }
		if (iPoint.y > tArea.Top) { return false; }
		if (iPoint.y < tArea.Bottom) { return false; }
		return true;
	}
	
	private UI_Area.ScreenArea GetScreenArea ()
	{
		Transform tTransform = this.transform;
		Vector2 tBasedResolution = UI_Manager.BASED_RESOLUTION;

		Vector3 tPosition = tTransform.position;
		Vector2 tScale = tTransform.localScale;
		// Size is in base-resolution units, so the screen/base ratio turns it into pixels: Size.x
		// 100 at base width 640 on a 1280-wide screen gives 200.
		tScale.x *= (this.Size.x * ((float)Screen.width / tBasedResolution.x));
		tScale.y *= (this.Size.y * ((float)Screen.height / tBasedResolution.y));

		UI_Area.ScreenArea tResult;
		// Adding half the base resolution moves the origin from the centre to the bottom-left
		// before scaling, so x 0 at base 640 on a 1280 screen maps to 640, and a CENTER origin
		// then spans 540 to 740.
		tResult.Left   = ((tPosition.x + tBasedResolution.x * 0.5f) * ((float)Screen.width / tBasedResolution.x));
		tResult.Top    = ((tPosition.y + tBasedResolution.y * 0.5f) * ((float)Screen.height / tBasedResolution.y));

		switch (this.OriginX)
		{
		case OriginTypeX.LEFT:
			tResult.Left -= tScale.x * 0.0f;
			break;
		case OriginTypeX.CENTER:
			tResult.Left -= tScale.x * 0.5f;
			break;
		case OriginTypeX.RIGHT:
			tResult.Left -= tScale.x * 1.0f;
			break;
		}

		switch (this.OriginY)
		{
		case OriginTypeY.TOP:
			tResult.Top += tScale.y * 0.0f;
			break;
		case OriginTypeY.CENTER:
			tResult.Top += tScale.y * 0.5f;
			break;
		case OriginTypeY.BOTTOM:
			tResult.Top += tScale.y * 1.0f;
			break;
		}
		
		tResult.Right = tResult.Left + tScale.x;
		tResult.Bottom = tResult.Top - tScale.y;;
		
		return tResult;
	}
}
