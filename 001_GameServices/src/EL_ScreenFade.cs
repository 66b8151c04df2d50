using UnityEngine;

/*
	@brief 画面のフェードクラス
	@note 絵は持たず、覆いの濃さ(0:見える 1:覆われた)だけを時間で動かす
*/
public class EL_ScreenFade : EL_Singleton<EL_ScreenFade>
{
	//! @brief フェードの秒数
	public const float FADE_SECONDS = 0.25f;

	//! @brief 覆いの濃さ
	float mAlpha;

	//! @brief 目標の濃さ
	float mTarget;

	//! @brief 終了時にメッセージを送るオブジェクト
	GameObject mCallbackObject;

	//! @brief 終了時に送るメッセージ
	string mCallbackMessage;

	//! @brief フェードします
	//! @param iIsIn 真ならフェードイン、偽ならフェードアウト
	public void Fade(bool iIsIn) //{{{
	{
		Fade(iIsIn, null, null);
	} //}}}

	//! @brief フェードし、終了時にiObjectへiMessageを送ります
	public void Fade(bool iIsIn, GameObject iObject, string iMessage) //{{{
	{
		mTarget = iIsIn ? 0.0f : 1.0f;
		mCallbackObject = iObject;
		mCallbackMessage = iMessage;
	} //}}}

	//! @brief フェード中か
	public bool IsFading() //{{{
	{
		return mAlpha != mTarget;
	} //}}}

	protected override void Initialize() //{{{
	{
		mAlpha = 0.0f;
		mTarget = 0.0f;
		mCallbackObject = null;
		mCallbackMessage = null;
	} //}}}

	// MonoBehaviour
	private void Update() //{{{
	{
		float step = Time.deltaTime / FADE_SECONDS;
		mAlpha = (mAlpha < mTarget)
			? Mathf.Min(mAlpha + step, mTarget)
			: Mathf.Max(mAlpha - step, mTarget);

		if (!IsFading() && mCallbackObject != null) {
			GameObject callbackObject = mCallbackObject;
			mCallbackObject = null;
			callbackObject.SendMessage(mCallbackMessage);
		}
	} //}}}
	// ----
}
