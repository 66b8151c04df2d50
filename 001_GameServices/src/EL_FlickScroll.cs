/*
 * Turns vertical touch drags into a decaying scroll velocity and reports it with
 * SendMessage("OnScroll", velocity) to this GameObject on every frame it is nonzero. Samples go
 * into a ring buffer of SamplingFrame entries, the largest-magnitude one becomes the velocity, and
 * a change of direction clears the buffer. Unlike EL_FlickRotation, there is no check on
 * Input.touchCount here.
 */
using UnityEngine;

/// <summary>
/// フリック操作によるオンスクロールメッセージを送るクラス
/// </summary>
public class EL_FlickScroll : MonoBehaviour
{
	// 有効判定
	public bool Enable = true;

	// スクロールの減衰率
	public float DecayRate = 0.95f;

	// サンプリング回数
	public int SamplingFrame = 8;


	// 移動速度
	private float mVelocity;

	// サンプリング配列
	private float[] mSamples;
	private int mSampleIndex;


	/// <summary>
	/// スクロールの取得
	/// </summary>
	/// <returns>スクロール値</returns>
	public float GetVelocity()
	{
		// The value is signed and follows the sign of the touch delta y.
		return mVelocity;
	}

	/// <summary>
	/// スクロールの停止
	/// </summary>
	public void Stop()
	{
		// Setting it to exactly zero is what stops the OnScroll messages at once.
		mVelocity = 0.0f;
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
			mSamples = new float[ SamplingFrame ];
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
			mSamples[ i ] = 0.0f;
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
			float _Value = _Touch.DeltaPosition.y;

			// 逆方向フリックを検知した場合は、サンプリングをクリアする
			// この判定がないと逆方向フリック時に、フリック速度が落ちる可能性がある
			if( ( _Value > 0 && mVelocity < 0 ) || ( _Value < 0 && mVelocity > 0 ) )
			{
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
		mVelocity = 0.0f;

		mSamples = null;
		mSampleIndex = 0;

		// Allocates the sample buffer before the first Update.
		CheckChangeSamplingFrame();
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
				mVelocity = 0.0f;
				for( int i = 0 ; i < mSamples.Length ; ++i )
				{
					// Picks by absolute value but keeps the sign: samples 3, -7 and 5 give -7.
					if( Mathf.Abs( mSamples[ i ] ) > Mathf.Abs( mVelocity ) )
					{
						mVelocity = mSamples[ i ];
					}
				}
			}
		}
		else
		{
			// When disabled, the samples are cleared, but any velocity left keeps being sent and
			// decayed below.
			InitializeSamples();
		}
		
		// スクロールできるフレームか
		if( mVelocity != 0.0f )
		{
			// OnScrollを投げる
			gameObject.SendMessage( "OnScroll" , mVelocity );
            
			// スクロールの慣性を減らす
			mVelocity *= DecayRate;
		}
	}
}
