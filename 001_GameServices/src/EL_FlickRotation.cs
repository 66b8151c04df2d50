/*
 * Rotates this object from single-finger touch drags and lets the spin coast and fade after
 * release. Each Update records the touch delta in a small ring buffer and takes the
 * largest-magnitude sample as the velocity. It turns that velocity into a rotation applied on top
 * of the current local rotation, then multiplies the velocity by DecayRate. Touch data comes from
 * EL_InputManager, and Stop clears both the velocity and the samples.
 */
using UnityEngine;

/// <summary>
/// フリックによる回転
/// </summary>
public class EL_FlickRotation : MonoBehaviour
{
	public enum Axis
	{
		ALL,
		Y,
	}


	// 有効判定
	public bool Enable = true;
	public Axis RotationAxis;

	// フリックの強さ
	public float Speed = 0.5f;

	// 回転力の減衰率
	public float DecayRate = 0.95f;

	// サンプリング回数
	public int SamplingFrame = 8;


	// Transform
	private Transform mTransform;
	
	// 移動速度
	private Vector2 mVelocity;

	// サンプリング配列
	private Vector2[] mSamples;
	private int mSampleIndex;


	/// <summary>
	/// スクロールの停止
	/// </summary>
	public void Stop()
	{
		mVelocity = Vector2.zero;
		InitializeSamples();
	}

	/// <summary>
	/// サンプリング数の変更チェック
	/// </summary>
	private void CheckChangeSamplingFrame()
	{
		// サンプリング数が減らされたら補正する
		SamplingFrame = Mathf.Max( SamplingFrame , 1 );

		// 配列が存在していないか、要素数が異なる場合再作成し、初期化する
		if( mSamples == null || mSamples.Length != SamplingFrame )
		{
			// This check runs every Update, so changing SamplingFrame in the inspector reallocates
			// the buffer; values below 1 become 1.
			mSamples = new Vector2[ SamplingFrame ];
			InitializeSamples();
		}
	}

	/// <summary>
	/// サンプリング配列の初期化
	/// </summary>
	private void InitializeSamples()
	{
		// 配列の初期化
		for( int i = 0 ; i < SamplingFrame ; ++i )
		{
			mSamples[ i ] = Vector2.zero;
		}
		mSampleIndex = 0;
	}

	/// <summary>
	/// サンプリング
	/// </summary>
	/// <returns>サンプリング成否</returns>
	private bool Sampling()
	{
		var _InputManager = EL_InputManager.GetInstance();
		EL_InputManager.Touch _Touch;

		// 入力情報を取得できるか
		if( !_InputManager.GetTouch( out _Touch ) )
		{
			return false;
		}
		
		// 複数指が触れているときは、マルチタッチ処理に任せる
		if( Input.touchCount > 1 )
		{
			return false;
		}

		// フリック操作開始
		if( _Touch.Phase == TouchPhase.Began )
		{
			// サンプリングのクリア
			InitializeSamples();
		}
		// それ以外の場合
		else
		{
			// サンプリングを記録
			Vector2 _Value = _Touch.DeltaPosition;

			// 逆方向フリックを検知した場合は、サンプリングをクリアする
			// この判定がないと逆方向フリック時に、フリック速度が落ちる可能性がある
			if( ( _Value.x > 0 && mVelocity.x < 0 ) || ( _Value.x < 0 && mVelocity.x > 0 ) ||
				( _Value.y > 0 && mVelocity.y < 0 ) || ( _Value.y < 0 && mVelocity.y > 0 ) )
			{
				// mVelocity still holds the last frame's pick, so a sign change on either axis
				// against it means the finger reversed.
				InitializeSamples();
			}

			mSamples[ mSampleIndex ] = _Value;

			// NOTE: 古いサンプリング情報を上書きしていく
			if( ++mSampleIndex >= SamplingFrame )
			{
				mSampleIndex = 0;
			}
		}
		
		// サンプリングが行われた
		return true;
	}

	private void Awake()
	{
		mTransform = null;

		mVelocity = Vector2.zero;

		mSamples = null;
		mSampleIndex = 0;

		CheckChangeSamplingFrame();
	}

	// Use this for initialization
	private void Start()
	{
		// Transformを取得
		mTransform = this.transform;
	}
	
	// Update is called once per frame
	private void Update()
	{
		// サンプリング数の増減チェック
		CheckChangeSamplingFrame();

		if( Enable == true )
		{
			// 入力を取得し、取得できた場合は足りない分を計算
			if( Sampling() )
			{
				// サンプリングした情報から最終フリック距離を弾き出す
				mVelocity = Vector2.zero;
				// The largest magnitude wins rather than the average, so one fast frame in the
				// window sets the speed.
				for( int i = 0 ; i < mSamples.Length ; ++i )
				{
					if( mSamples[ i ].sqrMagnitude > mVelocity.sqrMagnitude )
					{
						mVelocity = mSamples[ i ];
					}
				}
			}
		}
		else
		{
			// Frames where Sampling returns false, or where the component is disabled, keep the
			// previous velocity, which goes on rotating and decaying below.
			InitializeSamples();
		}

		// スクロールできるフレームか
		if( mVelocity.sqrMagnitude != 0 )
		{
			// Transformの現在の回転を取得
			Quaternion _Q = mTransform.localRotation;

			// 指定の軸で満ちに回転を掛ける
			switch( RotationAxis )
			{
			// Left-multiplying applies the turn in the parent's axes. For example, delta x 10 with
			// Speed 0.5 turns -5 degrees about Y this frame, and with DecayRate 0.95 the velocity
			// then drops to 9.5.
			case Axis.ALL:	_Q = Quaternion.Euler( mVelocity.y * Speed , -mVelocity.x * Speed , 0 ) * _Q;	break;
			case Axis.Y:	_Q = Quaternion.Euler( 0 , -mVelocity.x * Speed , 0 ) * _Q;						break;
			}

			// これを現在の回転に適応
			mTransform.localRotation = _Q;

			// スクロールの慣性を減らす
			mVelocity *= DecayRate;
		}
	}
}
