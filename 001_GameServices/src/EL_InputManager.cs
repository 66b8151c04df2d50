/*
 * Keeps a fixed pool of up to TOUCH_MAX touch slots and matches Unity touches to slots by finger
 * ID. Each frame, Update clears every mapped slot's update flag, feeds in the current Input
 * touches, and then lets FinishUpdate close slots that got no input. A finger that vanishes
 * without reporting Ended still gets one frame with phase Ended before its slot is freed. Phases
 * are recomputed from position changes rather than copied from Unity, except Ended.
 */
using UnityEngine;
using System.Collections.Generic;

public class EL_InputManager : EL_Singleton<EL_InputManager>
{
	/// <summary>
	/// Size of the slot pool; a new finger arriving when every slot is busy is dropped in
	/// UpdateTouch.
	/// </summary>
	public const int TOUCH_MAX = 16;

	//! @brief タッチ情報
	public struct Touch
	{
		/// <summary>
		/// FingerID -1 with phase Canceled marks an unused slot.
		/// </summary>
		public static readonly Touch DEFAULT
			= new Touch(-1, TouchPhase.Canceled, Vector2.zero, Vector2.zero);

		public int FingerID;
		public TouchPhase Phase;
		public Vector2 Position;
		public Vector2 DeltaPosition;

		public Touch(int iFingerID, TouchPhase iPhase, Vector2 iPosition, Vector2 iDeltaPosition)
		{
			FingerID = iFingerID;
			Phase = iPhase;
			Position = iPosition;
			DeltaPosition = iDeltaPosition;
		}
	}
	// ----

	//! @brief タッチ状態生成クラス
	private class TouchState
	{
		//! topology
		//  Begin -> Moved -> Ended
		//          /    \  /
		// Stationary -> Canceled

		private bool mIsUpdate;
		/// <summary>
		/// True while the slot is held by a finger.
		/// </summary>
		private bool mIsTouch;
		private Touch mTouch;
		
		public TouchState()
		{
			mIsUpdate = false;
			mIsTouch = false;
			mTouch = EL_InputManager.Touch.DEFAULT;
		}

		public int GetFingerID()
		{
			return mTouch.FingerID;
		}

		public bool IsTouch()
		{
			return mIsTouch;
		}

		public bool GetTouch(out Touch oTouch)
		{
			oTouch = mTouch;
			return mIsTouch;
		}

		public void PrepareUpdate()
		{
			mIsUpdate = false;
		}

		/// <summary>
		/// The first touch for a free slot always becomes Began with zero delta, whatever phase
		/// Unity reported. Later touches get a delta measured from the last stored position: a move
		/// from (10,10) to (13,10) gives (3,0) and Moved, no move gives Stationary, and an Ended
		/// from Unity is kept as Ended.
		/// </summary>
		public void Update(Touch iTouch)
		{
			// Only the first update per frame counts; PrepareUpdate re-arms it.
			if (mIsUpdate) {
				return;
			}

			if (!mIsTouch) {
				mIsTouch = true;
				mTouch = iTouch;
				mTouch.Phase = TouchPhase.Began;
				mTouch.DeltaPosition = Vector2.zero;
			}
			else {
				// A touch for another finger never changes a slot that is already held.
				if (iTouch.FingerID != mTouch.FingerID) {
					return;
				}

				mTouch.DeltaPosition = iTouch.Position - mTouch.Position;
				mTouch.Position = iTouch.Position;

				if (iTouch.Phase == TouchPhase.Ended) {
					mTouch.Phase = iTouch.Phase;
				}
				else {
					if (mTouch.DeltaPosition == Vector2.zero) {
						mTouch.Phase = TouchPhase.Stationary;
					}
					else {
						mTouch.Phase = TouchPhase.Moved;
					}
				}
			}
			mIsUpdate = true;
		}

		/// <summary>
		/// A held slot that got no update this frame is handled in two steps. First it is marked
		/// Ended with zero delta. Then, on the next such frame, it is freed. Returns whether the
		/// slot is still held.
		/// </summary>
		public bool FinishUpdate()
		{
			if (!mIsUpdate && mIsTouch) {
				if (mTouch.Phase == TouchPhase.Ended) {
					mIsTouch = false;
					int fingerID = mTouch.FingerID;
					mTouch = EL_InputManager.Touch.DEFAULT;
					// The finger ID is kept after reset so Update can find the map entry to
					// remove.
					mTouch.FingerID = fingerID;
				}
				else {
					mTouch.Phase = TouchPhase.Ended;
					mTouch.DeltaPosition = Vector2.zero;
				}
			}

			return mIsTouch;
		}
	}
	// ----

