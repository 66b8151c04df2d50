using UnityEngine;

/// <summary>
/// ステートの親クラス
/// </summary>
/// <typeparam name="T_ID">ステートIDのタイプ</typeparam>
/// <typeparam name="T_TYPE">親の型</typeparam>
public class EL_FSMState< T_ID , T_TYPE > where T_ID : System.IComparable
{
	// このステート固有のID
	T_ID mID;

	// 親になるステートマシーン
	EL_FSM< T_ID , T_TYPE > mFSM;


	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="iID">ステートID</param>
	/// <param name="iFSM">現在使っている親のFSM</param>
	public virtual EL_FSMState< T_ID , T_TYPE > Initialize( T_ID iID , EL_FSM< T_ID , T_TYPE > iFSM )
	{
		mID = iID;
		mFSM = iFSM;

		return this;
	}

	/// <summary>
	/// 終了
	/// </summary>
	public virtual void Terminate()
	{
		mID = default( T_ID );
		mFSM = null;
	}
	
	/// <summary>
	/// ステートの入口
	/// </summary>
	public virtual void Enter()
	{
		// 派生クラスで入口に通るときの処理をする
	}
	
	/// <summary>
	/// ステートの更新処理
	/// </summary>
	public virtual void Update()
	{
		// 派生クラスで更新処理をする
	}
	
	/// <summary>
	/// ステートの更新処理
	/// </summary>
	public virtual void LateUpdate()
	{
		// 派生クラスで更新処理をする
	}

	public virtual void FixedUpdate()
	{
		// 派生クラスで更新処理をする
	}

	/// <summary>
	/// ステートの出口
	/// </summary>
	public virtual void Exit()
	{
		// 派生クラスで出口に通るときの処理をする
	}
									
	/// <summary>
	/// 割り込みの処理
	/// </summary>
	/// <param name="iParameter">パラメーター</param>
	/// <returns>通常0</returns>
	public virtual int Interrupt( int iParameter )
	{
		// 派生クラスで処理
		return 0;
	}
	
	/// <summary>
	/// ステートIDの取得
	/// </summary>
	/// <returns>ステートIDを返す</returns>
	public T_ID GetID()
	{
		return mID;
	}

	/// <summary>
	/// ステートを使用している親のマシーンのゲッター
	/// </summary>
	/// <returns>インスタンスを返す</returns>
	public EL_FSM< T_ID , T_TYPE > GetFSM()
	{
		return mFSM;
	}

	/// <summary>
	/// ステートを作成したクラスの参照の取得
	/// ステートIDで、明示的にクラス縛りをしているので一応、型も明示的にしています
	/// </summary>
	/// <returns>参照を返す</returns>
	public T_TYPE GetThis()
	{
		return mFSM.GetThis();
	}
}
