/*
 * Singleton that owns the scene state machine and runs every scene change through screen fades and
 * a loading screen. RequestScene records the target, fades out and gets called back in
 * OnSceneFadeOut. StartLoadingProcess then fades the loading UI in and sends the loading-start
 * interrupt, after which the old scene tears itself down and calls SceneTerminate to switch
 * states. The new scene's SceneStart leads to FinishLoadingProcess, which fades out, hides the
 * loading UI and fades back in, and OnSceneFadeIn clears the change flag. Each scene's objects
 * live under their own root transform created at startup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneManager : EL_Singleton<SceneManager>
{
	private static GameObject				sGameObject		= null;
	private static Transform				sTransform;
	/// <summary>
	/// Holds one root transform per Game.Scene value, all added in Initialize, so a lookup by any
	/// enum value finds its root.
	/// </summary>
	private static Dictionary<Game.Scene, Transform>
											sSceneTransforms;
	private static EL_FSM<Game.Scene, SceneManager>
											sFSM;
	private static Game.Scene				sRequestScene;
	/// <summary>
	/// True from an accepted RequestScene until OnSceneFadeIn, so overlapping requests are refused.
	/// </summary>
	private static bool						sIsChangeScene;
	/// <summary>
	/// Helper transform reused by InstantiateOnScene to turn a local position under a parent into
	/// world coordinates.
	/// </summary>
	private static Transform				sLocator;

	//-----------------------------------------------------
// アクセサ
	//-----------------------------------------------------

	/// <summary>
	/// 一つ前のシーンを取得
	/// </summary>
	/// <returns>一つ前のシーン.</returns>
	public static Game.Scene GetPreviousScene ()
	{
		return sFSM.GetPreviousState ();
	}

	
	/// <summary>
	/// 要求しているシーンを取得
	/// </summary>
	/// <returns>リクエスト済みのシーン.</returns>
	public static Game.Scene GetRequestScene ()
	{
		return sRequestScene;
	}
	
	
	/// <summary>
	/// 現在のシーンを取得
	/// </summary>
	/// <returns>現在のシーン.</returns>
	public static Game.Scene GetCurrentScene ()
	{
		return sFSM.GetCurrentState ();
	}
	
	
	/// <summary>
	/// シーン切替中かどうか
	/// </summary>
	/// <returns>The change scene.</returns>
	public static bool IsChangeScene ()
	{
		return sIsChangeScene;
	}
	
	
	//-----------------------------------------------------
// 関数
	//-----------------------------------------------------

	/// <summary>
	/// 現在のシーンに応じた親トランスフォームを取得
	/// </summary>
	/// <returns></returns>
	public static Transform GetSceneRoot ()
	{
		return sSceneTransforms[GetCurrentScene ()];
	}


	/// <summary>
	/// 現在のシーンの子オブジェクトに対して、指定したメッセージを送信する
	/// </summary>
	/// <param name='iMessage'>Message.</param>
	/// <param name='iParameter'>Parameter.</param>
	public static void Broadcast (string iMessage, object iParameter)
	{
		GameObject aGameObject = GetSceneRoot().gameObject;
		// DontRequireReceiver lets objects under the root that lack a matching method ignore the
		// message instead of logging an error.
		aGameObject.BroadcastMessage (iMessage, iParameter, SendMessageOptions.DontRequireReceiver);
	}

	
	//-----------------------------------------------------
// 生成メソッド
	//-----------------------------------------------------
	
	/// <summary>
	/// 現在のシーン上へリソースからオブジェクトを生成
	/// </summary>
	/// <param name='iResource'>Resource.</param>
	/// <typeparam name='T_TYPE'>The 1st type parameter.</typeparam>
	public static T_TYPE InstantiateOnScene<T_TYPE> (T_TYPE iResource) where T_TYPE : Component
	{
		return InstantiateOnScene (iResource, null);
	}
	public static T_TYPE InstantiateOnScene<T_TYPE> (T_TYPE iResource, Transform iParent) where T_TYPE : Component
	{
		return InstantiateOnScene (iResource, iParent, Vector3.zero, Quaternion.identity);
	}
	public static T_TYPE InstantiateOnScene<T_TYPE> (T_TYPE iResource, Vector3 iPosition, Quaternion iRotation) where T_TYPE : Component
	{
		return InstantiateOnScene (iResource, null, iPosition, iRotation);
	}
	public static T_TYPE InstantiateOnScene<T_TYPE> (T_TYPE iResource, Transform iParent, Vector3 iPosition, Quaternion iRotation) where T_TYPE : Component
	{
		// The locator is also recreated after DestroyScene has destroyed it along with a scene
		// root's children, since a destroyed Unity object compares equal to null.
		if (sLocator == null) {
			sLocator = new GameObject ("InstantiateLocator").transform;
		}

		sLocator.parent			= (iParent != null) ? iParent : sSceneTransforms[GetCurrentScene()];
		sLocator.localPosition	= iPosition;
		sLocator.localRotation	= iRotation;
		
		// The object is created at the locator's world pose and then reparented. For example, with
		// an unrotated, unscaled parent at (10,0,0) and iPosition (1,0,0), it ends at world
		// (11,0,0) under that parent. Without a parent it goes under the current scene root.
		T_TYPE aT_Type = (T_TYPE)GameObject.Instantiate (iResource, sLocator.position, sLocator.rotation);
		if (aT_Type != null) {
			Transform aTransform = aT_Type.GetComponent<Transform>();
			if (aTransform != null) {
				aTransform.parent = sLocator.parent;
			}
		}
		return aT_Type;
	}
	
	
	//-----------------------------------------------------
	// 通常メソッド
	//-----------------------------------------------------
	
	/// <summary>
	/// シーンをリクエスト
	/// </summary>
	/// <param name="iScene"></param>
	/// <param name="iIsReload">同じシーンでもリロードするか</param>
	public static bool RequestScene (Game.Scene iScene, bool iIsReload)
	{
		if (IsChangeScene ()) {
			return false;
		}
		// This compares against the last requested scene, not the current one, so a repeated
		// request for the same target is dropped unless iIsReload is true.
		if (!iIsReload && GetRequestScene () == iScene) {
			return false;
		}
		
		sRequestScene = iScene;
		sIsChangeScene = true;
		// When the fade ends it calls OnSceneFadeOut on this object by message name. The quit
		// dialog stays disabled until OnSceneFadeIn.
		EL_Singleton<EL_ScreenFade>.GetInstance().Fade (false, sGameObject, "OnSceneFadeOut");
		UI_Manager.SetQuitDialogEnable (false);
		sFSM.Interrupt (Scene.INTERRUPT_FADE_OUT_START);
		return true;
	}
	
	/// <summary>
	/// 現在のシーンの終了
	/// </summary>
	public void SceneTerminate ()
	{
		sFSM.ChangeState (GetRequestScene (), true);
	}
	
	
	/// <summary>
	/// シーンのスタート
	/// </summary>
	public void SceneStart ()
	{
		FinishLoading ();
	}


	/// <summary>
	/// シーンに属するオブジェクトを全て破棄
	/// </summary>
	/// <param name='iScene'>I scene.</param>
	public IEnumerator DestroyScene (Game.Scene iScene)
	{
		Transform aTransform = sSceneTransforms[iScene];
		while (aTransform.childCount > 0) {
			// Destroy takes effect at the end of the frame, so childCount only falls after the
			// yield, and without the yield this loop would never end. One child is removed per
			// frame.
			GameObject.Destroy (aTransform.GetChild (0).gameObject);
			yield return null;
		}
	}
	
	
	/// <summary>
	/// シーンのフェードアウトの完了
	/// </summary>
	private void OnSceneFadeOut ()
	{
		sFSM.Interrupt (Scene.INTERRUPT_FADE_OUT_FINISH);
		StartLoading ();
	}
	

	/// <summary>
	/// シーンのフェードインの完了
	/// </summary>
	private void OnSceneFadeIn ()
	{
		UI_Manager.SetQuitDialogEnable (true);
		sIsChangeScene = false;
		sFSM.Interrupt (Scene.INTERRUPT_FADE_IN_FINISH);
	}
	
	
	/// <summary>
	/// ロード開始
	/// </summary>
	private void StartLoading ()
	{
		StartCoroutine (StartLoadingProcess ());
	}
	private IEnumerator StartLoadingProcess ()
	{
		// Waits for any fade still running before showing the loading UI and fading it in.
		while (EL_Singleton<EL_ScreenFade>.GetInstance().IsFading ()) {
			yield return null;
		}
		
		UI_Manager.StartLoadingUI ();
		EL_Singleton<EL_ScreenFade>.GetInstance().Fade (true);
		
		while (EL_Singleton<EL_ScreenFade>.GetInstance().IsFading ()) {
			yield return null;
		}
		
		// A scene whose interrupt returns nonzero handles the change itself (Scene.Interrupt
		// starts ExitProcess). On 0 the state changes here at once.
		if (sFSM.Interrupt (Scene.INTERRUPT_LOADING_START) == 0) {
			sFSM.ChangeState (GetRequestScene ());
		}
	}

	/// <summary>
	/// ロード終了
	/// </summary>
	private void FinishLoading ()
	{
		sFSM.Interrupt (Scene.INTERRUPT_LOADING_FINISH);
		StartCoroutine (FinishLoadingProcess ());
	}
	private IEnumerator FinishLoadingProcess ()
	{
		while (EL_Singleton<EL_ScreenFade>.GetInstance().IsFading ()) {
			yield return null;
		}
		
		EL_Singleton<EL_ScreenFade>.GetInstance().Fade (false);
		
		while (EL_Singleton<EL_ScreenFade>.GetInstance().IsFading ()) {
			yield return null;
		}
		
		UI_Manager.FinishLoadingUI ();

		// The fade-in ends by calling OnSceneFadeIn, which re-enables the quit dialog and allows
		// new requests.
		EL_Singleton<EL_ScreenFade>.GetInstance().Fade (true, sGameObject, "OnSceneFadeIn");
		sFSM.Interrupt (Scene.INTERRUPT_FADE_IN_START);
	}
	
	//-----------------------------------------------------
	// Unityメソッド
	//-----------------------------------------------------
	
	/// <summary>
	/// 初期化　Singletonのコンストラクタ代
	/// </summary>
	protected override void Initialize ()
	{
		sGameObject						= base.gameObject;
		sTransform						= base.transform;
		sSceneTransforms				= new Dictionary<Game.Scene, Transform> ();
		sFSM							= new EL_FSM<Game.Scene, SceneManager> ();
		// Starts as TITLE, so a first non-reload request for TITLE is rejected by RequestScene.
		sRequestScene					= Game.Scene.TITLE;
		sIsChangeScene					= false;
		
		// Each root is set to the identity pose under this object, so local coordinates under a
		// root match those under the manager.
		foreach (Game.Scene aScene in System.Enum.GetValues(typeof(Game.Scene))) {
			Transform aTransform = new GameObject().transform;
			aTransform.name = aScene.ToString();				
			aTransform.parent = sTransform;						
			aTransform.localPosition = Vector3.zero;			
			aTransform.localRotation = Quaternion.identity;
			aTransform.localScale = Vector3.one;

			sSceneTransforms.Add (aScene, aTransform);
		}
		
		sFSM.Initialize (this);
		sFSM.AddState (Game.Scene.TITLE, new Scene_Title ());		
		sFSM.AddState (Game.Scene.CREDITS, new Scene_Credits ());		
		sFSM.AddState (Game.Scene.MAIN, new Scene_Main ());		
		sFSM.AddState (Game.Scene.STAGE_SELECT, new Scene_StageSelect ());		
		// The ITEM_SELECT key is served by Scene_Status.
		sFSM.AddState (Game.Scene.ITEM_SELECT, new Scene_Status ());		
	}
	

	/// <summary>
	/// 更新
	/// </summary>
	private void Update ()
	{
		// The FSM is updated every frame, and Escape presses are passed to UI_Manager.
		sFSM.Update ();
		
		
		// 実機でこれがないと実機が暴走します。
		if (Input.GetKeyDown (KeyCode.Escape)) {
			UI_Manager.DispatchEscape ();
		}
	}
}
