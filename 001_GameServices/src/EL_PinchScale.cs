using UnityEngine;

/*
	@brief ピンチスケールクラス
*/
public class EL_PinchScale : MonoBehaviour
{
	//! @brief 作用
	public bool Enable = true;

	//! @brief X軸の影響を受けるか
	public bool IsX = true;

	//! @brief Y軸の影響を受けるか
	public bool IsY = true;

	//! @brief Z軸の影響を受けるか
	public bool IsZ = true;

	//! @brief スケールのデフォルト
	public float ScaleDefault = 1.0f;

	//! @brief スケールの最小値
	public float ScaleMin = 1.0f;

	//! @brief スケールの最大値
	public float ScaleMax = 10.0f;

	//! @brief スケールの変化速度
	public float ScaleSpeed = 0.1f;

	//! @brief スケールの変化率
	//! @attention speedは1フレーム毎の移動量で、rateは1秒辺りの移動量
	public float ScaleRate= 0.8f;

	//! @brief transform
	Transform mTransform;

	//! @brief スケール
	Vector3 mScale;

	//! @brief 目標スケール
	float mTarget;

	//! @brief タッチしたかどうか
	bool mIsTouch;

	//! @brief 1フレーム前の指同士の距離
	float mPreviousLength;

	//! @brief 現在のスケール
	float mCurrent;

	//! @brief 停止する
	public void Stop() //{{{
	{
		mTarget = mCurrent;
	} //}}}

	//! @brief スケールを設定します
	public void SetScale(float iScale) //{{{
	{
		mTarget = Mathf.Clamp(iScale, ScaleMin, ScaleMax);
	} //}}}

	// MonoBehaviour
	private void Awake() //{{{
	{
		mTransform = transform;
		mScale = mTransform.localScale;
		mIsTouch = false;
		mPreviousLength = 0;
		mTarget = ScaleDefault;
		mCurrent = ScaleDefault;
	} //}}}
	private void Update() //{{{
	{
		// スケールの変更
		if (Enable && 2 == Input.touchCount) {
			Vector2 pos1 = Input.GetTouch(0).position;
			Vector2 pos2 = Input.GetTouch(1).position;
			float length = (pos1 - pos2).magnitude;

			if (mIsTouch) {
				SetScale(mTarget + (length - mPreviousLength) * ScaleSpeed);
			}
			
			mPreviousLength = length;
			mIsTouch = true;
		}
		else {
			mIsTouch = false;
		}

		mCurrent = EL_Utility.RateMoveValue(
			mCurrent, mTarget, ScaleRate, 0
		);

		if (IsX) { mScale.x = mCurrent; }
		if (IsY) { mScale.y = mCurrent; }
		if (IsZ) { mScale.z = mCurrent; }
		mTransform.localScale = mScale;
	} //}}}
	// ----
}
