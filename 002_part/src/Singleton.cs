/// <summary>
/// シーンに一つだけ存在するインスタンスを構築するクラス
/// </summary>
using UnityEngine;

public abstract class Singleton<T_TYPE>
	: MonoBehaviour
	where T_TYPE : class
{
	private static T_TYPE sInstance = null;
	private static bool sIsInitialize = false;
	
	protected Singleton ()
	{
	}
	
	/// <summary>
	/// 初期化.
	/// </summary>
	protected abstract void Initialize ();
	
	/// <summary>
	/// インスタンス取得
	/// 存在が保証できないので多用しないこと
	/// </summary>
	/// <returns>The instance.</returns>
	public static T_TYPE GetInstance ()
	{
		return Singleton<T_TYPE>.sInstance;
	}
	
	/// <summary>
	/// 起動直後
	/// </summary>
	private void Awake ()
	{
		if (Singleton<T_TYPE>.sInstance != null) {
			// 既に真実のインスタンスが存在するので、自身を破棄
			Object.Destroy(this.gameObject);
			return;
		}
		
		if (!Singleton<T_TYPE>.sIsInitialize) {
			// インスタンスを初期化する
			Initialize ();
			Singleton<T_TYPE>.sIsInitialize = true;
		}
		
		// インスタンスを自分自身に。以降、シーン内の唯一のインスタンスはこれ
		Singleton<T_TYPE>.sInstance = this as T_TYPE;
	}
	
	/// <summary>
	/// 処理終了時
	/// </summary>
	private void OnDestroy ()
	{
		if (Singleton<T_TYPE>.sInstance == (this as T_TYPE)) {
			Singleton<T_TYPE>.sInstance = null;
			// 次に起動するインスタンスも初期化する
			Singleton<T_TYPE>.sIsInitialize = false;
		}
	}
}
