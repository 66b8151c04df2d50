using UnityEngine;

/// <summary>
/// カメラを揺らすクラス
/// </summary>
public class EL_CameraQuake : MonoBehaviour
{
	// カメラを揺らす減衰率
	public float AttenuationRate;


	// カメラのTransform
	private Transform mTransform;
	private Vector3 mPosition;
	// カメラを揺らす強さ
	private float mMagnitude;


	/// <summary>
	/// カメラのシェイク(揺らす)処理
	/// </summary>
	/// <param name="iMagnitude">カメラを揺らす強さ</param>
	public void Quake( float iMagnitude )
	{
		// 設定されたマグニチュードの保存
		mMagnitude = iMagnitude;
	}

	private void Awake()
	{
		mTransform = null;
		mPosition = Vector3.zero;
	}

	// Use this for initialization
	private void Start()
	{
		// カメラのTransformを取得
		mTransform = transform;
		// 現在の位置を保持
		mPosition = mTransform.localPosition;
	}
	
	// Update is called once per frame
	private void Update()
	{
		Vector3 _Position = mPosition;

		// カメラの移動 / X軸とY軸の移動をして画面を振動させている
		_Position.x += Random.Range( -1.0f, 1.0f ) * mMagnitude;
		_Position.y += Random.Range( -1.0f, 1.0f ) * mMagnitude;

		mTransform.localPosition = _Position;

		// カメラを揺らす強さを減らしている
		mMagnitude *= AttenuationRate;
	}
}
