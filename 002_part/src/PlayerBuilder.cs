/*
 * Builds the visible player from equipment IDs by instantiating wear, board and collar prefabs
 * from master data and parenting them under this object. The selection is kept apart from the
 * Player model until Commit writes it back or Revert reloads it. The wear model carries the collar
 * locator, the first child whose name ends in _Spine1, so the collar is detached before the wear
 * is destroyed and then reattached. Each successful build reapplies the visibility flag to child
 * renderers and raises OnUpdated.
 */
using UnityEngine;

/**
 * プレイヤー生成器
 */
[RequireComponent(typeof(MotionController))]
public class PlayerBuilder : MonoBehaviour
{
	////////////////////////////////
	// 定数定義
	////////////////////////////////

	private const string LOCATOR_SUFFIX_COLLAR = "_Spine1";


	////////////////////////////////
	// 属性
	////////////////////////////////

	private Transform mTransform;     // 自身のトランスフォーム
	/// <summary>
	/// Set to this object's transform in Awake until SetBoardLocator supplies another parent.
	/// </summary>
	private Transform mBoardLocator;  // ボードロケータ
	private MotionController mMotion; // モーション制御

	private Player mPlayer; // 対象のプレイヤーモデル
	/// <summary>
	/// Cached flag that is reapplied with force after each new part, so fresh instances follow it.
	/// </summary>
	private bool   mIsVisible;

	// プレイヤーモデル
	private int       mWearID;       // ウェアＩＤ
	private Transform mModel;        // プレイヤーモデル
	/// <summary>
	/// Belongs to the current wear model; null while no model exists, in which case a collar is
	/// attached without a parent.
	/// </summary>
	private Transform mCollarLocator; // カラーロケータ

	// ボードデータ
	private int mBoardID;    // ボードＩＤ
	private Transform mBoard; // ボード

	// カラーデータ
	private int mCollarID;    // カラーＩＤ
	private Transform mCollar; // カラー

	/// <summary>
	/// Starts with an empty handler, so Invoke needs no null check.
	/// </summary>
	public event EL_Event<PlayerBuilder> OnUpdated = (a) => {};


	////////////////////////////////
	// 初期化
	////////////////////////////////

	/**
	 * 初期化
	 */
	private void Awake()
	{
		mTransform = transform;
		mBoardLocator = mTransform;
		mMotion = GetComponent<MotionController>();
		mPlayer = null;
		mIsVisible = true;

		mWearID = 0;
		mModel = null;
		mCollarLocator = null;

		mBoardID = 0;
		mBoard = null;

		mCollarID = 0;
		mCollar = null;
	}


	////////////////////////////////
	// 操作
	////////////////////////////////

	/**
	 * 自身のトランスフォームの取得
	 */
	public Transform GetTransform()
	{
		return mTransform;
	}

	/**
	 * モーションの取得
	 */
	public MotionController GetMotion()
	{
		return mMotion;
	}

	/**
	 * プレイヤー
	 */
	public void SetPlayer( Player iPlayer )
	{
		mPlayer = iPlayer;
	}

	/**
	 * プレイヤー
	 */
	public Player GetPlayer()
	{
		return mPlayer;
	}

	/**
	 * ボードロケータ
	 */
	public void SetBoardLocator( Transform iLocator )
	{
		mBoardLocator = iLocator;
	}

	/**
	 * プレイヤーモデル
	 */
	public Transform GetModel()
	{
		return mModel;
	}

	/**
	 * モデルの表示/非表示
	 */
	public void SetVisible( bool iIs )
	{
		SetVisible(iIs, false);
	}

	/**
	 * モデルの表示/非表示
	 */
	private void SetVisible( bool iIs, bool iForce )
	{
		// Skips the renderer walk when nothing would change; the forced form is used after
		// instantiating a part.
		if (!iForce && (iIs == mIsVisible)) { return; }

		// Only renderers under this transform are switched, so parts parented under a board
		// locator outside it keep their state.
		Renderer[] tRenderers = mTransform.GetComponentsInChildren<Renderer>();
		foreach (Renderer tRenderer in tRenderers) {
			tRenderer.enabled = iIs;
		}

		mIsVisible = iIs;
	}

	/**
	 * 確定
	 */
	public void Commit()
	{
		// プレイヤーが指定されていればプレイヤー情報を更新する
		if (mPlayer != null) {
			// These Player setters resolve IDs through master data but do not recompute stats;
			// UpdateStatus is needed afterwards for the speeds to reflect the change.
			mPlayer.SetWearID(mWearID);
			mPlayer.SetBoardID(mBoardID);
			mPlayer.SetCollarID(mCollarID);
		}
	}

	/**
	 * 元に戻す
	 */
	public void Revert()
	{
		if (mPlayer != null) {
			// Wear is set first so that a new model's collar locator already exists when the
			// collar is handled.
			SetWear(mPlayer.GetWearID());
			SetBoard(mPlayer.GetBoardID());
			SetCollar(mPlayer.GetCollarID());
		} else {
			SetWear(0);
			SetBoard(0);
			SetCollar(0);
		}
	}

	/**
	 * ウェアの設定
	 */
	public void SetWear( int iID )
	{
		SetWear(iID, false);
	}

