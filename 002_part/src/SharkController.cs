/*
 * Drives a shark as a WaveRider that follows the player along the wave. Each frame, Update aims at
 * the player, runs a state machine (WAITING, APPEAR, IDLING, READY, ATTACK, then WAITING again) by
 * writing mRequestState, and moves the shark along the wave. UpdateStatus then commits a request
 * only from its allowed previous state, playing the animation, sound and menu alert level (0, 1,
 * 2) for that step. SetUp must be called to start riding the wave; mIsEnabled gates progress, so a
 * disabled shark goes from IDLING or READY back to WAITING without attacking.
 */
using UnityEngine;

/// <summary>
/// サメ制御クラス
/// </summary>
public class SharkController : WaveRider
{
	/// <summary>
	/// 正面方向への許容傾斜角度
	/// </summary>
	const float MAX_ANGLE_Z = 45f;
	
	/// <summary>
	/// 攻撃状態までにかかる待機時間
	/// </summary>
	const float MAX_SECONDS = 15f;
	
	/// <summary>
	/// ジャンプ時に表示するエフェクト
	/// </summary>
	public Transform JumpEffectResource;
	
	/// <summary>
	/// 攻撃着地時に表示するエフェクト
	/// </summary>
	public Transform SplashEffectResource;
	
	/// <summary>
	/// サメが現れ、攻撃に至るまでの時間
	/// </summary>
	public float AttackInterval;
	
	/// <summary>
	/// 加速度
	/// </summary>
	public float Acceleration;
	
	/// <summary>
	/// 攻撃開始距離
	/// </summary>
	public float AttackDistance;
	
	/// <summary>
	/// 攻撃時のボードの最大速度に加算する速度値
	/// </summary>
	public float PlayerSpeedMod;
	
	/// <summary>
	/// 攻撃時のボードの同調速度に加算する速度値
	/// </summary>
	public float AttackSpeedMod;
	
	/// <summary>
	/// 攻撃着地時の画面振動力
	/// </summary>
	public float AttackQuake;

	/// <summary>
	/// 攻撃用コライダー
	/// </summary>
	public Collider AttackCollider;

	/// <summary>
	/// サメの見た目のTransform
	/// </summary>
	private Transform mModel;
	
	/// <summary>
	/// サメの見た目のAnimation
	/// </summary>
	private Animation mAnimation;

	/// <summary>
	/// 頭のTransform（読み取り専用）
	/// </summary>
	private Transform mHead;
	
	/// <summary>
	/// このクラスのコントローラ―として有効かどうか
	/// </summary>
	private bool mIsEnabled;
	
	/// <summary>
	/// 現在の状態
	/// </summary>
	private SharkState mState;
	
	/// <summary>
	/// 要求された状態
	/// </summary>
	private SharkState mRequestState;
	
	/// <summary>
	/// 向いている方向
	/// </summary>
	private Vector3 mDirection;
	
	/// <summary>
	/// 現在の速度
	/// </summary>
	private float mSpeed;
	
	/// <summary>
	/// 一つ前の波頭との水平距離
	/// </summary>
	private float mPreviousDistance;
	
	/// <summary>
	/// 経過時間
	/// </summary>
	private float mSeconds;

	/// <summary>
	/// 攻撃に移行しているかどうか
	/// </summary>
	private bool mIsAttack;
	
	/// <summary>
	/// 着水状態に移行しているかどうか
	/// </summary>
	private bool mIsSplash;
	
	/// <summary>
	/// プレイヤーと当たり判定を行ったかどうか
	/// </summary>
	private bool mIsHit;

	/// <summary>
	/// 頭に表示しているエフェクト
	/// </summary>
	private Transform mJumpEffect;

	public SharkController()
	{
	}

	/// <summary>
	/// Hides the model and disables the attack collider, so the shark rides unseen until the
	/// WAITING timer requests APPEAR.
	/// </summary>
	public void SetUp()
	{
		// サメを波頭で走らせる
		SetUp (false);
		mIsEnabled = true;
		SetModelRender (false);
		AttackCollider . enabled = false;
		RideWave (5f);
	}

	/// <summary>
	/// 有効状態の取得
	/// </summary>
	public bool IsEnabled()
	{
		return mIsEnabled;
	}

