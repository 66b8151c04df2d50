/*
 * Wraps the AudioSource on the same object with a timed linear volume ramp and self-removal. The
 * applied volume is the master level times the source's own volume captured in Awake, times a
 * relative level. SetVolume ramps that relative level from its current value to a target. Update
 * advances the ramp each frame, finishes it, and stops playback if Stop started the ramp. After
 * Play, a non-looping sound removes its object once playback ends, and Destroy(seconds) removes it
 * when its countdown reaches zero. Awake must run first, because every other member uses the
 * cached AudioSource.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Sound : MonoBehaviour
{
	// マスターボリューム.
	private float mMasterVolume;

	// オーディオコンポーネント.
	private AudioSource mAudio;

	// 再生時間(秒).
	private float mLength;

	// ボリューム.
	private float mVolume;

	// ボリューム変更中.
	private bool mIsChangeVolume;

	// 音量(本来の音量に対する相対値).
	private float mVolumeFrom;

	// 音量(本来の音量に対する相対値).
	private float mVolumeTo;

	// ボリューム変更開始からの経過時間.
	private float mVolumeSeconds;

	// ボリューム変更の経過時間(秒).
	private float mVolumeToSeconds;

	// 再生したか.
	private bool mIsPlay;

	// 停止したか.
	private bool mIsStop;

	// 消滅中か.
	private bool mIsDestroy;

	// 消滅までの秒数.
	private float mDestroySeconds;

	// 再生時間(秒)を取得.
	public float GetLength()
	{
		return mLength;
	}

	// 再生.
	public void Play()
	{
		Play(1.0f, 0.0f);
	}

	// 再生.
	public void Play(float iVolume)
	{
		Play(iVolume, 0.0f);
	}

	// 再生.
	public void Play(float iVolume, float iSeconds)
	{
		// Resetting the relative level to zero first makes every fade start from silence; e.g.
		// Play(1, 2) reaches a relative level of 0.5 after one second.
		SetVolume(0.0f, 0.0f);
		SetVolume(iVolume, iSeconds);
		mAudio.Play();
		mIsPlay = true;
	}

	// 停止.
	public void Stop()
	{
		Stop(0.0f);
	}

	// 停止.
	public void Stop(float iSeconds)
	{
		SetVolume(0.0f, iSeconds, true);
	}

	// 消滅.
	public void Destroy()
	{
		Destroy(0.0f);
	}

	// 消滅.
	public void Destroy(float iSeconds)
	{
		if (mIsDestroy) {
			return;
		}

		mDestroySeconds = iSeconds;
		mIsDestroy = true;
	}

	// ピッチを設定.
	public void SetPitch(float iPitch)
	{
		mAudio.pitch = iPitch;
	}

	// ピッチを取得.
	public float GetPitch()
	{
		return mAudio.pitch;
	}

	// マスターボリュームを設定.
	public void SetMasterVolume(float iVolume)
	{
		mMasterVolume = Mathf.Clamp(iVolume, 0.0f, 1.0f);
		UpdateVolume();
	}

	// ボリュームを設定.
	public void SetVolume(float iVolume, float iSeconds)
	{
		SetVolume(iVolume, iSeconds, false);
	}

	// ボリュームを設定.
	public void SetVolume(float iVolume, float iSeconds, bool iIsStop)
	{
		mVolumeFrom = CalculateVolume();
		mVolumeTo = Mathf.Clamp(iVolume, 0.0f, 1.0f);
		mVolumeSeconds = 0.0f;
		mVolumeToSeconds = Mathf.Max(iSeconds, 0.0f);
		mIsChangeVolume = true;
		mIsStop = iIsStop;

		// A zero duration applies the target at once and clears the ramp flag, so CalculateVolume
		// never divides by a zero duration; a stop with no ramp stops playback here.
		if (mVolumeToSeconds == 0.0f) {
			mVolumeFrom = mVolumeTo;
			mIsChangeVolume = false;
			UpdateVolume();
			if (mIsStop) {
				mAudio.Stop();
				mIsStop = false;
			}
		}
	}

	// 現在のボリュームを計算.
	private float CalculateVolume()
	{
		var lVolume = mVolumeFrom;

		if (mIsChangeVolume) {
			lVolume += (mVolumeTo - mVolumeFrom) * (mVolumeSeconds / mVolumeToSeconds);
		}

		return lVolume;
	}

	// ボリュームを更新.
	private void UpdateVolume()
	{
		mAudio.volume = mMasterVolume * mVolume * CalculateVolume();
	}

	// 初期化.
	void Awake()
	{
		mMasterVolume = 1.0f;
		mAudio = GetComponent<AudioSource>();
		mLength = mAudio.clip.length;
		mVolume = mAudio.volume;
		mIsChangeVolume = false;
		mVolumeFrom = 1.0f;
		mVolumeTo = 1.0f;
		mVolumeSeconds = 0.0f;
		mVolumeToSeconds = 0.0f;
		mIsPlay = false;
		mIsStop = false;
		mIsDestroy = false;
		mDestroySeconds = 0.0f;
	}

	// 更新.
	void Update()
	{
		// Destroy(gameObject) here resolves to Unity's Object.Destroy, not this class's timed
		// Destroy. A non-looping sound that Stop has silenced also reaches this branch on a later
		// frame.
		if (mIsPlay && (!mAudio.loop && !mAudio.isPlaying)) {
			Destroy(gameObject);
			return;
		}
		else if (mIsDestroy && (mDestroySeconds == 0.0f)) {
			Destroy(gameObject);
			return;
		}

		// ボリューム計算.
		if (mIsChangeVolume) {
			UpdateVolume();
			// Exact comparison holds because the elapsed time below is clamped to the duration
			// with Mathf.Min.
			if (mVolumeSeconds == mVolumeToSeconds) {
				mVolumeFrom = mVolumeTo;
				mVolumeTo = 0.0f;
				mVolumeSeconds = 0.0f;
				mVolumeToSeconds = 0.0f;
				if (mIsStop) {
					mAudio.Stop();
					mIsStop = false;
				}
				mIsChangeVolume = false;
				return;
			}
		}

		mVolumeSeconds = Mathf.Min(mVolumeSeconds + Time.deltaTime, mVolumeToSeconds);
		mDestroySeconds = Mathf.Max(mDestroySeconds - Time.deltaTime, 0.0f);
	}
}
