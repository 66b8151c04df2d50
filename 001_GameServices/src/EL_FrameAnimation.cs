using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// フレームアニメーションクラス
/// アニメーションの再生はタイムスケールとは無関係に行われる
/// </summary>
[ AddComponentMenu( "EL/Scripts/Frame Animation" ) ]
public class EL_FrameAnimation : MonoBehaviour
{
	public static void SetTimeStep( float iTimeStep ) { sTimeStep = iTimeStep; }


	private static float	sTimeStep		= 0;

	private Animation	mAnimation;
	private float		mSpeed;

	private bool		mIsPause;
	private bool		mIsManual;


	/// <summary>
	/// セットアップ
	/// </summary>
	/// <param name="iAnimation">処理を間延びさせる消するAnimation</param>
	public void Setup( Animation iAnimation )
	{
		mAnimation = iAnimation;

		// nullだったら何もしない
		if( mAnimation == null )
		{
		   return;
		}

		// 内包するアニメーションを全て更新を止める
		foreach( AnimationState _State in mAnimation )
		{
		   _State.speed = 0;
		}
	}

	/// <summary>
	/// アニメーションの再生速度のセッター
	/// 基本的に正値を指定する
	/// </summary>
	/// <param name="iSpeed">倍率</param>
	public void SetSpeed( float iSpeed )
	{
		mSpeed = iSpeed;
	}

	/// <summary>
	/// アニメーションの再生速度のゲッター
	/// </summary>
	/// <returns>アニメーションの再生速度</returns>
	public float GetSpeed()
	{
		return mSpeed;
	}

	/// <summary>
	/// アニメーション再生を一時停止中か
	/// </summary>
	/// <returns>再生されているか</returns>
	public bool IsPause()
	{
		return mIsPause;
	}

	/// <summary>
	/// アニメーション再生の一時停止設定
	/// </summary>
	/// <param name="iIsPause">一時停止なら真</param>
	public void SetPause( bool iIsPause )
	{
		mIsPause = iIsPause;
	}

	/// <summary>
	/// アニメーションのループ再生を明示的に呼ぶかどうか
	/// </summary>
	/// <param name="iIsManual"></param>
	public void SetManualUpdate( bool iIsManual )
	{
		mIsManual = iIsManual;
	}


	/// <summary>
	/// アニメーションの更新処理
	/// 独自のFPSでループ再生を行うためには、こちらで操作することが必要になる
	/// </summary>
	public void UpdateAnimations()
	{
		// 一次停止中は、処理しない
		if( mIsPause )
		{
			return;
		}

		// 処理を間延びさせて、更新させる - 完全に連続した処理になるはず
		foreach( AnimationState _State in mAnimation )
		{
			if( _State.enabled )
			{
				_State.time += sTimeStep * mSpeed;
			}
		}
	}



	//-----------------------------------------------------
	// このクラスで分野させ内部で保持しているAnimation関係の関数
	//-----------------------------------------------------

	/// <summary>
	/// 現在のクリップ
	/// </summary>
	public AnimationClip clip
	{
		get{ return mAnimation.clip; }
		set{ mAnimation.clip = value; }
	}
	
	/// <summary>
	/// 自動再生
	/// </summary>
	public bool playAutomatically
	{
		get{ return mAnimation.playAutomatically; }
		set{ mAnimation.playAutomatically = value; }
	}

	/// <summary>
	/// アニメーションを繰り返すモード
	/// </summary>
	public WrapMode wrapMode
	{
		get{ return mAnimation.wrapMode;}
		set{ mAnimation.wrapMode = value; }
	}

	/// <summary>
	/// アニメーション再生中か
	/// </summary>
	public bool isPlaying
	{
		get{ return mAnimation.isPlaying; }
	}

	/// <summary>
	/// アニメーションの設定情報
	/// </summary>
	public AnimationState this[ string iName ]
	{
		get{ return mAnimation[ iName ]; }
	}

	/// <summary>
	/// 物理アニメーションの強制
	/// </summary>
	public bool animatePhysics
	{
		get{ return mAnimation.animatePhysics; }
		set{ mAnimation.animatePhysics = value; }
	}

