/*
 * Holds one player's persistent record: coin balance, lifetime coin total, longest distance, high
 * score and the IDs of the equipped board, wear and collar. It also derives seven movement
 * parameters from that record. Coin and score values are clamped into 0..999999999 on every write.
 * Equipment is kept only as IDs, and the Board, Wear and Collar objects are looked up again from
 * their master registries each time they are needed. UpdateStatus rebuilds every movement
 * parameter from fixed defaults plus whatever equipment resolves, so changing an ID does not
 * change the speed getters until UpdateStatus runs again.
 */
using UnityEngine;

/**
 * プレイヤー情報モデル
 */
public class Player
{
	////////////////////////////////
	// 定数定義
	////////////////////////////////

	/**
	 * コインの最大値
	 */
	public const int COIN_MAX = 999999999;

	/**
	 * スコアの最大値
	 */
	public const int SCORE_MAX = 999999999;


	////////////////////////////////
	// 属性
	////////////////////////////////

	private int   mCoin;            // コイン
	/// <summary>
	/// Lifetime total: AddCoin adds positive gains to it, but spending never lowers it.
	/// </summary>
	private int   mAccumulatedCoin; // 累積コイン
	/// <summary>
	/// Stored exactly as given; unlike the integer values it has no clamp.
	/// </summary>
	private float mLongDistance;    // 最長走行距離
	private int   mHighScore;       // ハイスコア

	/// <summary>
	/// Equipment IDs use 0 for nothing equipped, which is what the Set methods store when the
	/// master lookup yields null.
	/// </summary>
	private int mBoardID;  // 装備中のボード
	private int mWearID;   // 装備中のウェア
	private int mCollarID; // 装備中のカラー

	/// <summary>
	/// Each parameter gets a base and a rate in UpdateStatus and must have Update called before the
	/// getters below read its float conversion.
	/// </summary>
	private Parameter<float> mMinSpeed;         // 最低移動速度[m/s]
	private Parameter<float> mMaxSpeed;         // 最高移動速度[m/s]
	private Parameter<float> mAcceleration;     // 加速度[m/s^2]
	private Parameter<float> mDeceleration;     // 減速度[m/s^2]
	private Parameter<float> mTurnMaxSpeed;     // 最大回転速度[degree/sec]
	private Parameter<float> mTurnAcceleration; // 回転加速度[degree/sec^2]
	private Parameter<float> mTurnDeceleration; // 回転減速度[degree/sec^2]


	////////////////////////////////
	// 初期化
	////////////////////////////////

	/**
	 * デフォルトコンストラクタ
	 */
	public Player()
	{
		mCoin = 0;
		mAccumulatedCoin = 0;
		mLongDistance = 0.0f;
		mHighScore = 0;

		// Defaults of 1 are assigned directly without a master lookup; an ID that resolves to
		// nothing simply contributes nothing in UpdateStatus.
		mBoardID = 1;
		mWearID = 1;
		mCollarID = 1;

		// These must exist before UpdateStatus and CopyFrom run, because CopyFrom copies into
		// these objects rather than replacing them.
		mMinSpeed = new Parameter<float>();
		mMaxSpeed = new Parameter<float>();
		mAcceleration = new Parameter<float>();
		mDeceleration = new Parameter<float>();
		mTurnMaxSpeed = new Parameter<float>();
		mTurnAcceleration = new Parameter<float>();
		mTurnDeceleration = new Parameter<float>();

		// Status情報の初期化
		UpdateStatus();
	}

	/**
	 * コピーコンストラクタ
	 * @param	iSource コピー元
	 */
	public Player(Player iSource)
	: this()
	{
		// コピー元の値をコピーする
		CopyFrom(iSource);
	}


	////////////////////////////////
	// 操作
	////////////////////////////////

	private static Player sMyself = null;

	/**
	 * 自身のインスタンスを取得する
	 */
	public static Player GetMyself()
	{
		// Created on the first call and returned to every later caller; nothing here resets or
		// replaces it.
		if (sMyself == null) {
			sMyself = new Player();
		}

		return sMyself;
	}

