/*
 * Runs one play session of the main scene as a singleton. PrepareProcess loads the current stage's
 * map, main menu, wave, player, shark and a camera binder. Begin starts the music and, unless a
 * tutorial boots, starts play. Update then adds time, distance and score each frame until the
 * player fails, and End runs a short coroutine that either restarts or shows the result menu;
 * TerminateProcess tears the session down roughly in reverse. The static wrappers return null,
 * false or zero when no instance exists, and Prepare must finish before Begin, which uses the menu
 * and wave it creates.
 */
using UnityEngine;
using System.Collections;

public class MainManager : EL_Singleton<MainManager>
{
	// Public
	public CoinController Coin = null;
	
	// Private
	private BGM mBGM = BGM.WALK;
	private Menu_Main mMainMenu = null;
	private WaveController mWave = null;
	private PlayerController mPlayer = null;
	private SharkController mShark = null;
	private Transform mCameraBinder = null;
	private bool mIsAutoRetry = false;
	private bool mIsPlaying = false;
	private bool mIsPause = false;
	private float mTime = 0.0f;
	/// <summary>
	/// Copied from Time.deltaTime at the top of every Update, even when not playing or paused, so
	/// GetDeltaTime always reports the last frame's delta.
	/// </summary>
	private float mDeltaTime = 0.0f;
	/// <summary>
	/// Collects this session's raw values; Update feeds it and ReflectResult commits and then
	/// clears it.
	/// </summary>
	private MainResult mResult = new MainResult();
	/// <summary>
	/// Wave distance seen on the previous played frame; only the absolute change is added, e.g.
	/// going from 120.0 to 123.5 adds 3.5, and moving backwards also counts as distance.
	/// </summary>
	private float mPreviousDistance = 0.0f;
	private Transform mResultUI = null;
	
	public static void Terminate()
	{
		MainManager aMe = MainManager.GetInstance();
		if (aMe == null)
		{
			return;
		}
		
		GameObject.Destroy(aMe.gameObject);
	}
	
	public static Menu_Main GetMainMenu()
	{
		return (MainManager.GetInstance() != null) ? MainManager.GetInstance().mMainMenu : null;
	}
	
	public static WaveController GetWave()
	{
		return (MainManager.GetInstance() != null) ? MainManager.GetInstance().mWave : null;
	}
	
	public static PlayerController GetPlayer()
	{
		return (MainManager.GetInstance() != null) ? MainManager.GetInstance().mPlayer : null;
	}
	
	public static SharkController GetShark()
	{
		return (MainManager.GetInstance() != null) ? MainManager.GetInstance().mShark : null;
	}
	
	public static void SetAutoRetry(bool iIs)
	{
		if (MainManager.GetInstance() == null)
		{
			return;
		}
		
		MainManager.GetInstance().mIsAutoRetry = iIs;
	}
	
	public static bool IsAutoRetry()
	{
		return (MainManager.GetInstance() != null) ? MainManager.GetInstance().mIsAutoRetry : false;
	}

	public static void SetPlaying(bool iIs)
	{
		if (MainManager.GetInstance() == null)
		{
			return;
		}
		
		MainManager.GetInstance().mIsPlaying = iIs;
	}
	
	public static bool IsPlaying()
	{
		return (MainManager.GetInstance() != null) ? MainManager.GetInstance().mIsPlaying : false;
	}
	
	public static bool IsPause()
	{
		return (MainManager.GetInstance() != null) ? MainManager.GetInstance().mIsPause : false;
	}
	
	public static float GetTime()
	{
		return (MainManager.GetInstance() != null) ? MainManager.GetInstance().mTime : 0.0f;
	}
	
	/// <summary>
	/// With no instance this falls back to Unity's frame delta rather than zero, so movement driven
	/// by it still advances.
	/// </summary>
	public static float GetDeltaTime()
	{
		return (MainManager.GetInstance() != null) ? MainManager.GetInstance().mDeltaTime : Time.deltaTime;
	}
	
	public static MainResult GetResult()
	{
		return (MainManager.GetInstance() != null) ? MainManager.GetInstance().mResult : null;
	}
	
	public static Transform GetCameraBinder()
	{
		return (MainManager.GetInstance() != null) ? MainManager.GetInstance().mCameraBinder : null;
	}
	
