/*
 * Drives a camera rig each frame: it blends the camera's field of view to a target, makes the rig
 * follow a helper transform parented under any world object, adds the summed shake offsets to the
 * child camera, and clamps the rig to a box area. Callers reach the component through the static
 * instance and queue changes with SetCameraParameters, Bind, Quake and SetArea. Those calls only
 * store targets and timers. LateUpdate applies them in a fixed order: field of view, bind follow,
 * quake offset, then area clamp, so the area limit wins over the bound position.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// カメラコントローラ.
/// </summary>
public class CameraController : MonoBehaviour
{
	public Transform MainCamera;
	private Transform mTransform;
	// field of view
	private float mDefaultFOV;
	private float mPreviousFOV;
	private float mFOV;
	private float mSeconds;
	private float mElapsedSeconds;
	// bind
	private Transform mBinder;  // world object
	private Vector3 mBindPreviousPosition;
	private Quaternion mBindPreviousRotation;
	private Vector3 mBindPosition;
	private Quaternion mBindRotation;
	private float mBindSeconds;
	private float mBindElapsedSeconds;
	// quake
	private Vector3 mQuakeOffset;
	private List<QuakeParameter> mQuakes;
	// area
	private BoxCollider mArea;
	private Vector3 mAreaMin;
	private Vector3 mAreaMax;

	/// <summary>
	/// Assigned in Awake, so it stays null until a controller has woken, and the last controller to
	/// wake replaces any earlier one.
	/// </summary>
	private static CameraController sInstance = null;
	public static CameraController GetInstance()
	{
		return sInstance;
	}

	public Camera GetCamera()
	{
		return MainCamera.GetComponent<Camera>();
	}

	public void SetCameraParametersDefault()
	{
		SetCameraParametersDefault(0.0f);
	}

	public void SetCameraParametersDefault(float iSeconds)
	{
		// set default parameters.
		SetCameraParameters(mDefaultFOV, iSeconds);
	}

	public void SetCameraParameters(float iFOV)
	{
		SetCameraParameters(iFOV, 0.0f);
	}

	/// <summary>
	/// Takes the camera's current field of view as the start of a linear blend that LateUpdate
	/// carries to iFOV, so a call made mid-blend starts from wherever the last blend got to.
	/// </summary>
	public void SetCameraParameters(float iFOV, float iSeconds)
	{
		// set field of view
		Camera camera = GetCamera();
		mPreviousFOV = camera.fieldOfView;
		mFOV = iFOV;
		// The floor keeps mSeconds above zero, because LateUpdate treats zero as idle; with it, a
		// zero-second request is still applied on the next frame, since any frame's deltaTime
		// reaches the floor.
		mSeconds = Mathf.Max(iSeconds, 0.0001f);
		mElapsedSeconds = 0.0f;
	}

	public void Bind(Transform iTransform, Vector3 iPosition, Quaternion iRotation)
	{
		Bind(iTransform, iPosition, iRotation, 0.0f);
	}

	/// <summary>
	/// Reuses a single binder object across calls and reparents it under iTransform. The start pose
	/// is the binder's local pose right after reparenting, so a rebind eases from where the binder
	/// now sits toward iPosition and iRotation.
	/// </summary>
	public void Bind(Transform iTransform, Vector3 iPosition, Quaternion iRotation, float iSeconds)
	{
		// create camera binder
		if (mBinder == null)
		{
			mBinder = new GameObject().transform;
			mBinder.name = "CameraBinder";
		}
		// attach to iTransform.
		mBinder.parent = iTransform;
		mBinder.localScale = Vector3.one;
		// set bind parameters.
		mBindPreviousPosition = mBinder.localPosition;
		mBindPreviousRotation = mBinder.localRotation;
		mBindPosition = iPosition;
		mBindRotation = iRotation;
		mBindSeconds = Mathf.Max(iSeconds, 0.0001f);
		mBindElapsedSeconds = 0.0f;
	}

	/// <summary>
	/// After the binder is gone LateUpdate stops following, so the rig stays at its last pose
	/// rather than snapping back.
	/// </summary>
	public void Unbind()
	{
		if (mBinder != null)
		{
			Destroy(mBinder.gameObject);
			mBinder = null;
		}
	}

	public void Quake(QuakeType iType, float iForce, float iSeconds)
	{
		Quake(iType, iForce, iForce, iSeconds);
	}

	public void Quake(QuakeType iType, float iX, float iY, float iSeconds)
	{
		Quake(iType, new Vector3(iX, iY), iSeconds);
	}

	public void Quake(QuakeType iType, Vector2 iAmplitude, float iSeconds)
	{
		Quake(iType, (Vector3)iAmplitude, iSeconds);
	}

	/// <summary>
	/// Requests stack rather than replace: every active quake keeps its own timer, and their
	/// offsets are summed each frame.
	/// </summary>
	public void Quake(QuakeType iType, Vector3 iAmplitude, float iSeconds)
	{
		// request.
		mQuakes.Add(new QuakeParameter(iType, iAmplitude, iSeconds));
	}

	/// <summary>
	/// The bounds are computed once, from the box's world center and half its size scaled by
	/// lossyScale, and the box's rotation is not applied. For example, center (0,0,0), size 10 and
	/// scale 2 give min -10 and max 10 per axis. Passing null turns the clamp off.
	/// </summary>
	public void SetArea(BoxCollider iArea)
	{
		// area
		mArea = iArea;
		if (mArea == null)
		{
			return;
		}
		Vector3 center = mArea.transform.TransformPoint(mArea.center);
		Vector3 size = Vector3.Scale(mArea.size, mArea.transform.lossyScale) * 0.5f;
		mAreaMin = center - size;
		mAreaMax = center + size;
	}

	void Awake()
	{
		sInstance = this;

		// set
		mTransform = transform;
		mDefaultFOV = 0.0f;
		mPreviousFOV = 0.0f;
		mFOV = 0.0f;
		mSeconds = 0.0f;
		mElapsedSeconds = 0.0f;
		mBinder = null;
		mBindPreviousPosition = Vector3.zero;
		mBindPreviousRotation = Quaternion.identity;
		mBindPosition = Vector3.zero;
		mBindRotation = Quaternion.identity;
		mBindSeconds = 0.0f;
		mBindElapsedSeconds = 0.0f;
		mQuakeOffset = Vector3.zero;
		mQuakes = new List<QuakeParameter>();
		mArea = null;
		mAreaMin = Vector3.zero;
		mAreaMax = Vector3.zero;
		// initialize MainCamera parent, position, rotation.
		MainCamera.parent = mTransform;
		MainCamera.localPosition = Vector3.zero;
		MainCamera.localRotation = Quaternion.identity;
		MainCamera.localScale = Vector3.one;
		// get default parameter
		Camera camera = GetCamera();
		// Captured once here, so SetCameraParametersDefault always returns to the value the camera
		// had when this component woke.
		mDefaultFOV = camera.fieldOfView;
	}

	void LateUpdate()
	{
		// set parameters
		if (mSeconds > 0.0f)
		{
			// update field of view
			Camera camera = GetCamera();
			mElapsedSeconds += Time.deltaTime;
			if (mElapsedSeconds >= mSeconds)
			{
				camera.fieldOfView = mFOV;
				mSeconds = 0.0f;
				mElapsedSeconds = 0.0f;
			}
			else {
				// Linear blend; for example, from 60 to 40 over 2 seconds, 0.5 seconds in gives t
				// = 0.25 and a field of view of 55.
				float t = mElapsedSeconds / mSeconds;
				camera.fieldOfView = mPreviousFOV + (mFOV - mPreviousFOV) * t;
			}
		}
		// bind parameters
		if (mBinder != null)
		{
			// update camera binder
			if (mBindSeconds > 0.0f)
			{
				// The binder only interpolates while a bind transition is running; afterwards it
				// keeps its final local pose, and the rig still copies its world pose every frame.
				mBindElapsedSeconds += Time.deltaTime;
				if (mBindElapsedSeconds >= mBindSeconds)
				{
					mBinder.localPosition = mBindPosition;
					mBinder.localRotation = mBindRotation;
					mBindSeconds = 0.0f;
					mBindElapsedSeconds = 0.0f;
				}
				else {
					float t = mBindElapsedSeconds / mBindSeconds;
					mBinder.localPosition = Vector3.Lerp(mBindPreviousPosition, mBindPosition, t);
					mBinder.localRotation = Quaternion.Lerp(mBindPreviousRotation, mBindRotation, t);
				}
			}
			// follow camera binder
			mTransform.position = mBinder.position;
			mTransform.rotation = mBinder.rotation;
		}
		// calculate total quake offset.
		mQuakeOffset = Vector3.zero;
		// Each quake's Update advances its own timer before its offset is read; finished ones are
		// removed after the loop, since removing inside the foreach would invalidate the
		// enumeration.
		foreach (var quake in mQuakes)
		{
			quake.Update();
			mQuakeOffset += quake.GetOffset();
		}
		// remove finished quakes.
		mQuakes.RemoveAll(IsFinishQuake);
		// set camera position offset, q means quake.
		// 位置はずらして rotation はそのままにしておく。
		if (MainCamera != null)
		{
			// The offset goes on the child camera, not the rig, so the area clamp below limits the
			// rig and the camera can still move past the area by up to the shake offset.
			if (mQuakeOffset != MainCamera.localPosition)
			{
				MainCamera.localPosition = mQuakeOffset;
			}
			MainCamera.localRotation = Quaternion.identity;
		}
		// limit on area
		if (mArea != null)
		{
			// Only x and z are clamped; height is left to the binder.
			Vector3 p = mTransform.position;
			p.x = Mathf.Clamp(p.x, mAreaMin.x, mAreaMax.x);
			p.z = Mathf.Clamp(p.z, mAreaMin.z, mAreaMax.z);
			mTransform.position = p;
		}
	}

	private static bool IsFinishQuake(QuakeParameter iQuake)
	{
		return iQuake.IsFinish();
	}

	// Private.
	private class QuakeParameter
	{
		private QuakeType mType;
		private Vector3 mOffset;
		private Vector3 mAmplitude;
		/// <summary>
		/// Running sine phase per axis, advanced by a random step on each SINE update.
		/// </summary>
		private Vector3 mSineAngle;
		private float mSeconds;             // total seconds of quake.
		private float mRemainingSeconds;    // remainig seconds of quake.
		private bool mIsFirst;              // true if Update is never called yet.
		private System.DateTime mUpdateTime;    // updated time.

		public QuakeParameter(QuakeType iType, Vector3 iAmplitude, float iSeconds)
		{
			mType = iType;
			mOffset = Vector3.zero;
			mAmplitude = iAmplitude;
			mSineAngle = Vector3.zero;
			mSeconds = iSeconds;
			mRemainingSeconds = mSeconds;
			mIsFirst = true;
		}

		public bool IsFinish()
		{
			// An exact comparison is enough, because Update clamps the remaining time to exactly
			// zero with Mathf.Max.
			return (mRemainingSeconds == 0.0f);
		}

		public Vector3 GetOffset()
		{
			return mOffset;
		}

		/// <summary>
		/// Timed with the system clock rather than Unity's frame time, so Time.timeScale has no
		/// effect. The first call uses a delta of zero, so the first frame shakes at full strength.
		/// The offset fades linearly: with 2 total seconds and 0.5 left, it is scaled by 0.25. A
		/// zero or negative duration gives a zero offset and finishes after one update.
		/// </summary>
		public void Update()
		{
			System.DateTime now = System.DateTime.Now;
			float delta = (mIsFirst)? 0.0f: (float)(now - mUpdateTime).TotalSeconds;

			switch (mType)
			{
			case QuakeType.RANDOM:
				{
					mOffset.x = Random.Range(-mAmplitude.x, mAmplitude.x);
					mOffset.y = Random.Range(-mAmplitude.y, mAmplitude.y);
					mOffset.z = Random.Range(-mAmplitude.z, mAmplitude.z);
				}
				break;

			// Each update adds a random step of 0.2π to 0.6π to each axis phase, so the motion
			// swings back and forth instead of jumping randomly, and its size stays within the
			// amplitude.
			case QuakeType.SINE:
				{
					// +0.2 ～ +0.6 * π
					mSineAngle.x += Random.Range(0.2f * Mathf.PI, 0.6f * Mathf.PI);
					mSineAngle.y += Random.Range(0.2f * Mathf.PI, 0.6f * Mathf.PI);
					mSineAngle.z += Random.Range(0.2f * Mathf.PI, 0.6f * Mathf.PI);
					// ☆ sin(t) * S
					mOffset.x = mAmplitude.x * Mathf.Sin(mSineAngle.x);
					mOffset.y = mAmplitude.y * Mathf.Sin(mSineAngle.y);
					mOffset.z = mAmplitude.z * Mathf.Sin(mSineAngle.z);
				}
				break;
			}

			// adjust amplitude with remaining seconds of self.
			mOffset *= (mSeconds > 0.0f)? (mRemainingSeconds / mSeconds): 0.0f;

			// update remaining seconds.
			mRemainingSeconds = Mathf.Max(mRemainingSeconds - delta, 0.0f);

			// The next call measures its delta from this timestamp.
			mUpdateTime = now;
			mIsFirst = false;
		}
	}
}
