/*
 * Drives a treasure box reveal: SetUp restores the closed look, Open tweens the box larger and
 * transparent while fading the treasure in, and OpenAndWait runs an unskipped opening as a
 * coroutine that ends when the treasure fade completes. The iTween value tweens run on this
 * object, which receives their per-frame alpha callbacks and the completion callback that hides
 * the box and ends the waiting.
 */
using UnityEngine;
using System.Collections;

public class UI_TreasureBox : MonoBehaviour {

	public UI_Resource Treasure;
	public UI_Resource TreasureBox;

	public Vector3 TreasureBoxScale = Vector3.one;

	private bool mIsOpened = false;
	/// <summary>
	/// True only while an unskipped opening runs; OnCompleteAnimation clears it and
	/// OpenAndWaitProcess polls it.
	/// </summary>
	private bool mIsAnimation = false;

	public void SetUp () {
		mIsOpened = false;
		mIsAnimation = false;

		Treasure.SetAlpha(0f);
		Treasure.gameObject.SetActive(false);

		if (TreasureBox != null) {
			TreasureBox.SetAlpha(1f);
			TreasureBox.transform.localScale = TreasureBoxScale;
			TreasureBox.gameObject.SetActive(true);
		}
	}

	public YieldInstruction OpenAndWait() {
		return StartCoroutine(OpenAndWaitProcess());
	}

	/// <summary>
	/// Acts only once per SetUp. A skipped open uses 0.01 second tweens and leaves mIsAnimation
	/// false, so a waiting caller does not block. Only width and height grow by 1.2, e.g. scale
	/// (1,1,1) becomes (1.2,1.2,1).
	/// </summary>
	public void Open(bool iSkip) {
		if (mIsOpened) {
			return;
		}

		if (TreasureBox != null) {
			Vector3 _scale = TreasureBoxScale;
			_scale.x *= 1.2f;
			_scale.y *= 1.2f;

			Hashtable _scaleHashtable = iTween.Hash();
			_scaleHashtable.Add("scale", _scale);
			_scaleHashtable.Add("time", iSkip ? 0.01f : 1f);
			_scaleHashtable.Add("easetype", iTween.EaseType.linear);
			iTween.ScaleTo(TreasureBox.gameObject, _scaleHashtable);

			Hashtable _alphaHashtable = iTween.Hash();
			_alphaHashtable.Add("from", 1f);
			_alphaHashtable.Add("to", 0f);
			_alphaHashtable.Add("time", iSkip ? 0.01f : 1f);
			_alphaHashtable.Add("easetype", iTween.EaseType.linear);
			_alphaHashtable.Add("onupdate", "OnUpdateTreasureBoxAlpha");
			iTween.ValueTo(gameObject, _alphaHashtable);
		}

		Treasure.gameObject.SetActive(true);

		Hashtable _treasureHashtable = iTween.Hash();
		_treasureHashtable.Add("from", 0f);
		_treasureHashtable.Add("to", 1f);
		_treasureHashtable.Add("time", iSkip ? 0.01f : 1f);
		_treasureHashtable.Add("easetype", iTween.EaseType.linear);
		_treasureHashtable.Add("onupdate", "OnUpdateTreasureAlpha");
		_treasureHashtable.Add("oncomplete", "OnCompleteAnimation");
		iTween.ValueTo(gameObject, _treasureHashtable);

		mIsOpened = true;
		mIsAnimation = !iSkip;
	}

	private IEnumerator OpenAndWaitProcess() {
		Open(false);

		while (mIsAnimation) {
			yield return null;
		}
	}

	private void OnUpdateTreasureBoxAlpha(float iAlpha) {
		TreasureBox.SetAlpha(iAlpha);
	}

	private void OnUpdateTreasureAlpha(float iAlpha) {
		Treasure.SetAlpha(iAlpha);
	}

	private void OnCompleteAnimation() {
		if (TreasureBox != null) {
			TreasureBox.gameObject.SetActive(false);
		}

		mIsAnimation = false;
	}
}