	/// <summary>
	/// Needs a live instance, since the Coin prefab is read from it directly.
	/// </summary>
	public static void GenerateCoin(Transform iLocator)
	{
		SceneManager.InstantiateOnScene<CoinController>(MainManager.GetInstance().Coin, iLocator);
	}
	
	public static void SetCamera(Vector3 iPosition, Quaternion iRotation)
	{
		SetCamera(iPosition, iRotation, 0.0f);
	}
	
	/// <summary>
	/// Binds the camera to the session's binder, or to null when no instance exists, with iSeconds
	/// passed through; the two-argument overload passes zero.
	/// </summary>
	public static void SetCamera(Vector3 iPosition, Quaternion iRotation, float iSeconds)
	{
		CameraController aCamera = CameraController.GetInstance();
		if (aCamera == null)
		{
			return;
		}
		
		Transform aBinder = null;
		if (MainManager.GetInstance() != null)
		{
			aBinder = MainManager.GetInstance().mCameraBinder;
		}
		
		aCamera.Bind(aBinder, iPosition, iRotation, iSeconds);
	}
	
	/// <summary>
	/// A second call while already paused returns early, so the broadcast and Game.SetPause happen
	/// once per pause.
	/// </summary>
	public static void Pause()
	{
		if (IsPause())
		{
			return;
		}
		
		SceneManager.Broadcast("SetPause", true);
		MainManager.GetInstance().mIsPause = true;
		Game.SetPause(true);
	}
	
	public static void Resume()
	{
		if (!IsPause())
		{
			return;
		}
		
		SceneManager.Broadcast("SetPause", false);
		MainManager.GetInstance().mIsPause = false;
		Game.SetPause(false);
	}
	
	/// <summary>
	/// Resumes first so the pause flag and Game's pause state are cleared before the main scene is
	/// requested again; only this path passes true, Exit passes false.
	/// </summary>
	public static void Restart()
	{
		Resume();
		SceneManager.RequestScene(Game.Scene.MAIN, true);
	}
	
	public static void Exit(Game.Scene iScene)
	{
		Resume();
		SceneManager.RequestScene(iScene, false);
	}
	
	/// <summary>
	/// Acts only while playing. mIsPlaying is cleared before the coroutine starts, so Update
	/// returns early on later frames and does not call End again. The shark is disabled and any
	/// pause lifted so the end sequence runs.
	/// </summary>
	public static void End()
	{
		MainManager aMe = MainManager.GetInstance();
		
		if (!IsPlaying())
		{
			return;
		}
		
		Resume();
		MainManager.GetInstance().mShark.SetEnabled(false);
		aMe.mIsPlaying = false;
		
		aMe.StartCoroutine(aMe.EndProcess());
	}
	
	/// <summary>
	/// Commits before clearing, since clearing first would commit zeros; game data is then saved.
	/// </summary>
	public static void ReflectResult()
	{
		MainManager aMe = MainManager.GetInstance();
		
		aMe.mResult.ReflectResult();
		aMe.mResult.ClearResult();
        
        GameData.Save(true);
	}
	
	public YieldInstruction Prepare()
	{
		return StartCoroutine(PrepareProcess());
	}
	
	public YieldInstruction Finish()
	{
		return StartCoroutine(TerminateProcess());
	}
	
	/// <summary>
	/// Takes the wave's current distance as the baseline so the first played frame does not count
	/// distance covered before play. When BootTutorial returns true, playing stays false and
	/// neither the start UI nor the wave is started here.
	/// </summary>
	public void Begin()
	{
		SoundManager.Play(mBGM);
		
		mMainMenu.UpdateStatus();
		mPreviousDistance = mWave.GetDistance();
		
		mIsPlaying = !TutorialManager.BootTutorial();
		if (mIsPlaying)
		{
			UI_Manager.CreateUI<Transform>("UI_PlayStart");
			mWave.SetPlaying(true);
		}
	}
	