	/// <summary>
	/// 有効状態への変更
	/// </summary>
	/// <param name="iIs">有効状態フラグ</param>
	public void SetEnabled(bool iIs)
	{
		if (iIs == mIsEnabled)
		{
			return;
		}
		
		mIsEnabled = iIs;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Awake()
	{
		base.Awake ();
		EL_ObjectLinker aLinker = GetComponent <EL_ObjectLinker>();
		mModel = aLinker.Create ();
		mAnimation = mModel.GetComponent <Animation>();
		mHead = null;
		mIsEnabled = false;
		// Starting in ATTACK with WAITING requested makes the first UpdateStatus take the WAITING
		// branch, which has no previous-state requirement: it hides the model, zeroes speed and
		// commits WAITING.
		mState = SharkState.ATTACK;
		mRequestState = SharkState.WAITING;
		mDirection = Vector3.right;
		mSpeed = 0.0f;
		mPreviousDistance = 0.0f;
		mSeconds = 0.0f;
		mIsAttack = false;
		mIsHit = false;
		mJumpEffect = null;
		
		// 各パーツのTransformを探す
		Transform[] aBones = mModel . GetComponentsInChildren <Transform>();
		// mHead stays null when the model has no bone named "head"; the jump effect is later
		// parented to it.
		foreach (Transform aBone in aBones)
		{
			if (aBone.name == "head")
			{
				mHead = aBone;
				break;
			}
		}
	}

	private void OnTriggerEnter(Collider iCollider)
	{
		// The collider is enabled only between attack animation times 0.2 and 1.2666667, and
		// mIsHit blocks repeat hits within one attack.
		if (mIsHit == true)
		{
			return;
		}

		Rigidbody aRigidbody = iCollider . attachedRigidbody;
		if (aRigidbody == null)
		{
			return;
		}

		PlayerController aPlayer = aRigidbody . GetComponent <PlayerController>();
		if (aPlayer == null)
		{
			return;
		}

		aPlayer . OnHitShark ();
		mIsHit = true;
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		WaveController aWave = GetWave ();
		if (aWave == null)
		{
			return;
		}

		Transform aTransform = GetTransform ();

		// フレームの時間
		float aDeltaTime = MainManager . GetDeltaTime ();

		// 一つ前の波頭との水平距離を見て、物理的な挙動をコントロールする。
		float aDistance = aWave.GetDistance ();

		// 現在の位置と、ターゲットの位置を取得
		Vector3 aPosition = aTransform.position;
		// With no player, the target is 2 units ahead along mDirection and aSpeedMax stays 0, so
		// speed is clamped to the range -2 to 0.
		Vector3 aTargetPosition = aPosition + (mDirection * 2f);
		float aPlayerSpeed = 0f;
		float aSpeedMax = 0f;
		PlayerController aPlayer = MainManager . GetPlayer ();
		if (aPlayer != null)
		{
			aTargetPosition = aPlayer.GetTransform().position;
			aPlayerSpeed = aPlayer.GetBoard().GetVelocity().x;
			aSpeedMax = aPlayer.GetBoard().GetSpeedMax() + PlayerSpeedMod;
		}
		Vector3 aDiff = aTargetPosition - aPosition;
		
		// 状態ごとの処理
		if (mState == SharkState.WAITING)
		{
			// プレイヤーが移動している時
			if (mIsEnabled == true)
			{
				mSeconds += aDeltaTime;
				if (mSeconds >= AttackInterval)
				{
					// 出現には関係ない横位置調整
					mSeconds = 0f;
					mRequestState = SharkState.APPEAR;
					// This change to aPosition is written back at the assignment after the move,
					// so the shark appears 10 units behind the target on x.
					aPosition.x = aTargetPosition.x - 10f;
				}
			}
		}
		
		else if (mState == SharkState.APPEAR)
		{
			if (mAnimation.isPlaying == false)
			{	// アニメーション再生終了
				mRequestState = SharkState.IDLING;
			}
		}
		
		else if (mState == SharkState.IDLING)
		{
			if (mIsEnabled == true)
			{
				// ボードの速度と同調する。
				if (mSpeed >= (aPlayerSpeed - AttackSpeedMod) && mSpeed <= (aPlayerSpeed + AttackSpeedMod))
				{
					float aSqrDistance = aDiff . sqrMagnitude;
					// 近距離なら
					if (aSqrDistance <= (AttackDistance * AttackDistance))
					{
						mRequestState = SharkState.READY;
					}
				}
			}
			else
			{
				// A disabled shark skips the speed and distance checks; READY then sends it back
				// to WAITING instead of into ATTACK.
				mRequestState = SharkState.READY;
			}
		}
		
		// 攻撃時
		else if (mState == SharkState.READY)
		{
			if (!mAnimation.isPlaying)
			{
				if (mIsEnabled == true)
				{
					mRequestState = SharkState.ATTACK;
					// ATTACK skips the speed control below, so this initial speed of player speed
					// plus 4 holds for the whole leap.
					mSpeed = aPlayerSpeed + 4f;	// 初速度設定
				}
				else
				{
					mRequestState = SharkState.WAITING;
				}
			}
		}
		
		else if (mState == SharkState.ATTACK)
		{
			// Animation time thresholds drive the attack: at 0.2 the quake, collider and hit sound
			// fire; at 1.2666667 the collider turns off and the splash spawns; when playback ends
			// the shark returns to WAITING.
			float aTime = mAnimation["Attack_000"].time;
			if (mIsAttack == false)
			{
				if (aTime >= 0.2f)
				{
					CameraController.GetInstance ().Quake (QuakeType . SINE, AttackQuake, 1.2f);
					AttackCollider . enabled = true;
					SoundManager . Play (SE . SHARK_HIT);
					mIsAttack = true;
				}
			}
			else if (mIsSplash == false)
			{
				if (aTime >= 1.2666667f)
				{
					AttackCollider . enabled = false;
					SceneManager.InstantiateOnScene<Transform>(SplashEffectResource, aPosition, GetRotation ());
					mIsSplash = true;
				}
			}
			else if (mAnimation.isPlaying == false)
			{
				mRequestState = SharkState.WAITING;
			}
		}
		
		Vector3 aMove = mDirection * (mSpeed * aDeltaTime);
		if (mState != SharkState.ATTACK)
		{
			// 横の速度制御
			mSpeed += ((aDiff.x - (mSpeed * 0.2f)) > 0f ? Acceleration : -Acceleration) * aDeltaTime;
			mSpeed = Mathf.Clamp (mSpeed, -2f, aSpeedMax);

			// 追跡して横向きすーいす
			aMove.z = (aTargetPosition.z - aPosition.z) * aDeltaTime;
		}

		aPosition.x += aMove.x;
		// Adds the frame's change in distance to the previous wave crest. Example: if the distance
		// grows from 3 to 4, x shifts by -1.
		aPosition.x += (mPreviousDistance - aDistance);
		aTransform.position = aPosition;
		
		// 波に乗らせる
		Move (aMove);
		mPreviousDistance = aDistance;

		UpdateTransform ();

		// When the wave tilts the shark more than 45 degrees from up, the z step is reversed and
		// pushed 0.05 further, and the move is redone.
		if (Vector3 . Angle (Vector3 . up, GetRotation () * Vector3 . up) > MAX_ANGLE_Z)
		{
			aMove.z *= -1f;
			aMove.z -= 0.05f;
			Move (aMove);
			UpdateTransform ();
		}

		aTransform.position = GetPosition ();
		// The 90 degree yaw turns the model to face across the wave rotation returned by
		// GetRotation.
		aTransform.rotation = GetRotation () * Quaternion.Euler (0f, 90f, 0f);

		// 状態切り替え
		UpdateStatus ();
	}
	

	private void UpdateStatus()
	{
		bool aIsChange = false;
		// A request from a state that is not allowed leaves mState unchanged, so it stays pending
		// and is retried every frame.
		if (mRequestState != mState)
		{
			Menu_Main aMenuComponent = MainManager . GetMainMenu ();
			if (mRequestState == SharkState.WAITING)
			{
				if (mJumpEffect != null)
				{
					Destroy (mJumpEffect.gameObject);
					mJumpEffect = null;
				}

				if (aMenuComponent != null)
				{
					aMenuComponent . SetSharkAlertLevel (0);
				}
				
				SetModelRender(false);
				mSpeed = 0f;
				aIsChange = true;
			}

			else if (mRequestState == SharkState.APPEAR)
			{
				// The model is shown before the WAITING check, so an APPEAR request from any other
				// state makes the shark visible without committing the change.
				SetModelRender(true);
				if (mState == SharkState.WAITING)
				{
					if (aMenuComponent != null)
					{
						aMenuComponent . SetSharkAlertLevel (1);
					}

					mAnimation.Play("Up_000");
					SoundManager.Play(SE . SHARK_APPEAR);
					aIsChange = true;
				}
			}

			else if (mRequestState == SharkState.IDLING)
			{
				if (mState == SharkState.APPEAR)
				{
					mAnimation.Play("Swim_000");
					aIsChange = true;
				}
			}

			else if (mRequestState == SharkState.READY)
			{
				if (mState == SharkState.IDLING)
				{
					if (aMenuComponent != null)
					{
						aMenuComponent . SetSharkAlertLevel (2);
					}
					mAnimation.CrossFade("Down_000", 0.3f);
					SoundManager.Play(SE . SHARK_READY);
					aIsChange = true;
				}
			}

			else if (mRequestState == SharkState.ATTACK)
			{
				if (mState == SharkState.READY)
				{
					mAnimation.Play("Attack_000");
					mIsAttack = false;
					mIsSplash = false;
					mIsHit = false;
					aIsChange = true;
					// The jump effect follows the head during the leap and is destroyed in the
					// WAITING branch.
					mJumpEffect = SceneManager.InstantiateOnScene<Transform>(JumpEffectResource, mHead);
				}
			}
		}
		
		if (aIsChange)
		{
			mState = mRequestState;
		}
	}

	public void SetModelRender(bool iIs)
	{
		// 各レンダラの有効状態を切り替える
		Renderer[] aRenderers = mModel . GetComponentsInChildren <Renderer>();
		foreach (Renderer aRenderer in aRenderers)
		{
			aRenderer.enabled = iIs;
		}
	}
}