	/**
	 * 指定のインスタンスから値をコピーする
	 * @param iSource コピー元
	 * @return コピー先の自身
	 */
	public Player CopyFrom(Player iSource)
	{
		// A null source throws here. Each Parameter object stays owned by this instance; only its
		// contents are copied.
		mCoin = iSource.mCoin;
		mAccumulatedCoin = iSource.mAccumulatedCoin;
		mLongDistance = iSource.mLongDistance;
		mHighScore = iSource.mHighScore;

		mBoardID = iSource.mBoardID;
		mWearID = iSource.mWearID;
		mCollarID = iSource.mCollarID;

		mMinSpeed.CopyFrom(iSource.mMinSpeed);
		mMaxSpeed.CopyFrom(iSource.mMaxSpeed);
		mAcceleration.CopyFrom(iSource.mAcceleration);
		mDeceleration.CopyFrom(iSource.mDeceleration);
		mTurnMaxSpeed.CopyFrom(iSource.mTurnMaxSpeed);
		mTurnAcceleration.CopyFrom(iSource.mTurnAcceleration);
		mTurnDeceleration.CopyFrom(iSource.mTurnDeceleration);

		// Status情報の更新
		UpdateStatus();

		// The copied parameter contents have just been recomputed by UpdateStatus from the copied
		// equipment IDs, so in effect the IDs decide them.
		return this;
	}


	////////////////////////////////
	// コイン
	////////////////////////////////

	/**
	 * コインを設定する
	 * @param iCount コイン数
	 */
	public void SetCoin(int iCount)
	{
		// Negative input becomes 0, and anything above COIN_MAX becomes COIN_MAX.
		mCoin = Mathf.Clamp(iCount, 0, COIN_MAX);
	}

	/**
	 * コインを取得する
	 * @return コイン数
	 */
	public int GetCoin()
	{
		return mCoin;
	}

	/**
	 * コインを加算する
	 * @param iCount コイン数
	 * @return 加算したコイン数
	 */
	public int AddCoin(int iCount)
	{
		// 加算の場合
		bool tIsIncrease = (iCount >= 0);
		// Worked case: a balance of 999999990 plus 20 clamps to 999999999, so this returns 9,
		// while the lifetime total still receives the full 20.
		int tCoin = GetCoin();

		// コインを追加する
		SetCoin(tCoin + iCount);

		// 最大値を超えた場合。最小値未満になった場合
		int tAddedCount = GetCoin() - tCoin;
		// In the default unchecked context tCoin + iCount can wrap. For example, 999999999 +
		// 2147483647 goes negative and clamps to 0. A negative change from a non-negative request
		// is treated as overflow and pinned to COIN_MAX.
		if (tIsIncrease && tAddedCount < 0) {
			SetCoin(COIN_MAX);
		} else if (!tIsIncrease && tAddedCount > 0) {
			SetCoin(0);
		}

		// 正の値であれば、累計コインにも加算する
		if (iCount > 0) {
			// Only positive requests count; zero or negative amounts leave the lifetime total
			// unchanged.
			AddAccumulatedCoin(iCount);
		}

		// Returns the actual change after clamping, which can be smaller in magnitude than iCount.
		return GetCoin() - tCoin;
	}


	////////////////////////////////
	// 累積コイン
	////////////////////////////////

	/**
	 * 累積コインを設定する
	 * @param iCount 累積コイン数
	 */
	public void SetAccumulatedCoin(int iCount)
	{
		mAccumulatedCoin = Mathf.Clamp(iCount, 0, COIN_MAX);
	}

	/**
	 * 累積コインを取得する
	 * @return 累積コイン数
	 */
	public int GetAccumulatedCoin()
	{
		return mAccumulatedCoin;
	}

	/**
	 * 累積コインを加算する
	 * @param iCount コイン数
	 * @return 加算したコイン数
	 */
	public int AddAccumulatedCoin(int iCount)
	{
		// 加算の場合
		bool tIsIncrease = (iCount >= 0);
		// Same clamp and wrap handling as AddCoin, applied to the lifetime total without touching
		// the current balance.
		int tCoin = GetAccumulatedCoin();

		// コインを追加する
		SetAccumulatedCoin(tCoin + iCount);

		// 最大値を超えた場合。最小値未満になった場合
		int tAddedCount = GetAccumulatedCoin() - tCoin;
		if (tIsIncrease && tAddedCount < 0) {
			SetAccumulatedCoin(COIN_MAX);
		} else if (!tIsIncrease && tAddedCount > 0) {
			SetAccumulatedCoin(0);
		}

		return GetAccumulatedCoin() - tCoin;
	}


	////////////////////////////////
	// 最長走行距離
	////////////////////////////////

	/**
	 * 最長走行距離の設定
	 * @param iDistance 最長走行距離
	 */
	public void SetLongDistance(float iDistance)
	{
		mLongDistance = iDistance;
	}