	/// <summary>
	/// Restores the defaults and replaces the result with a fresh MainResult.
	/// </summary>
	protected override void Initialize()
	{
		mBGM = BGM.WALK;
		mMainMenu = null;
		mWave = null;
		mPlayer = null;
		mCameraBinder = null;
		mIsAutoRetry = false;
		mIsPlaying = false;
		mIsPause = false;
		mTime = 0.0f;
		mDeltaTime = 0.0f;
		mResult = new MainResult();
		mPreviousDistance = 0.0f;
		mResultUI = null;
	}
	
	/// <summary>
	/// Early returns run in order: scene change, not playing, paused. Only past all three does game
	/// time advance. The score is recomputed after distance is added so the menu shows this frame's
	/// totals.
	/// </summary>
	private void Update()
	{
		mDeltaTime = Time.deltaTime;
		
		if (SceneManager.IsChangeScene())
		{
			return;
		}
		
		if (!IsPlaying())
		{
			return;
		}
		
		if (IsPause())
		{
			return;
		}
		
		// 時間取得
		mTime += mDeltaTime;
		
		// 移動距離取得
		mResult.AddDistance(Mathf.Abs(mWave.GetDistance() - mPreviousDistance));
		mPreviousDistance = mWave.GetDistance();
		
		// スコア更新
		mResult.UpdateScore();
		
		// メインメニュー更新
		mMainMenu.UpdateStatus();
		
		// プレイヤーの状態を調べて、失敗していたら終了
		if (mPlayer.IsFailed())
		{
			End();
		}
	}
	
	/// <summary>
	/// Waits one second after the end, then either restarts for auto-retry or plays the clear music
	/// and opens the result menu as a child of the main menu.
	/// </summary>
	private IEnumerator EndProcess()
	{
		yield return new WaitForSeconds(1.0f);
		
		if (mIsAutoRetry)
		{
			Restart();
		}
		else
		{
			SoundManager.Play(BGM.CLEAR);
            
            UI_Manager.BootChildMenu(mMainMenu, "Menu_Result");
			
			UI_Manager.GetMenu<Menu_Result>("Menu_Result", false);
		}
	}
	
	/// <summary>
	/// The yield return null steps spread loading over several frames; each object is created,
	/// placed and then set up.
	/// </summary>
	private IEnumerator PrepareProcess()
	{
		Stage aStage = Stages.GetInstance().GetCurrentStage();
		
		// マップロード
		yield return MapManager.Load(aStage.ID);
		
		// メインメニュー作成
		mMainMenu = UI_Manager.GetMenu<Menu_Main>(@"Menu_Main", true);
		
		yield return null;
		
		UI_Manager.BootMenu(this.gameObject, "Menu_Main");
		
		yield return null;
		
		// ウェーブ情報ロード
		Transform aResource_Wave = PrepareResource(string.Format(@"Waves/Wave_{0:000}", aStage.ID));
		yield return null;
		
		// ウェーブ生成
		mWave = PrepareInstance<WaveController>(aResource_Wave);
		yield return null;
		
		// ウェーブセットアップ
		mWave.SetUp(aStage);
		
		aResource_Wave = null;
		yield return null;
		
		// プレイヤー情報ロード
		Transform aResource_Player = PrepareResource(@"Objects/Player");
		yield return null;
		
		// プレイヤー生成
		mPlayer = PrepareInstance<PlayerController>(aResource_Player);
		yield return null;
		
		// プレイヤー位置設定
		mPlayer.transform.localPosition = Vector3.zero;
		mPlayer.transform.localRotation = Quaternion.Euler(0.0f, -90.0f, 0.0f);
		// Position and rotation are overridden here, but the prefab's own scale is kept.
		mPlayer.transform.localScale = aResource_Player.localScale;
		
		// プレイヤーセットアップ
		mPlayer.SetUp();
		
		aResource_Player = null;
		yield return null;
		
		// シャーク情報ロード
		Transform aResource_Shark = PrepareResource(@"Objects/Shark");
		yield return null;
		
		// シャーク生成
		mShark = PrepareInstance<SharkController>(aResource_Shark);
		yield return null;
		
		// シャーク位置設定
		mShark.transform.localPosition = Vector3.forward * 2.0f;
		mShark.transform.localRotation = Quaternion.Euler(0.0f, -90.0f, 0.0f);
		mShark.transform.localScale = aResource_Shark.localScale;
		
		// シャーク配置
		mShark.SetUp();
		
		aResource_Shark = null;
		yield return null;
		
		// The shark is created for every stage but enabled only when the stage has one.
		mShark.SetEnabled(aStage.IsShark);
		
		// カメラバインダー生成
		mCameraBinder = new GameObject(@"CameraBinder").transform;
		mCameraBinder.parent = mPlayer.transform;
		mCameraBinder.localPosition = Vector3.zero;
		mCameraBinder.localRotation = Quaternion.identity;
		mCameraBinder.localScale = Vector3.one;
		mCameraBinder.parent = null;
		
		PositionTracer aTracer = mCameraBinder.gameObject.AddComponent<PositionTracer>();
		aTracer.SetTarget(mPlayer.transform);
		
		CameraController aCamera = CameraController.GetInstance();
		aCamera.SetArea(MapManager.GetCameraArea());
		
		// Once loading is done, unused assets are unloaded and a garbage collection is forced
		// before play begins.
		yield return new WaitForSeconds(0.1f);
		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();
		yield return null;
		
		yield return new WaitForSeconds(0.5f);
		
		// Begin plays mBGM again when play starts.
		SoundManager.Play(mBGM);
		SoundManager.Stop();
		yield return null;
	}
	