	private TouchState[] mTouchStates;
	/// <summary>
	/// Maps finger ID to its slot; its Count is the number of active touches.
	/// </summary>
	private Dictionary<int, TouchState> mTouchStateMap;

	//! @brief タッチ数を取得します
	public int GetTouchCount() //{{{
	{
		return mTouchStateMap.Count;
	} //}}}

	//! @brief 先頭のタッチ情報を取得します
	public bool GetTouch(out Touch oTouch) //{{{
	{
		return GetTouch(out oTouch, 0/*index*/);
	} //}}}
	//! @brief タッチ情報を取得します
	public bool GetTouch(out Touch oTouch, int iIndex) //{{{
	{
		// The index counts only held slots, in array order. For example, if slots 0 and 3 are
		// held, iIndex 1 returns slot 3.
		int index = 0;
		while (index < TOUCH_MAX) {
			if (mTouchStates[index].IsTouch()) {
				if (iIndex == 0) {
					break;
				}
				else {
					--iIndex;
				}
			}
			++index;
		}

		if (index < TOUCH_MAX) {
			return mTouchStates[index].GetTouch(out oTouch);
		}
		else {
			oTouch = Touch.DEFAULT;
			return false;
		}
	} //}}}
	//! @brief タッチ情報を取得します
	public bool GetTouchFromFingerID(out Touch oTouch, int iFingerID) //{{{
	{
		if (mTouchStateMap.ContainsKey(iFingerID)) {
			return mTouchStateMap[iFingerID].GetTouch(out oTouch);
		}
		else {
			oTouch = Touch.DEFAULT;
			return false;
		}
	} //}}}

	protected override void Initialize() //{{{
	{
		mTouchStates = new TouchState[TOUCH_MAX];
		mTouchStateMap = new Dictionary<int, TouchState>();

		for (int i = 0; i < TOUCH_MAX; ++i) {
			mTouchStates[i] = new TouchState();
		}
	} //}}}

	// MonoBehaviour
	private void Update() //{{{
	{
		// Slots not in the map are already idle, so only mapped ones need re-arming.
		foreach (TouchState touchState in mTouchStateMap.Values) {
			touchState.PrepareUpdate();
		}

		Touch touch = Touch.DEFAULT;
		for (int i = 0; i < Input.touchCount; ++i) {
			UnityEngine.Touch inputTouch = Input.GetTouch(i);
			touch.FingerID = inputTouch.fingerId;
			touch.Phase = inputTouch.phase;
			touch.Position = inputTouch.position;
			touch.DeltaPosition = inputTouch.deltaPosition;

			UpdateTouch(touch);
		}

		// Removal is deferred because changing the dictionary while enumerating it throws; the map
		// never holds more than TOUCH_MAX entries, so the array is large enough.
		int[] invalidIDs = new int[TOUCH_MAX];
		int invalidIDCount = 0;
		foreach (TouchState touchState in mTouchStateMap.Values) {
			if (!touchState.FinishUpdate()) {
				invalidIDs[invalidIDCount] = touchState.GetFingerID();
				++invalidIDCount;
			}
		}

		for (int i = 0; i < invalidIDCount; ++i) {
			mTouchStateMap.Remove(invalidIDs[i]);
		}
	} //}}}
	//-----

	private void UpdateTouch(Touch iTouch) //{{{
	{
		if (mTouchStateMap.ContainsKey(iTouch.FingerID)) {
			mTouchStateMap[iTouch.FingerID].Update(iTouch);
		}
		else {
			// A new finger takes the first idle slot and is registered under its ID.
			for (int i = 0; i < TOUCH_MAX; ++i) {
				if (!mTouchStates[i].IsTouch()) {
					mTouchStates[i].Update(iTouch);
					mTouchStateMap.Add(iTouch.FingerID, mTouchStates[i]);
					break;
				}
			}
		}
	} //}}}
}
