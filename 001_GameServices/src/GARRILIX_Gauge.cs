/*
 * Bar gauge that shows a value from 0 to 1 by resizing a UIButton along one axis while one edge
 * stays fixed. Awake takes the current local position as the centre of the full bar. SetUp, run on
 * Start or by hand before any SetValue, reads the full size and UVs. SetValue then sets the size
 * from GetSize, moves the centre by GetOrigin and, with IsControlUV, crops the UVs to the same
 * fraction. Direction names the side the moving end points to: LEFT keeps the right edge fixed and
 * shrinks toward it.
 */
using UnityEngine;

[AddComponentMenu("GARRILIX/Controls/Gauge")]
[RequireComponent(typeof(GARRILIX_UIButton_NoState))]
public class GARRILIX_Gauge : MonoBehaviour {
		public enum GaugeDirection {
			LEFT,
			RIGHT,
			UP,
			DOWN,
		}
		public GaugeDirection	Direction = GaugeDirection.LEFT;
		public bool			SetUpOnStart = true;
		public bool			IsControlUV = false;
		public Color		GaugeColor = Color.white;
		private Transform	mTransform;
		private UIButton	mButton;
		private Vector3		mPosition;
		private Vector2		mSize;
		private Rect		mUV;
		private float		mValue;

		public void SetUp() {
			this.mSize.x = this.mButton.width;
			this.mSize.y = this.mButton.height;
			this.mUV = this.mButton.GetUVs();
			this.GetComponent<GARRILIX_UIButton_NoState>().SetColor(GaugeColor);
		}

		public void SetValue(float iValue) {
			// mValue starts at 1, so SetValue(1) before any other value changes nothing.
			if (iValue == this.mValue) {
				return;
			}
			Vector2 size = this.GetSize(iValue);
			this.mButton.SetSize(size.x, size.y);
			this.mTransform.localPosition = this.GetOrigin(iValue);
			this.mValue = iValue;
			this.UpdateUVs();
		}

		public Vector3 GetStart() {
			return this.GetOrigin(0.0f);
		}

		public Vector3 GetEnd() {
			return this.GetEnd(this.mValue);
		}

		public Vector3 GetEnd(float iValue) {
			Vector3 origin = this.GetOrigin(iValue);
			float length = this.GetLength(iValue);
			switch (this.Direction) {
				case GaugeDirection.LEFT: {
					origin.x -= length * 0.5f;
					break;
				}
				case GaugeDirection.RIGHT: {
					origin.x += length * 0.5f;
					break;
				}
				case GaugeDirection.UP: {
					origin.y += length * 0.5f;
					break;
				}
				case GaugeDirection.DOWN: {
					origin.y -= length * 0.5f;
					break;
				}
			}
			return origin;
		}

		public Vector3 GetOrigin() {
			return this.GetOrigin(this.mValue);
		}

		public Vector3 GetOrigin(float iValue) {
			float maxLength = this.GetLength(1.0f);
			float length = this.GetLength(iValue);
			// Example, LEFT with full width 100 and value 0.25: length 25 and offset 37.5 put the
			// centre at x+37.5. The right edge stays at x+50 and GetEnd gives x+25. GetStart, at
			// value 0, returns the fixed edge x+50.
			float offset = (maxLength - length) * 0.5f;
			Vector3 origin = this.mPosition;
			switch (this.Direction) {
				case GaugeDirection.LEFT: {
					origin.x += offset;
					break;
				}
				case GaugeDirection.RIGHT: {
					origin.x -= offset;
					break;
				}
				case GaugeDirection.UP: {
					origin.y -= offset;
					break;
				}
				case GaugeDirection.DOWN: {
					origin.y += offset;
					break;
				}
			}
			return origin;
		}

		public Vector2 GetSize(float iValue) {
			// Only the axis along Direction changes; the other keeps its full size.
			Vector2 size = this.mSize;
			switch (this.Direction) {
				case GaugeDirection.LEFT: {
					size.x = this.GetLength(iValue);
					break;
				}
				case GaugeDirection.RIGHT: {
					size.x = this.GetLength(iValue);
					break;
				}
				case GaugeDirection.UP: {
					size.y = this.GetLength(iValue);
					break;
				}
				case GaugeDirection.DOWN: {
					size.y = this.GetLength(iValue);
					break;
				}
			}
			return size;
		}

		public float GetLength() {
			return this.GetLength(this.mValue);
		}

		public float GetLength(float iValue) {
			float length = 0;
			switch (this.Direction) {
				case GaugeDirection.LEFT: {
					length = this.mSize.x;
					break;
				}
				case GaugeDirection.RIGHT: {
					length = this.mSize.x;
					break;
				}
				case GaugeDirection.UP: {
					length = this.mSize.y;
					break;
				}
				case GaugeDirection.DOWN: {
					length = this.mSize.y;
					break;
				}
			}
			// Truncated to whole units: 100 × 0.333 gives 33.
			return (int)(length * iValue);
		}

		private void Awake() {
			this.mTransform = base.transform;
			this.mButton = base.GetComponent<UIButton>();
			this.mPosition = this.mTransform.localPosition;
			this.mSize = Vector2.zero;
			this.mValue = 1;
		}

		private void Start() {
			if (this.SetUpOnStart) {
				this.SetUp();
			}
		}

		private void UpdateUVs() {
			Rect uv = this.mUV;
			if (this.IsControlUV) {
				Vector2 scale = Vector2.zero;
				// Fraction of the full length that is shown; only the component for the current
				// axis is used.
				scale.x = this.GetLength() / this.mSize.x;
				scale.y = this.GetLength() / this.mSize.y;
				switch (this.Direction) {
					case GaugeDirection.LEFT: {
						uv.width *= scale.x;
						// For LEFT the rect is moved so it keeps the right-hand part of the
						// texture, the side whose edge stays fixed; DOWN does the same along y.
						uv.x += this.mUV.width - uv.width;
						break;
					}
					case GaugeDirection.RIGHT: {
						uv.width *= scale.x;
						break;
					}
					case GaugeDirection.UP: {
						uv.height *= scale.y;
						break;
					}
					case GaugeDirection.DOWN: {
						uv.height *= scale.y;
						uv.y += this.mUV.height - uv.height;
						break;
					}
				}
			}
			this.mButton.SetUVs(uv);
		}
}