	/// <summary>
	/// Waits for each menu to finish shutting down before moving on; the map is released last.
	/// </summary>
	private IEnumerator TerminateProcess()
	{
		// メインメニュー破棄
		mMainMenu.Terminate();
		while (mMainMenu.IsBoot()) { yield return null; }
		mMainMenu = null;
		
		yield return null;
		
		// The result and pause menus are not terminated here, only waited on if they exist and are
		// still booted.
		GARRILIX_Menu aMenu = UI_Manager.GetMenu<GARRILIX_Menu>(@"Menu_Result", false);
		if (aMenu != null) { while (aMenu.IsBoot()) { yield return null; } }
		
		aMenu = UI_Manager.GetMenu<GARRILIX_Menu>(@"Menu_Pause", false);
		if (aMenu != null) { while (aMenu.IsBoot()) { yield return null; } }
		
		// カメラ破棄
		CameraController aCamera = CameraController.GetInstance();
		aCamera.Unbind();
		
		yield return null;
		
		// カメラバインダー破棄
		GameObject.Destroy(mCameraBinder.gameObject);
		TerminateInstance(ref mCameraBinder);
		
		yield return null;
		
		// プレイヤー破棄
		TerminateInstance(ref mPlayer);
		yield return null;
		
		// シャーク破棄
		TerminateInstance(ref mShark);
		yield return null;
		
		// リザルトUI破棄
		if (mResultUI != null)
		{
			GameObject.Destroy(mResultUI.gameObject);
			mResultUI = null;
		}

		// メニュー破棄
		UI_Manager.DestroyMenus();
		yield return null;
		
		// マップ破棄
		yield return MapManager.Release();
	}
	
	private Transform PrepareResource(string iResourcePath)
	{
		return Resources.Load(iResourcePath, typeof(Transform)) as Transform;
	}
	
	/// <summary>
	/// This overload spawns at the prefab's own local position.
	/// </summary>
	private T_TYPE PrepareInstance<T_TYPE>(Transform iResource) where T_TYPE : Component
	{
		return PrepareInstance<T_TYPE>(iResource, iResource.localPosition);
	}
	
	private T_TYPE PrepareInstance<T_TYPE>(Transform iResource, Vector3 iPosition) where T_TYPE : Component
	{
		// Uses the prefab's rotation and returns the requested component from the spawned root,
		// which is null if the root lacks it.
		Transform aTransform = SceneManager.InstantiateOnScene<Transform>(iResource, iPosition, iResource.localRotation);
		iResource = null;
		
		return aTransform.GetComponent<T_TYPE>();
	}
	
	/// <summary>
	/// Nulls the caller's field through ref, so it reads null at once even though Unity destroys
	/// the object at the end of the frame; a null reference is ignored.
	/// </summary>
	private void TerminateInstance<T_TYPE>(ref T_TYPE iInstance) where T_TYPE : Component
	{
		if (iInstance == null)
		{
			return;
		}
		
		GameObject.Destroy(iInstance.gameObject);
		iInstance = null;
	}
}
