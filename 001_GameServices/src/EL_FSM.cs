using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ステートマシン
/// </summary>
/// <typeparam name="T_ID">ステートIDのタイプ</typeparam>
/// <typeparam name="T_TYPE">親の型</typeparam>
public class EL_FSM< T_ID , T_TYPE > where T_ID : System.IComparable
{
	// アタッチするクラスの参照
	private T_TYPE mThis;

	// ステートの辞書
	private Dictionary< T_ID , EL_FSMState< T_ID , T_TYPE > > mStateMap;

	// 各ステートの参照
	private EL_FSMState< T_ID , T_TYPE > mCurrentState;
	private EL_FSMState< T_ID , T_TYPE > mPreviousState;
	private EL_FSMState< T_ID , T_TYPE > mRequestState;
	private bool mIsForceChangeState;


	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="iThis">ステートマシンが作られているクラスの参照</param>
	public EL_FSM<T_ID, T_TYPE> Initialize( T_TYPE iThis )
	{
		mThis = iThis;
		mStateMap = new Dictionary< T_ID, EL_FSMState< T_ID, T_TYPE > >();

		mCurrentState = null;
		mPreviousState = null;
		mRequestState = null;
		mIsForceChangeState = false;

		return this;
	}

	/// <summary>
	/// 終了
	/// </summary>
	public void Terminate()
	{
		foreach( EL_FSMState< T_ID , T_TYPE > _State in mStateMap.Values )
		{
			_State.Terminate();
		}

		mStateMap.Clear();

		mThis = default( T_TYPE );
		mStateMap = null;

		mCurrentState = null;
		mPreviousState = null;
		mRequestState = null;
	}

	/// <summary>
	/// 存在ステートか
	/// </summary>
	/// <param name="iStateID">ステートID</param>
	/// <returns>存在ステート</returns>
	public bool IsState( T_ID iStateID )
	{
		return mStateMap.ContainsKey( iStateID );
	}

	/// <summary>
	/// ステートの追加
	/// </summary>
	/// <param name="iStateID">ステートID</param>
	/// <param name="iState">追加するステート</param>
	public void AddState( T_ID iStateID , EL_FSMState< T_ID , T_TYPE > iState )
	{
		mStateMap.Add( iStateID , iState.Initialize( iStateID , this ) );
	}

	/// <summary>
	/// ステートの入れ替え(Addなしで代用可)
	/// </summary>
	/// <param name="iStateID">ステートID</param>
	/// <param name="iState">追加するステート</param>
	public void SwapState( T_ID iStateID , EL_FSMState< T_ID , T_TYPE > iState )
	{
		if( !mStateMap.ContainsKey( iStateID ) )
		{
			AddState( iStateID , iState );
			return;
		}

		mStateMap[ iStateID ] = iState.Initialize( iStateID , this );

		if( mCurrentState != null && iStateID.CompareTo( mCurrentState.GetID() ) == 0 )
		{
			mRequestState = iState;
		}
	}

	/// <summary>
	/// ステートの取得
	/// </summary>
	/// <param name="iStateID">ステートID</param>
	/// <returns>ステート</returns>
	public EL_FSMState< T_ID , T_TYPE > GetState( T_ID iStateID )
	{
		return ( IsState( iStateID ) ) ? mStateMap[ iStateID ] : null;
	}

	/// <summary>
	/// ステートの変更
	/// </summary>
	/// <param name="iStateID">ステートID</param>
	/// <returns>変更できたか</returns>
	public bool ChangeState( T_ID iStateID )
	{
		return ChangeState( iStateID , false );
	}

	/// <summary>
	/// ステートの変更
	/// </summary>
	/// <param name="iStateID">ステートID</param>
	/// <param name="iIsForce">強制フラグ</param>
	/// <returns>変更できたか</returns>
	public bool ChangeState( T_ID iStateID , bool iIsForce )
	{
		if( mCurrentState != null && !iIsForce && iStateID.CompareTo( mCurrentState.GetID() ) == 0 )
		{
			return false;
		}

		mRequestState = mStateMap[ iStateID ];
		mIsForceChangeState = iIsForce;

		return true;
	}

	/// <summary>
	/// 現在のステートID
	/// </summary>
	/// <returns>IDを返す - 何もない場合はnil</returns>
	public T_ID GetCurrentState()
	{
		return ( mCurrentState != null ) ? mCurrentState.GetID() : default( T_ID );
	}

	/// <summary>
	/// 前のステートID
	/// </summary>
	/// <returns>IDを返す - 何もない場合はnil</returns>
	public T_ID GetPreviousState()
	{
		return ( mPreviousState != null ) ? mPreviousState.GetID() : default( T_ID );
	}

	/// <summary>
	/// リクエストされたステートID
	/// </summary>
	/// <returns>IDを返す - 何もない場合はnil</returns>
	public T_ID GetRequestState()
	{
		return ( mRequestState != null ) ? mRequestState.GetID() : default( T_ID );
	}

	/// <summary>
	/// 更新
	/// </summary>
	public void Update()
	{
		if( mIsForceChangeState || mRequestState != mCurrentState )
		{
			mIsForceChangeState = false;

			if( mCurrentState != null )
			{
				mCurrentState.Exit();
			}
			
			mPreviousState = mCurrentState;
			mCurrentState = mRequestState;
			
			if( mCurrentState != null )
			{
				mCurrentState.Enter();
			}
		}

		if( mCurrentState != null )
		{
			mCurrentState.Update();
		}
	}

	/// <summary>
	/// レイトアップデート
	/// </summary>
	public void LateUpdate()
	{
		if( mCurrentState != null )
		{
			mCurrentState.LateUpdate();
		}
	}

	public void FixedUpdate()
	{
		if( mCurrentState != null )
		{
			mCurrentState.FixedUpdate();
		}
	}

	/// <summary>
	/// 割り込みの処理
	/// </summary>
	/// <param name="iParameter">パラメーター</param>
	/// <returns>通常0</returns>
	public int Interrupt( int iParameter )
	{
		if( mCurrentState == null )
		{
			return 0;
		}

		return mCurrentState.Interrupt( iParameter );
	}

	/// <summary>
	/// ステートを作成したクラスの参照の取得
	/// 縛り状、ゲッターを用意したほうが良いかもだが、ステートクラスが使う専用なのであえて、作成していません
	/// </summary>
	/// <returns>参照を返す</returns>
	public T_TYPE GetThis()
	{
		return mThis;
	}
}