	/// <summary>
	/// カリングタイプ
	/// </summary>
	public AnimationCullingType cullingType
	{
		get{ return mAnimation.cullingType; }
		set{ mAnimation.cullingType = value; }
	}

	/// <summary>
	/// ローカルバウンディングボックス
	/// </summary>
	public Bounds localBounds
	{
		get{ return mAnimation.localBounds; }
		set{ mAnimation.localBounds = value; }
	}




	/// <summary>
	/// デフォルトアニメーションの再生
	/// </summary>
	/// <param name="iMode">アニメーションのタイプ</param>
	public bool Play( [ Optional, DefaultParameterValue( PlayMode.StopSameLayer ) ] PlayMode iMode )
	{
		return mAnimation.Play( iMode );
	}

	/// <summary>
	/// アニメーションの再生
	/// </summary>
	/// <param name="iAnimation">再生したいアニメーションの名前</param>
	/// <param name="iMode">アニメーションのタイプ</param>
	public bool Play( string iAnimation , [ Optional, DefaultParameterValue( PlayMode.StopSameLayer ) ] PlayMode iMode )
	{
		return mAnimation.Play( iAnimation , iMode );
	}

	/// <summary>
	/// アニメーションの予約
	/// </summary>
	/// <param name="iAnimation">再生したいアニメーションの名前</param>
	/// <param name="iQueue">リセットのタイプ</param>
	/// <param name="iMode">アニメーションのタイプ</param>
	/// <returns>予約しているアニメーションの設定情報</returns>
	public AnimationState PlayQueued( string iAnimation , [ Optional, DefaultParameterValue( QueueMode.CompleteOthers ) ] QueueMode iQueue , [ Optional, DefaultParameterValue( PlayMode.StopSameLayer ) ] PlayMode iMode )
	{
		return mAnimation.PlayQueued( iAnimation , iQueue , iMode );
	}

	/// <summary>
	/// アニメーションの停止
	/// </summary>
	public void Stop()
	{
		mAnimation.Stop();
	}

	/// <summary>
	/// アニメーションの停止
	/// </summary>
	/// <param name="iAnimation">再生したいアニメーションの名前</param>
	public void Stop( string iAnimation )
	{
		mAnimation.Stop( iAnimation );
	}

	/// <summary>
	/// 再生しているアニメーションの巻き戻し
	/// </summary>
	public void Rewind()
	{
		mAnimation.Rewind();
	}

	/// <summary>
	/// 指定アニメーションの巻き戻し
	/// </summary>
	/// <param name="iName">アニメーションの名前</param>
	public void Rewind( string iName )
	{
		mAnimation.Rewind( iName );
	}

	/// <summary>
	/// 任意アニメーションのブレンド
	/// </summary>
	/// <param name="iAnimation">アニメーション名</param>
	/// <param name="iTargetWeight">ウエイト</param>
	/// <param name="iFadeLength">フェードにかかるフレーム数</param>
	public void Blend( string iAnimation , float iTargetWeight = 1.0F , float iFadeLength = 0.3F )
	{
		mAnimation.Blend( iAnimation , iTargetWeight , iFadeLength );
	}

	/// <summary>
	/// 指定のクリップを指定の長さでフェードを掛ける
	/// </summary>
	/// <param name="iAnimation">アニメーション名</param>
	/// <param name="iFadeLength">フェードにかかるフレーム数</param>
	/// <param name="iMode">アニメーションのタイプ</param>
	public void CrossFade( string iAnimation , [ Optional, DefaultParameterValue( 0.3F ) ] float iFadeLength , [ Optional, DefaultParameterValue( PlayMode.StopSameLayer ) ] PlayMode iMode )
	{
		mAnimation.CrossFade( iAnimation , iFadeLength , iMode );
	}