	/**
	 * 最長走行距離の取得
	 * @return 最長走行距離
	 */
	public float GetLongDistance()
	{
		return mLongDistance;
	}


	////////////////////////////////
	// ハイスコア
	////////////////////////////////

	/**
	 * ハイスコアの設定
	 * @param iScore 対象のスコア
	 */
	public void SetHighScore(int iScore)
	{
		// Only stores the clamped value; it does not compare against the previous high score.
		mHighScore = Mathf.Clamp(iScore, 0, SCORE_MAX);
	}

	/**
	 * ハイスコアの取得
	 * @return ハイスコア
	 */
	public int GetHighScore()
	{
		return mHighScore;
	}


	////////////////////////////////
	// ボード
	////////////////////////////////

	/**
	 * ボード（ＩＤ）の設定
	 * @param iBoardID ボードのＩＤ
	 */
	public void SetBoardID( int iBoardID )
	{
		// The ID passes through the master data, so an ID that resolves to null stores 0 rather
		// than the raw value.
		SetBoard(Boards.GetInstance().GetBoard(iBoardID));
	}

	/**
	 * ボード（ＩＤ）の取得
	 * @return ボードのＩＤ。装備していない場合は０
	 */
	public int GetBoardID()
	{
		return mBoardID;
	}

	/**
	 * ボード（データ）の設定
	 * @param iBoard 対象のボードのデータ
	 */
	public void SetBoard( Board iBoard )
	{
		mBoardID = ( iBoard != null ) ? iBoard.ID : 0;
	}

	/**
	 * ボード（データ）の取得
	 * @return ボードのデータ。装備していない場合はnull
	 */
	public Board GetBoard()
	{
		// The stored ID is resolved again on every call, so no Board object is held here.
		return Boards.GetInstance().GetBoard(GetBoardID());
	}


	////////////////////////////////
	// ウェア
	////////////////////////////////

	/**
	 * ウェア（ＩＤ）の設定
	 * @param iWearID ウェアのＩＤ
	 */
	public void SetWearID( int iWearID )
	{
		// Resolved through the Wear master data like SetBoardID; the stats change only after
		// UpdateStatus.
		SetWear(Wears.GetInstance().GetWear(iWearID));
	}

	/**
	 * ウェア（ＩＤ）の取得
	 * @return ウェアのＩＤ。装備していない場合は０
	 */
	public int GetWearID()
	{
		return mWearID;
	}

	/**
	 * ウェア（データ）の設定
	 * @param iWear 対象のウェアのデータ
	 */
	public void SetWear( Wear iWear )
	{
		mWearID = ( iWear != null ) ? iWear.ID : 0;
	}

	/**
	 * ウェア（データ）の取得
	 * @return ウェアのデータ。装備していない場合はnull
	 */
	public Wear GetWear()
	{
		return Wears.GetInstance().GetWear(GetWearID());
	}


	////////////////////////////////
	// カラー
	////////////////////////////////

	/**
	 * カラー（ＩＤ）の設定
	 * @param iCollarID カラーのＩＤ
	 */
	public void SetCollarID( int iCollarID )
	{
		// Resolved through the Collar master data like SetBoardID; the stats change only after
		// UpdateStatus.
		SetCollar(Collars.GetInstance().GetCollar(iCollarID));
	}

	/**
	 * カラー（ＩＤ）の取得
	 * @return カラーのＩＤ。装備していない場合は０
	 */
	public int GetCollarID()
	{
		return mCollarID;
	}

	/**
	 * カラー（データ）の設定
	 * @param カラーのマスターデータのパラメータ。装備していない場合はnull
	 */
	public void SetCollar( Collar iCollar )
	{
		mCollarID = ( iCollar != null ) ? iCollar.ID : 0;
	}

	/**
	 * カラー（データ）の取得
	 * @return 対象のカラー。カラーのデータ。装備していない場合はnull
	 */
	public Collar GetCollar()
	{
		return Collars.GetInstance().GetCollar(GetCollarID());
	}


	////////////////////////////////
	// ステータス
	////////////////////////////////