	/**
	 * ウェアの設定
	 */
	private void SetWear( int iID, bool iForce )
	{
		// The public overload always passes false, so reselecting the current ID does nothing.
		if (!iForce && (iID == mWearID)) { return; }

		// 以前のウェアを破壊する
		if (mModel != null) {
			// カラーの解除
			if (mCollar != null) {
				// Detaching keeps the collar alive, since destroying the model would also destroy
				// its children.
				mCollar.parent = null;
			}

			// ウェアの破壊
			mMotion.BackUp();
			// BackUp runs before the model is destroyed; SetUp below gives the motion controller
			// the new model's Animation.
			Destroy(mModel.gameObject);
			mModel = null;
			mCollarLocator = null;
		}

		// ウェアの初期化
		mWearID = 0;

		// マスターデータからウェアのデータを取得する
		Wear tWear = Wears.GetInstance().GetWear(iID);
		// An unresolved ID leaves mWearID at 0 with no model, and OnUpdated is not raised.
		if (tWear == null) {
			return;
		}

		// IDを設定する
		mWearID = tWear.ID;

		// リソースの取得
		Transform tResource = tWear.GetResource<Transform>();
		// A resolved ID without a resource keeps the ID but builds nothing and raises nothing.
		if (tResource == null) {
			return;
		}

		// モデルの生成
		mModel = SceneManager.InstantiateOnScene(tResource);
		mMotion.SetUp(mModel.GetComponentInChildren<Animation>());

		// トランスフォームを追加
		AttachTransform(mTransform, mModel);

		// カラー用のロケータ
		Transform[] tTransforms = mModel.GetComponentsInChildren<Transform>();
		foreach (Transform tTransform in tTransforms) {
			// The first matching name wins; if none matches, the locator stays null.
			if (!IsSuffix(tTransform.name, LOCATOR_SUFFIX_COLLAR)) { continue; }
			mCollarLocator = tTransform;
			break;
		}

		// カラーの適用
		if (mCollar != null) {
			// Reattaches the collar that was detached above to the new model's locator.
			AttachTransform(mCollarLocator, mCollar);
		}

		// 表示状態の復元
		SetVisible(mIsVisible, true);

		// Raised only after a model was actually instantiated.
		OnUpdated.Invoke(this);
	}

	/**
	 * ボードの設定
	 */
	public void SetBoard( int iID )
	{
		SetBoard(iID, false);
	}

	/**
	 * ボードの設定
	 */
	private void SetBoard( int iID, bool iForce )
	{
		// Same no-op rule as SetWear; the board has no dependents, so it is simply destroyed.
		if (!iForce && (iID == mBoardID)) { return; }

		// 以前のボードを破壊する
		if (mBoard != null) {
			Destroy(mBoard.gameObject);
			mBoard = null;
		}

		// ボードの初期化
		mBoardID = 0;

		// マスターデータからボードのデータを取得する
		Board tBoard = Boards.GetInstance().GetBoard(iID);
		if (tBoard == null) {
			return;
		}

		// IDを設定する
		mBoardID = tBoard.ID;

		// リソースの取得
		Transform tResource = tBoard.GetResource<Transform>();
		if (tResource == null) {
			return;
		}

		// ボードの生成
		mBoard = SceneManager.InstantiateOnScene(tResource);
		AttachTransform(mBoardLocator, mBoard);

		// 表示状態の復元
		SetVisible(mIsVisible, true);

		OnUpdated.Invoke(this);
	}

	/**
	 * カラーの設定
	 */
	public void SetCollar( int iID )
	{
		SetCollar(iID, false);
	}

	/**
	 * カラーの設定
	 */
	private void SetCollar( int iID, bool iForce )
	{
		if (!iForce && (iID == mCollarID)) { return; }

		// 以前のカラーを破壊する
		if (mCollar != null) {
			Destroy(mCollar.gameObject);
			mCollar = null;
		}

		// カラーの初期化
		mCollarID = 0;

		// マスターデータからカラーのデータを取得する
		Collar tCollar = Collars.GetInstance().GetCollar(iID);
		if (tCollar == null) {
			return;
		}

		// IDを設定する
		mCollarID = tCollar.ID;

		// リソースの取得
		Transform tResource = tCollar.GetResource<Transform>();
		if (tResource == null) {
			return;
		}

		// カラーの生成
		mCollar = SceneManager.InstantiateOnScene(tResource);
		// Without a wear model the locator is null, and the collar stays unparented until a later
		// SetWear reattaches it.
		AttachTransform(mCollarLocator, mCollar);

		// 表示状態の復元
		SetVisible(mIsVisible, true);

		OnUpdated.Invoke(this);
	}

	/**
	 * トランスフォームを割り当てる
	 */
	private void AttachTransform( Transform iParent, Transform iChild )
	{
		// The local pose is reset so the part sits exactly on its parent.
		iChild.parent = iParent;
		iChild.localPosition = Vector3.zero;
		iChild.localRotation = Quaternion.identity;
		iChild.localScale = Vector3.one;

		// レイヤーの設定
		int tLayer = (iParent != null) ? iParent.gameObject.layer : this.gameObject.layer;
		Transform[] tTransforms = iChild.GetComponentsInChildren<Transform>();
		foreach (Transform tTransform in tTransforms) {
			tTransform.gameObject.layer = tLayer;
		}
	}

	/**
	 * 文字列の終端の判定
	 * @param iName   確認対象の文字列
	 * @param iSuffix 調べる文字群
	 * @return true:終端と一致する false:終端と一致しない
	 */
	private static bool IsSuffix( string iName, string iSuffix )
	{
		// Example: "Hips_Spine1" has 11 characters and the suffix has 7, so the start index is 4
		// and Substring gives "_Spine1", a match. A name shorter than the suffix returns false
		// before Substring could throw.
		int tLengthName = iName.Length;
		int tLengthSuffix = iSuffix.Length;

		if (tLengthName < tLengthSuffix) { return false; }

		int tStartIndex = tLengthName - tLengthSuffix;
		string tResult = iName.Substring(tStartIndex);

		// The == comparison is ordinal and case-sensitive, so "_spine1" does not match.
		return (tResult == iSuffix);
	}
}
