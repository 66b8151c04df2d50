/*
 * A collectible coin: the first time a collider whose rigidbody carries PlayerController touches
 * it, the coin adds CoinCount to the result and switches off its collider. It then plays its
 * pickup animation, sound and effect, and shows a popup with the amount. After that, Update
 * destroys the coin once the animation stops.
 */
using UnityEngine;

public class CoinController : MonoBehaviour
{
	public int CoinCount;
	private Animation mAnimation;
	private bool mIsGet;

	/// <summary>
	/// Holds the most recent popup, shared by all coins, so that each new popup appears 16 units up
	/// and right of the one before it.
	/// </summary>
	private static Transform sCoinGet = null;

	void OnTriggerEnter(Collider iCollider)
	{
		// Guards against a second trigger arriving in the same frame, before the disabled collider
		// takes effect.
		if (mIsGet)
			return;

		// Playerのみ対象です
		Rigidbody rigidBody = iCollider.attachedRigidbody;
		if (rigidBody == null)
		{
			return;
		}
		PlayerController player = rigidBody.GetComponent<PlayerController>();
		if (player == null)
		{
			return;
		}

		var result = MainManager.GetResult();
		if (result != null)
		{
			result.AddFloatCoin(CoinCount);
		}

		GetComponent<Collider>().enabled = false;

		// coin get animation.
		mAnimation.Play("Coin_Get");

		// sound
		SoundManager.Play(SE.CoinGet);

		// effect.
		Transform t = Resources.Load("Objects/CoinGet", typeof(Transform)) as Transform;
		SceneManager.InstantiateOnScene<Transform>(t, transform);
		t = null;

		// ui coin get.
		Transform prevCoinGet = sCoinGet;
		sCoinGet = UI_Manager.CreateUI<Transform>("UI_CoinGet");
		if (prevCoinGet != null)
		{
			Vector3 p = prevCoinGet.position;
			p.x += 16;
			p.y += 16;
			sCoinGet.position = p;
		}
		sCoinGet.GetComponentInChildren<UI_String>().SetString(CoinCount.ToString());

		mIsGet = true;
	}

	void Awake()
	{
		mAnimation = null;
		mIsGet = false;

		// create model.
		EL_ObjectLinker linker = GetComponent<EL_ObjectLinker>();
		// The visible model comes from the linker, and its Animation drives both the idle loop and
		// the end-of-pickup check in Update.
		Transform t = linker.Create();
		// animation.
		mAnimation = t.GetComponent<Animation>();
		mAnimation.Play("Coin_Idling");
	}

	void Update() {
		if (mIsGet == false)
		{
			return;
		}
		// destroy at end of animation.
		if (mAnimation.isPlaying == false)
		{
			Destroy(gameObject);
		}
	}
}
