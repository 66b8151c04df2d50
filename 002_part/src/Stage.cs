/*
 * Serializable stage definition keyed by ID through GetID. It combines public tuning data (waves,
 * acceleration, obstruction spans and rates, unlock cost) with private progress state set at
 * runtime. The unlock queries consult GameDebug.IsUnlockAll, which makes every stage read as
 * unlocked with no pending unlock request.
 */
using UnityEngine;
using System;

[Serializable]
public class Stage : EL_IDMapValue<int>
{
	[Serializable]
	public class WaveSpeed
	{
		public float					Seconds;
		public float					Speed;
	}
	[Serializable]
	public class Obstruct
	{
		public int						ResourceID;
		public float					Rate;
	}
	
	public int							ID				= 0;
	public int							Index			= 0;
	public int							UnlockCoin		= 0;
	public float						BonusRate		= 0.0f;
	public float						WaveHeight		= 0.0f;
	public WaveSpeed[]					WaveSpeeds		= null;
	public float						AccelerationPlus= 0.0f;
	public float						AccelerationMinus = 0.0f;
	public float						ObstructSpanMin	= 0.0f;
	public float						ObstructSpanMax	= 0.0f;
	public bool							IsShark			= false;
	public Obstruct[]					Obstructs		= null;

	private bool						mIsRequest		= false;
	private bool						mIsUnlocked		= false;
	private bool						mIsNew			= false;
	private int							mHighScore		= 0;
	
	/// <summary>
	/// 解放条件を満たし、判定待ち状態にする
	/// </summary>
	/// <param name="iIs"></param>
	public void SetUnlockRequest (bool iIs)
	{
		mIsRequest = iIs;
	}
	/// <summary>
	/// 解放条件を満たしているかどうか
	/// </summary>
	/// <returns></returns>
	public bool IsUnlockRequest ()
	{
		// A pending request is hidden while unlock-all is on, since the stage already reads as
		// unlocked.
		return mIsRequest && !GameDebug.IsUnlockAll ();
	}
	
	/// <summary>
	/// 解放済みにする
	/// </summary>
	/// <param name="iIs"></param>
	public void SetUnlocked (bool iIs)
	{
		mIsUnlocked = iIs;
	}
	/// <summary>
	/// 解放済みかどうか
	/// </summary>
	/// <returns></returns>
	public bool IsUnlocked ()
	{
		// The debug override leaves the stored flag unchanged, so turning it off restores the real
		// state.
		return mIsUnlocked || GameDebug.IsUnlockAll ();
	}
	
	/// <summary>
	/// 新規として扱うかどうか
	/// </summary>
	/// <param name="iIs"></param>
	public void SetNew (bool iIs)
	{
		mIsNew = iIs;	
	}
	/// <summary>
	/// 解放済みで新規かどうか
	/// </summary>
	/// <returns></returns>
	public bool IsNew ()
	{
		// Unlike the unlock queries, this one ignores GameDebug.IsUnlockAll.
		return mIsNew;
	}
	
	/// <summary>
	/// ハイスコア
	/// </summary>
	/// <param name="iScore"></param>
	public void SetHighScore (int iScore)
	{
		// The score is clamped to 0..Player.SCORE_MAX: for example, -5 stores 0 and any value
		// above SCORE_MAX stores SCORE_MAX.
		mHighScore = Mathf.Clamp (iScore, 0, Player.SCORE_MAX);
	}
	/// <summary>
	/// ハイスコアを取得
	/// </summary>
	/// <returns></returns>
	public int GetHighScore ()
	{
		return mHighScore;
	}
	
	public int GetID ()
	{
		return ID;
	}
}