	/// <summary>
	/// 指定のクリップを指定の長さでフェードを掛け、クリップの情報を予約する
	/// </summary>
	/// <param name="iAnimation">アニメーション名</param>
	/// <param name="iFadeLength">フェードにかかるフレーム数</param>
	/// <param name="iQueue">リセットのタイプ</param>
	/// <param name="iMode">アニメーションのタイプ</param>
	/// <returns>予約しているアニメーションの設定情報</returns>
	public AnimationState CrossFadeQueued( string iAnimation , [ Optional, DefaultParameterValue( 0.3F ) ] float iFadeLength , [ Optional, DefaultParameterValue( QueueMode.CompleteOthers ) ] QueueMode iQueue , [ Optional, DefaultParameterValue( PlayMode.StopSameLayer ) ] PlayMode iMode )
	{
		return mAnimation.CrossFadeQueued( iAnimation , iFadeLength , iQueue , iMode );
	}

	/// <summary>
	/// 指定のサンプリングを行うインスタンスメソッド マニュアルで再生をするためだが
	/// AnimationStateの情報が変化しているかは、あまりわかっていない
	/// </summary>
	public void Sample()
	{
		mAnimation.Sample();
	}

	/// <summary>
	/// レイヤーをウェイトと再生状態と時間が同期化
	/// </summary>
	/// <param name="iLayer">レイヤー</param>
	public void SyncLayer( int iLayer )
	{
		mAnimation.SyncLayer( iLayer );
	}

	/// <summary>
	/// アニメーションが再生中か
	/// </summary>
	/// <param name="iName">アニメーション名</param>
	/// <returns>再生中ならtrue</returns>
	public bool IsPlaying( string iName )
	{
		return mAnimation.IsPlaying( iName );
	}

	/// <summary>
	/// アニメーションの追加
	/// </summary>
	/// <param name="iClip">アニメーションを保持するアニメーションファイル</param>
	/// <param name="iNewName">新たに登録するアニメーション名</param>
	public void AddClip( AnimationClip iClip , string iNewName )
	{
		mAnimation.AddClip( iClip , iNewName );
	}

	/// <summary>
	/// アニメーションの追加
	/// </summary>
	/// <param name="iClip">アニメーションを保持するアニメーションファイル</param>
	/// <param name="iNewName">新たに登録するアニメーション名</param>
	/// <param name="iFirstFrame">始めの再生フレーム</param>
	/// <param name="iLastFrame">終わりの再生フレーム</param>
	/// <param name="iAddLoopFrame">ループフレームを追加</param>
	public void AddClip( AnimationClip iClip , string iNewName , int iFirstFrame , int iLastFrame , [ Optional, DefaultParameterValue( false ) ] bool iAddLoopFrame )
	{
		mAnimation.AddClip( iClip , iNewName , iFirstFrame , iLastFrame , iAddLoopFrame );
	}

	/// <summary>
	/// クリップの削除
	/// </summary>
	/// <param name="iClip">アニメーションファイルを指定</param>
	public void RemoveClip( AnimationClip iClip )
	{
		mAnimation.RemoveClip( iClip );
	}

	/// <summary>
	/// クリップ名でクリップを削除
	/// </summary>
	/// <param name="iClipName">アニメーション名で指定</param>
	public void RemoveClip( string iClipName )
	{
		mAnimation.RemoveClip( iClipName );
	}

	/// <summary>
	/// クリップの数を数える
	/// </summary>
	/// <returns>アニメーションの数</returns>
	public int GetClipCount()
	{
		return mAnimation.GetClipCount();
	}




	void Awake()
	{
		// 初期化処理
		mAnimation  = null;
		mSpeed      = 1.0F;
		mIsPause    = false;
		mIsManual   = false;
	}

	void Start()
	{
		// アニメーションが登録されていないときは再取得
		if( mAnimation == null )
		{
			// プレハブで登録されているアニメーションの情報を取得
			Setup( GetComponentInChildren< Animation >() );
		}
	}

	void Update()
	{
		// 存在しないときは処理をしない
		if( mAnimation == null )
		{
			return;
		}

		// 処理を間延びさせて、更新させる - 完全に連続した処理になるはず
		foreach( AnimationState _State in mAnimation )
		{
			// 再生中のアニメーションをすべて停止
			if( _State.enabled )
			{
				_State.speed = 0;
			}
		}

		// アニメーションのループを明示的に呼ぶかどうか
		if( !mIsManual )
		{
			// アニメーションのループ再生
			UpdateAnimations();
		}
	}
}