	/**
	 * ステータス情報を更新する
	 */
	public void UpdateStatus()
	{
		// Every parameter is reset to its default before equipment is added, so repeated calls
		// never stack contributions.
		mMinSpeed.SetBase(0.0f);
		mMinSpeed.SetRate(1.0f);

		mMaxSpeed.SetBase(0.0f);
		mMaxSpeed.SetRate(1.0f);

		mAcceleration.SetBase(0.0f);
		mAcceleration.SetRate(1.0f);

		// デフォルトは自然と停止する
		mDeceleration.SetBase(0.4f);
		mDeceleration.SetRate(1.0f);

		mTurnMaxSpeed.SetBase(0.0f);
		mTurnMaxSpeed.SetRate(1.0f);

		// Turn acceleration, turn deceleration and deceleration keep these fixed defaults; no
		// equipment adds to them.
		mTurnAcceleration.SetBase(560.0f);
		mTurnAcceleration.SetRate(1.0f);

		mTurnDeceleration.SetBase(1080.0f);
		mTurnDeceleration.SetRate(1.0f);

		// ボードのパラメーターを加算する
		Board tBoard = GetBoard();
		if (tBoard != null) {
			// Only the board adds to minimum speed; board, wear and collar each add to max speed,
			// acceleration and turn max speed.
			mMinSpeed.AddBase(tBoard.MinSpeed);
			mMinSpeed.AddRate(tBoard.MinSpeedRate);

			mMaxSpeed.AddBase(tBoard.MaxSpeed);
			mMaxSpeed.AddRate(tBoard.MaxSpeedRate);

			mAcceleration.AddBase(tBoard.Acceleration);
			mAcceleration.AddRate(tBoard.AccelerationRate);

			mTurnMaxSpeed.AddBase(tBoard.TurnSpeed);
			mTurnMaxSpeed.AddRate(tBoard.TurnSpeedRate);
		}

		// ウェアのパラメーターを加算する
		Wear tWear = GetWear();
		if (tWear != null) {
			mMaxSpeed.AddBase(tWear.MaxSpeed);
			mMaxSpeed.AddRate(tWear.MaxSpeedRate);

			mAcceleration.AddBase(tWear.Acceleration);
			mAcceleration.AddRate(tWear.AccelerationRate);

			mTurnMaxSpeed.AddBase(tWear.TurnSpeed);
			mTurnMaxSpeed.AddRate(tWear.TurnSpeedRate);
		}

		// カラーのパラメーターを加算する
		Collar tCollar = GetCollar();
		if (tCollar != null) {
			mMaxSpeed.AddBase(tCollar.MaxSpeed);
			mMaxSpeed.AddRate(tCollar.MaxSpeedRate);

			mAcceleration.AddBase(tCollar.Acceleration);
			mAcceleration.AddRate(tCollar.AccelerationRate);

			mTurnMaxSpeed.AddBase(tCollar.TurnSpeed);
			mTurnMaxSpeed.AddRate(tCollar.TurnSpeedRate);
		}

		// 内部値の更新
		mMinSpeed.Update();
		// Update runs on all seven only after every Add call, so the getters see values that
		// include the equipment.
		mMaxSpeed.Update();
		mAcceleration.Update();
		mDeceleration.Update();
		mTurnMaxSpeed.Update();
		mTurnAcceleration.Update();
		mTurnDeceleration.Update();
	}

	/**
	 * 最低移動速度を取得する
	 * @return 最低移動速度[m/s]
	 */
	public float GetMinSpeed()
	{
		// Returns the Parameter's explicit float conversion, reflecting the last UpdateStatus or
		// CopyFrom.
		return (float)mMinSpeed;
	}

	/**
	 * 最大移動速度を取得する
	 * @return 最大移動速度[m/s]
	 */
	public float GetMaxSpeed()
	{
		return (float)mMaxSpeed;
	}

	/**
	 * 加速度を取得する
	 * @return 加速度[m/s^2]
	 */
	public float GetAcceleration()
	{
		return (float)mAcceleration;
	}

	/**
	 * 減速度を取得する
	 * @return 減速度[m/s^2]
	 */
	public float GetDeceleration()
	{
		return (float)mDeceleration;
	}

	/**
	 * 最大回転速度を取得する
	 * @return 回転速度
	 */
	public float GetTurnMaxSpeed()
	{
		return (float)mTurnMaxSpeed;
	}

	/**
	 * 回転加速度を取得する
	 * @return 回転加速度[degree/sec^2]
	 */
	public float GetTurnAcceleration()
	{
		return (float)mTurnAcceleration;
	}

	/**
	 * 回転減速度を取得する
	 * @return 回転減速度[degree/sec^2]
	 */
	public float GetTurnDeceleration()
	{
		return (float)mTurnDeceleration;
	}
}
