/*
 * Drives the player character riding a board on the wave: SetUp spawns the board, parents the
 * player under the board's locator and starts in PADDLING. State changes go through a two-step
 * scheme: ChangeState only writes mRequestState, and UpdateState copies it into mCurrentState at
 * the end of each Update. Each unpaused, playing frame moves through a fixed order. It first turns
 * motion timing and turn input into requests, then advances the board and records trick data while
 * airborne. It then checks the failure rules and updates the turn effects, the trick UI and the
 * wave alert. Last, it cross-fades the animation, switches camera presets and commits the state.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerBuilder))]
public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// Upper bound used when wrapping the per-frame angle change into the range -180..180 degrees.
	/// </summary>
	private const float	TURN_BOTTOM		= 180.0f;
	private const float	TURN_LEFT_POINT	= 270.0f;
	private const float	TURN_RIGHT_POINT= 90.0f;
	/// <summary>
	/// Largest angle in degrees allowed between the XY velocity before this frame's board update
	/// and the XY velocity on landing.
	/// </summary>
	private const float LANDING_ANGLE	= 42.0f;
	private const float GROUND_Y		= 0.0f;
	/// <summary>
	/// Scaled by wave height: with a height of 2, riding fails once the board's z is at or below
	/// -5.8.
	/// </summary>
	public	const float UNDER_Z			= -2.9f;
	/// <summary>
	/// Limit on the ride line's animation time; reaching it fails the ride, and the wave alert
	/// levels are measured against it.
	/// </summary>
	public	const float WAVE_LINE_SECONDS_LIMIT	= 15.0f;

	private const string BOARD_RESOURCE_PATH	= "Objects/Board";

	public	Vector3 	StartPoint;
	public	float		InitialAngle;
	public	float		InitialSpeed;
	public	CameraSettings	Camera_Base;
	public	CameraSettings	Camera_Paddling;
	public	CameraSettings	Camera_JumpUp;
	public	CameraSettings	Camera_JumpDown;
	public	CameraSettings	Camera_TubeRide;
	public	CameraSettings	Camera_Failed;
	
	private Transform				mTransform;
	private Player					mPlayer;
	private BoardController			mBoard;
	private PlayerBuilder			mBuilder;
	private MotionController		mMotion;
	/// <summary>
	/// mRequestState is what the current frame asks for; mCurrentState is what UpdateState last
	/// committed, so both differ for at most one frame.
	/// </summary>
	private PlayerState				mRequestState;
	private PlayerState				mCurrentState;
	private bool					mIsStart;
	private bool					mIsTubeRide;
	private bool					mIsJumpUp;
	private bool					mIsJumpDown;
	/// <summary>
	/// Sum of absolute per-frame angle changes during the current jump; reset to zero whenever the
	/// board rides the wave.
	/// </summary>
	private float					mTurnAngle;
	/// <summary>
	/// World y of the board on the first airborne frame; jump height is measured from it.
	/// </summary>
	private float					mJumpHeightBase;
	private float					mJumpHeight;
	/// <summary>
	/// Turn light effect, alive only while mTurnAngle is above zero.
	/// </summary>
	private Transform				mTurnLight;
	private Sound					mTurnSE;
	/// <summary>
	/// Set once the fall splash has been spawned, so it appears only once.
	/// </summary>
	private bool					mIsFailedSplash;
	
	public void SetUp()
	{
		SetUp( Player.GetMyself() );
	}
	
	/// <summary>
	/// Needs Awake to have run, since it uses mTransform and mBuilder. The board is spawned under
	/// the player's current parent before the player is moved onto the board's locator.
	/// </summary>
	public void SetUp( Player iPlayer )
	{
		mPlayer = iPlayer;

		BoardController tPrefab = (BoardController)Resources.Load(BOARD_RESOURCE_PATH, typeof(BoardController));
		mBoard = SceneManager.InstantiateOnScene( tPrefab, mTransform.parent );
		tPrefab = null;

		Transform tLocator = mBoard.GetTransform();
		
		// ボードの初期設定
		mBoard.SetUp();
		// The board is advanced by UpdateBoard from Update instead; auto update is switched back
		// on only when a failure state is committed.
		mBoard.SetAutoUpdate(false);
		
		// プレイヤーのデータ反映
		mTransform.parent = tLocator;
		mTransform.localPosition = Vector3.zero;
		mTransform.localRotation = Quaternion.identity;
		
		mMotion = mBuilder.GetMotion();
		
		// ビルドアップ
		mBuilder.SetPlayer(mPlayer);
		mBuilder.SetBoardLocator(mBoard.GetTransform());
		mBuilder.Revert();
		
		mMotion.Play("IdleShop_001");

		// 位置調整
		WaveController tWave = MainManager.GetWave();
		// The start point is scaled by wave height and raised by 0.2: StartPoint (0,1,0) with
		// height 3 gives (0,3.2,0).
		tLocator.localPosition = StartPoint * tWave.GetHeight() + Vector3.up * 0.2f;

		mTurnAngle = 0.0f;
		mJumpHeightBase = 0.0f;
		mJumpHeight = 0.0f;
		
		// Must precede UpdateStatus, which reads mRequestState to pin both speed limits to zero
		// while paddling.
		ChangeState( PlayerState.PADDLING );
		UpdateStatus();
		
		mBoard.RideWave(1.0f);
		mBoard.SetAngle( InitialAngle );
		mBoard.SetSpeed( InitialSpeed );
	}
	
	/// <summary>
	/// Recomputes every board limit from the player's stats and the current stage; returns early
	/// without a player.
	/// </summary>
	public void UpdateStatus()
	{
		if ( mPlayer == null )
		{
			return;
		}
		
		mPlayer.UpdateStatus();
		
		// While PADDLING is requested, min and max speed are both 0; after take-off the player's
		// own limits apply.
		bool tIsInitial = ( mRequestState == PlayerState.PADDLING );
		
		Stage	tStage	= Stages.GetInstance().GetCurrentStage();
		
		mBoard.SetSpeedMin( tIsInitial ? 0.0f : mPlayer.GetMinSpeed() );
		mBoard.SetSpeedMax( tIsInitial ? 0.0f : mPlayer.GetMaxSpeed() );
		
		// ステージによる加減速の補正
		mBoard.SetAcceleration( mPlayer.GetAcceleration()	* tStage.AccelerationPlus );
		mBoard.SetDeceleration( mPlayer.GetDeceleration()	* tStage.AccelerationMinus );
		
		mBoard.SetTurnSpeedMax( mPlayer.GetTurnMaxSpeed() );
		mBoard.SetTurnAcceleration( mPlayer.GetTurnAcceleration() );
		mBoard.SetTurnDeceleration( mPlayer.GetTurnDeceleration() );
	}
	
	public Transform GetTransform(){ return mTransform; }
	public Player GetPlayer(){ return mPlayer; }
	public BoardController GetBoard(){ return mBoard; }
	public PlayerBuilder GetBuilder(){ return mBuilder; }
	public MotionController GetMotion(){ return mMotion; }
	public PlayerState GetRequestState(){ return mRequestState; }
	public PlayerState GetCurrentState(){ return mCurrentState; }
	
	public bool IsStart(){ return mIsStart; }
	public bool IsTubeRide(){ return mIsTubeRide; }
	public bool IsJump(){ return mIsJumpUp || mIsJumpDown; }
	
	/// <summary>
	/// Turn input is forced off when not turnable, so passing true during paddling still clears the
	/// board's flag.
	/// </summary>
	public void SetTurnLeft( bool iIs ){ mBoard.SetTurnLeft( IsTurnable() && iIs ); }
	public bool IsTurnLeft(){ return mBoard.IsTurnLeft(); }
	public void SetTurnRight( bool iIs ){ mBoard.SetTurnRight( IsTurnable() && iIs ); }
	public bool IsTurnRight(){ return mBoard.IsTurnRight(); }
	
	public float GetTurnAngle(){ return mTurnAngle; }
	public float GetJumpHeight(){ return mJumpHeight; }
	
	public bool IsFailedRequest()
	{
		if ( mRequestState == PlayerState.FAILED_RIDE )
		{
			return true;
		}
		if ( mRequestState == PlayerState.FAILED )
		{
			return true;
		}
		return false;
	}

	public bool IsFailed()
	{
		if ( mCurrentState == PlayerState.FAILED_RIDE )
		{
			return true;
		}
		if ( mCurrentState == PlayerState.FAILED )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// False during PADDLING, TAKE_OFF, STUMBLE or either committed failure state; checked against
	/// the committed state, not the request.
	/// </summary>
	public bool IsTurnable()
	{
		if ( mCurrentState == PlayerState.PADDLING )
		{
			return false;
		}
		if ( mCurrentState == PlayerState.TAKE_OFF )
		{
			return false;
		}
		if ( mCurrentState == PlayerState.STUMBLE )
		{
			return false;
		}
		
		if ( IsFailed() )
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns false when the request is refused. Neutral and turn requests cannot replace a
	/// requested PADDLING or failure, and STUMBLE cannot replace a failure. Every other state,
	/// including both failure states, is always accepted.
	/// </summary>
	public bool ChangeState( PlayerState iState )
	{
		if ( iState == PlayerState.NONE		||
			 iState == PlayerState.TURN_LEFT	||
			 iState == PlayerState.TURN_RIGHT	)
		{
			if ( mRequestState == PlayerState.PADDLING )
			{
				return false;
			}
			if ( IsFailedRequest() )
			{
				return false;
			}
		}
		if ( iState == PlayerState.STUMBLE && IsFailedRequest() )
		{
			return false;
		}
		
		mRequestState = iState;
		return true;
	}
	
	/// <summary>
	/// Speed drops but is clamped at the minimum: speed 12, loss 5, min 4 gives 7, while speed 6
	/// gives 4. Reaching the minimum while riding then triggers FAILED_RIDE in Update.
	/// </summary>
	public void OnHitObstruct( float iDownSpeed )
	{
		mBoard.SetSpeed( Mathf.Max( mBoard.GetSpeed() - iDownSpeed, mBoard.GetSpeedMin() ) );
		ChangeState( PlayerState.STUMBLE );
		
		SoundManager.Play( SE.ON_HIT );
	}
	
	public void OnHitShark()
	{
		ChangeState( PlayerState.FAILED_RIDE );
	}
	
	private void Awake()
	{
		mTransform = transform;
		
		mPlayer = null;
		mBoard = null;
		mBuilder = GetComponent< PlayerBuilder >();
		mMotion = null;
		
		mRequestState = PlayerState.NONE;
		mCurrentState = PlayerState.NONE;
		mIsStart = false;
		
		mIsTubeRide = false;
		mIsJumpUp = false;
		mIsJumpDown = false;
		mTurnAngle = 0.0f;
		mJumpHeightBase = 0.0f;
		mJumpHeight = 0.0f;
		mTurnLight = null;
		mTurnSE = null;
		
		mIsFailedSplash = false;
	}
	
	/// <summary>
	/// Stops the looping turn sound so its handle does not outlive the player.
	/// </summary>
	private void OnDestroy()
	{
		if ( mTurnSE != null )
		{
			mTurnSE.Destroy();
			mTurnSE = null;
		}
	}
	
	/// <summary>
	/// Step order matters. Requests are made first, the board moves next, failure rules read the
	/// moved board, and UpdateState runs last to commit.
	/// </summary>
	private void Update()
	{
		// 気をつけて動かすこと
		
		if ( MainManager.IsPause() )
		{
			return;
		}
		
		// Once the fall motion's time reaches 0.6666667, a splash spawns at the player and the
		// model is hidden, once per failure.
		if ( mCurrentState == PlayerState.FAILED_RIDE &&
			 !mIsFailedSplash &&
			 mMotion.GetTime() >= 0.6666667f )
		{
			Transform tTransform = GetTransform();
			Transform tPrefab = (Transform)Resources.Load( "Objects/FailedSplash", typeof( Transform ) );
			SceneManager.InstantiateOnScene( tPrefab, tTransform.position, tTransform.rotation );
			tPrefab = null;
			mIsFailedSplash = true;
			mBuilder.SetVisible( false );
		}
		
		Menu_Main tMenu = MainManager.GetMainMenu();
		// Outside play, the alert is cleared and the board is not advanced.
		if ( !MainManager.IsPlaying() )
		{
			if ( tMenu != null )
			{
				tMenu.SetWaveAlertLevel( 0 );
			}
			return;
		}
		
		if ( mCurrentState == PlayerState.PADDLING )
		{
			// 2秒経ったら離陸!
			if ( mMotion.GetTime() >= 2.0f )
			{
				ChangeState( PlayerState.TAKE_OFF );
				UpdateStatus();
				mBoard.SetSpeed( InitialSpeed );
			}
		}
		else if ( mCurrentState == PlayerState.TAKE_OFF )
		{
			// 立ち上がりモーション終わったら
			if ( !mMotion.IsPlaying() )
			{
				ChangeState( PlayerState.NONE );
				mIsStart = true;
			}
		}
		else if ( mCurrentState == PlayerState.STUMBLE )
		{
			if ( !mMotion.IsPlaying( 0.1f ) )
			{
				ChangeState( PlayerState.NONE );
			}
		}
		else if ( mRequestState != PlayerState.STUMBLE )
		{
			// 左右のキーが入っていなければ、ニュートラルに
			if ( IsTurnLeft() == IsTurnRight() )
			{
				ChangeState( PlayerState.NONE );
			}
			// 左が入っていたら左を向けろ
			else if ( IsTurnLeft() )
			{
				ChangeState( PlayerState.TURN_LEFT );
			}
			// 右が入っていたら右を向けろ
			else if ( IsTurnRight() )
			{
				ChangeState( PlayerState.TURN_RIGHT );
			}
		}
		
		WaveController	tWave = MainManager.GetWave();
		
		// ランオーバーをキャンセルするため、処理前に現在の状態を記憶しておく
		float	tDistance			= tWave.GetDistance();
		float	tBoardAngle			= mBoard.GetAngle();
		Vector3	tBoardVelocity		= mBoard.GetVelocity();
		
		mBoard.UpdateBoard( true );

		if ( !mIsStart )
		{
			tWave.SetDistance( tDistance );
		}
		
		Vector3	tPosition = mBoard.GetTransform().position;
		
		// トリック
		if ( mBoard.IsRide() )
		{
			mTurnAngle = 0.0f;
			mJumpHeightBase = 0.0f;
			mJumpHeight = 0.0f;
		}
		else
		{
			// IsJump still holds the previous frame's flags, so this runs only on the first
			// airborne frame: it records the base height, picks the jump sound by speed above 10
			// and starts the trick.
			if ( !IsJump() )
			{
				SoundManager.Play( ( mBoard.GetSpeed() > 10.0f ) ? SE.ON_JUMP : SE.ON_JUMP_LOW );
				mJumpHeightBase = tPosition.y;
				
				if ( tMenu != null )
				{
					tMenu.StartTrick( this );
				}
			}
			float	tJumpHeight = tPosition.y - mJumpHeightBase;
			if ( tJumpHeight > mJumpHeight )
			{
				mJumpHeight = tJumpHeight;
			}
			float tAngle = mBoard.GetAngle();
			// The delta is wrapped so crossing 0/360 counts as a small turn: 350 to 10 gives -340,
			// then +360 gives 20. 10 to 350 gives 340, then -360 gives -20, adding 20.
			float tTurnAngle = tAngle - tBoardAngle;
			if ( tTurnAngle > TURN_BOTTOM )
			{
				tTurnAngle -= 360.0f;
			}
			if ( tTurnAngle < -180.0f )
			{
				tTurnAngle += 360.0f;
			}
			mTurnAngle += Mathf.Abs( tTurnAngle );
		}
		
		// 着地したか
		bool tLanding = IsJump() && mBoard.IsRide();
		
		WaveLine tLine = mBoard.GetRideLine();

		float	tTime = tLine.GetAnimationTime();

		// Failure rules are skipped before take-off ends and once a failure is already requested.
		if ( mRequestState != PlayerState.PADDLING &&
			 mRequestState != PlayerState.TAKE_OFF &&
			 !IsFailedRequest() )
		{
			if ( !IsJump() )
			{
				// 速度が最低まで落ちた
				if ( mBoard.GetSpeed() <= mBoard.GetSpeedMin() )
				{
					ChangeState( PlayerState.FAILED_RIDE );
				}
				// 一定時間以上波線上で停止した
				else if ( tTime >= WAVE_LINE_SECONDS_LIMIT )
				{
					ChangeState( PlayerState.FAILED_RIDE );
				}
				// 波より下に来たら失敗
				else if ( tPosition.z <= UNDER_Z * tWave.GetHeight() )
				{
					ChangeState( PlayerState.FAILED_RIDE );
				}
				// 裏返ったら失敗
				else if ( ( mBoard.GetRotation() * Vector3.up ).y < -0.6f )
				{
					mBoard.SetFallRequest( true );
					ChangeState( PlayerState.FAILED );
				}
			}
			else
			{
				// 波線の終点を取得する
				WaveNode[] tNodes = tLine.GetNodes();
				WaveNode tNode = tNodes[ tNodes.Length - 1 ];
				Vector3 tNodePosition = tNode.GetTransform().position;
				
				if ( tPosition.y < tNodePosition.y )
				{
					// 地面より下に落ちたら失敗
					if ( tPosition.y < GROUND_Y )
					{
						ChangeState( PlayerState.FAILED );
					}
					// 波の終点より奥に出たら失敗
					else if ( tPosition.z > tNodePosition.z )
					{
						ChangeState( PlayerState.FAILED );
					}
					// 波を見失ったときは終了
					else if ( tLine.GetAnimationTime() >= WAVE_LINE_SECONDS_LIMIT )
					{
						ChangeState( PlayerState.FAILED );
					}
				}
			}
			
			// 着地の向きが悪ければ失敗
			if ( !IsFailedRequest() && tLanding )
			{
				SoundManager.Play( SE.ON_LANDING );
				Vector3	tFrom = mBoard.GetVelocity();
				tFrom.z = 0.0f;
				tFrom.Normalize();
				tBoardVelocity.z = 0.0f;
				tBoardVelocity.Normalize();
				if ( tFrom.y > 0.0f || Vector3.Angle( tBoardVelocity, tFrom ) > LANDING_ANGLE )
				{
					ChangeState( PlayerState.FAILED_RIDE );
				}
			}
		}
		
		// ターンエフェクトチェック
		if ( mTurnAngle > 0.0f )
		{
			if ( mTurnLight == null )
			{
				Transform tPrefab = (Transform)Resources.Load( "Objects/TurnLight", typeof( Transform ) );
				mTurnLight = SceneManager.InstantiateOnScene< Transform >( tPrefab, mBoard.GetTransform() );
				tPrefab = null;
			}
			// The turn sound plays only while a turn state is committed, and is stopped otherwise.
			if ( mCurrentState == PlayerState.TURN_LEFT ||
				 mCurrentState == PlayerState.TURN_RIGHT )
			{
				if ( mTurnSE == null )
				{
					mTurnSE = SoundManager.PlayGetSound( SE.ON_TURN );
				}
			}
			else if ( mTurnSE != null )
			{
				mTurnSE.Destroy();
				mTurnSE = null;
			}
			ParticleSystem tParticle = mTurnLight.GetComponentInChildren< ParticleSystem >();
			if ( tParticle != null )
			{
				tParticle.emissionRate = mTurnAngle * 0.2f;
			}
		}
		else if ( mTurnAngle <= 0.0f )
		{
			if ( mTurnLight != null )
			{
				Destroy( mTurnLight.gameObject );
				mTurnLight = null;
				// 失敗してたらバーストは出さない
				if ( !IsFailedRequest() )
				{
					Transform tPrefab = (Transform)Resources.Load( "Objects/TurnBurst", typeof( Transform ) );
					SceneManager.InstantiateOnScene( tPrefab, mBoard.GetTransform() );
					tPrefab = null;
				}
			}
			if ( mTurnSE != null )
			{
				mTurnSE.Destroy();
				mTurnSE = null;
			}
		}
		
		// トリック終了
		if ( tMenu != null )
		{
			// A trick ends on landing or on a failure request, and counts as successful only
			// without a failure.
			if ( tLanding || IsFailedRequest() )
			{
				tMenu.FinishTrick( !IsFailedRequest() );
			}
			// Alert levels depend on ride time and wave speed. With wave speed 0.5, tRest is 0.7:
			// times up to 5.3 give 0, from 5.3 give 1, and from 14.3 give 2.
			if ( tTime <= 5.0f )
			{
				tMenu.SetWaveAlertLevel( 0 );
			}
			else
			{
				float tRest = 1.4f * tWave.GetSpeed();
				if ( tTime >= ( WAVE_LINE_SECONDS_LIMIT - tRest ) )
				{
					tMenu.SetWaveAlertLevel( 2 );
				}
				else if ( tTime >= ( 6.0f - tRest ) )
				{
					tMenu.SetWaveAlertLevel( 1 );
				}
				else
				{
					tMenu.SetWaveAlertLevel( 0 );
				}
			}
		}
		
		// Runs last so it sees every request and board change from this frame.
		UpdateState();
	}
	
	/// <summary>
	/// Derives the tube and jump flags from the board, swaps animation and camera on changes, then
	/// commits the requested state and flags.
	/// </summary>
	private void UpdateState()
	{
		// チューブライド中か
		bool	tIsTubeRide	= mBoard.IsTubeRide();
		// ジャンプ中か
		bool	tIsJump			= !mBoard.IsRide();
		// 昇り
		bool	tIsJumpUp		= tIsJump && mBoard.GetVelocity().y >= 0.0f;
		// 下り
		bool	tIsJumpDown		= tIsJump && mBoard.GetVelocity().y < 0.0f;
		
		// IsJump here still reports last frame's flags, so take-off and landing also trigger a
		// motion swap without a state change.
		if ( mRequestState != mCurrentState || tIsJump != IsJump() )
		{
			// アニメーションの差し替えとブレンディング
			string tMotionName = tIsJump ? "Jump" : "Normal";
			
			float tBlendTime = 0.2f;
			
			switch ( mRequestState )
			{
			case PlayerState.NONE:			tMotionName += "_001";		break;
			
			case PlayerState.PADDLING:		tMotionName = "Paddling_001";	tBlendTime = 0.0f;	break;
			case PlayerState.TAKE_OFF:		tMotionName = "TakeOff_001";	tBlendTime = 0.3f;	break;
			case PlayerState.TURN_LEFT:		tMotionName += "TurnLeft_001";	break;
			case PlayerState.TURN_RIGHT:	tMotionName += "TurnRight_001";	break;
			case PlayerState.STUMBLE:		tMotionName = "Stumble_001";	break;
				
			// FAILED_RIDE detaches the player from the board by reparenting it to the board's
			// parent; FAILED keeps the player attached.
			case PlayerState.FAILED_RIDE:
				tMotionName = "Fall_001";
				mBoard.SetRidable(false);
				mBoard.SetAutoUpdate(true);
				mTransform.parent = mBoard.GetTransform().parent;	// 親ボードの離脱
				SetTurnLeft(false);
				SetTurnRight(false);
				
				SoundManager.Play( SE.FALLED );
				break;
				
			case PlayerState.FAILED:
				tMotionName = "Fall_002";
				mBoard.SetRidable(false);
				mBoard.SetAutoUpdate(true);
				SetTurnLeft(false);
				SetTurnRight(false);
				
				SoundManager.Play( SE.FALLED );
				break;
			}
			
			// 離陸の時は 0.0 秒でモーションを開始する
			if ( mCurrentState == PlayerState.TAKE_OFF )
			{
				tBlendTime = 0.0f;
			}
			mMotion.CrossFade( tMotionName, tBlendTime );
		}
		
		// Runs only on the frame a failure is first requested. It offsets the failed camera back
		// by the player's z, stops the camera binder's follow and stops the turn sound.
		if ( IsFailedRequest() )
		{
			if ( !IsFailed() )
			{
				Camera_Failed.SetOffset( Vector3.back * GetTransform().position.z );
				Camera_Failed.SetCamera( 1.0f );
				
				// 追従終了
				Transform tCameraBinder = MainManager.GetCameraBinder();
				tCameraBinder.GetComponent< PositionTracer >().SetTarget( null );
			
				if ( mTurnSE != null )
				{
					mTurnSE.Destroy();
					mTurnSE = null;
				}
			}
		}
		else if ( mCurrentState == PlayerState.PADDLING )
		{
			// 出現直後のみこっち
			// スタート前も
			if ( mRequestState == PlayerState.TAKE_OFF )
			{
				Camera_Base.SetCamera( 2.0f );
			}
			else
			{
				Camera_Paddling.SetCamera( 0.0f );
			}
		}
		else if ( tIsJumpUp )
		{
			if ( !mIsJumpUp )
			{
				Camera_JumpUp.SetCamera( 0.3f );
			}
		}
		else if ( tIsJumpDown )
		{
			if ( !mIsJumpDown )
			{
				Camera_JumpDown.SetCamera( 0.3f );
			}
		}
		else if ( tIsTubeRide )
		{
			if ( !mIsTubeRide || IsJump() )
			{
				Camera_TubeRide.SetCamera( 0.3f );
			}
		}
		else if ( mIsJumpUp || mIsJumpDown || mIsTubeRide )
		{
			Camera_Base.SetCamera( 0.3f );
		}
		
		mCurrentState = mRequestState;
		
		mIsTubeRide = tIsTubeRide;
		mIsJumpUp = tIsJumpUp;
		mIsJumpDown = tIsJumpDown;
	}
	
	[ System.Serializable ]
	public class CameraSettings
	{
		public Vector3 Position;
		public Vector3 Angles;
		
		private Vector3 mOffset;
		
		public void SetOffset( Vector3 iOffset )
		{
			mOffset = iOffset;
		}
		
		public void SetCamera( float iSeconds )
		{
			MainManager.SetCamera( Position + mOffset, Quaternion.Euler( Angles ), iSeconds );
		}
	}
}
