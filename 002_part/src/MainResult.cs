/*
 * Holds one session's score, distance, trick values and coins. The setters clamp score and coins
 * to the Player maxima and distance to 0 to 10,000,000, so the Add methods never go negative or
 * pass the cap. UpdateScore derives the totals, bonus coins and high-score flag from the raw
 * values. ReflectResult writes those derived values out, so UpdateScore must run first.
 */
using UnityEngine;

public class MainResult
{
	// Membear
	private bool mIsHighScore = false;
	private int mTotalScore = 0;
	private int mScore = 0;
	private float mDistance = 0.0f;
	private float mTurnAngle = 0.0f;
	private float mJumpHeight = 0.0f;
	private int mFloatCoin = 0;
	private int mTrickCoin = 0;
	private int mBonusCoin = 0;
	private int mTotalCoin = 0;
	
	// Constructor
	public MainResult()
	{
		mIsHighScore = false;
		mScore = 0;
		mDistance = 0.0f;
		mTurnAngle = 0.0f;
		mJumpHeight = 0.0f;
		mFloatCoin = 0;
		mTrickCoin = 0;
		mBonusCoin = 0;
		mTotalCoin = 0;
	}
	
	public bool IsHighScore()
	{
		return mIsHighScore;
	}
	
	public int GetTotalScore()
	{
		return mTotalScore;
	}

	public int GetScore()
	{
		return mScore;
	}
	
	public void SetScore(int iScore)
	{
		mScore = Mathf.Clamp(iScore, 0, Player.SCORE_MAX);
	}
	
	public void AddScore(int iScore)
	{
		SetScore(GetScore() + iScore);
	}
	
	public void SetDistance(float iDistance)
	{
		mDistance = Mathf.Clamp(iDistance, 0.0f, 10000000.0f);
	}
	
	public void AddDistance(float iDistance)
	{
		SetDistance(GetDistance() + iDistance);
	}
	
	public float GetDistance()
	{
		return mDistance;
	}

	public void SetTurnAngle(float iAngle)
	{
		mTurnAngle = iAngle;
	}
	
	public float GetTurnAngle()
	{
		return mTurnAngle;
	}
	
	public void SetJumpHeight(float iHeight)
	{
		mJumpHeight = iHeight;
	}
	
	public float GetJumpHeight()
	{
		return mJumpHeight;
	}

	public void SetFloatCoin(int iCoin)
	{
		mFloatCoin = Mathf.Clamp(iCoin, 0, Player.COIN_MAX);
	}
	
	public int GetFloatCoin()
	{
		return mFloatCoin;
	}
	
	public void AddFloatCoin(int iCoin)
	{
		SetFloatCoin(GetFloatCoin() + iCoin);
	}

	public void SetTrickCoin(int iCoin)
	{
		mTrickCoin = Mathf.Clamp(iCoin, 0, Player.COIN_MAX);
	}
	
	public int GetTrickCoin()
	{
		return mTrickCoin;
	}
	
	public void AddTrickCoin(int iCoin)
	{
		SetTrickCoin(GetTrickCoin() + iCoin);
	}

	public int GetBonusCoin()
	{
		return mBonusCoin;
	}
	
	public int GetTotalCoin()
	{
		return mTotalCoin;
	}

	public void ClearResult()
	{
		mIsHighScore = false;
		mTotalScore = 0;
		mScore = 0;
		mDistance = 0.0f;
		mTurnAngle = 0.0f;
		mJumpHeight = 0.0f;
		mFloatCoin = 0;
		mTrickCoin = 0;
		mBonusCoin = 0;
		mTotalCoin = 0;
	}
	
	/// <summary>
	/// The stage best is written only when UpdateScore flagged a new one. When a player exists,
	/// coins are added and distance and high score are raised only if exceeded, then the player's
	/// high score is reported to the leaderboard.
	/// </summary>
	public void ReflectResult()
	{
		// ハイスコア更新
		Stage aStage = Stages.GetInstance().GetCurrentStage();
		if (aStage != null && mIsHighScore)
		{
			aStage.SetHighScore(mTotalScore);
		}
		
		// プレイヤーデータに反映
		Player aPlayer = Player.GetMyself();
		if (aPlayer != null)
		{
			aPlayer.AddCoin(mTotalCoin);
			
			if (mDistance > aPlayer.GetLongDistance())
			{
				aPlayer.SetLongDistance(mDistance);
			}
			
			if (mTotalScore > aPlayer.GetHighScore())
			{
				aPlayer.SetHighScore(mTotalScore);
			}
		}
		
        EL_GameServices.GetInstance().ReportLeaderBoardScoreImmidiate(Game.SCORE_LEADERBOARD_ID, aPlayer.GetHighScore());
	}
	
	public void UpdateScore()
	{
		// 合計スコアを計算
		mTotalScore = mScore;
		// The total is raw score plus one point per whole distance unit plus 100 per jump-height
		// unit, capped at each step; e.g. score 500, distance 320.7 and jump 2.5 give 500 + 320 +
		// 250 = 1070.
		mTotalScore = Mathf.Min(mTotalScore + (int)(mDistance * 1.0f), Player.SCORE_MAX);
		mTotalScore = Mathf.Min(mTotalScore + (int)(mJumpHeight * 100.0f), Player.SCORE_MAX);
		
		// ハイスコア判定
		Stage aStage = Stages.GetInstance().GetCurrentStage();
		// This is true only when the total is strictly above the stage's stored best, and false
		// with no current stage.
		mIsHighScore = (aStage != null && mTotalScore > aStage.GetHighScore());
		
		// 合計コインを計算
		mBonusCoin = mTrickCoin;
		float aBonusRate = (aStage != null) ? aStage.BonusRate : 0.0f;
		// Bonus is trick coins plus 10 per jump unit and 1 per turn unit, both scaled by the stage
		// rate; e.g. trick 5, jump 2.5, angle 360 and rate 0.5 give 5 + 12 + 180 = 197. With no
		// stage the rate is 0, so bonus equals trick coins.
		mBonusCoin = Mathf.Min(mBonusCoin + (int)(mJumpHeight * 10.0f * aBonusRate), Player.COIN_MAX);
		mBonusCoin = Mathf.Min(mBonusCoin + (int)(mTurnAngle * 1.0f * aBonusRate), Player.COIN_MAX);
		mTotalCoin = Mathf.Min(mFloatCoin + mBonusCoin, Player.COIN_MAX);
	}
}
