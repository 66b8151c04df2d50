/*
 * Builds the gear selection scene: it binds the camera to a locator, loads map 102, creates player
 * and board locators plus the Player object, hands them to Menu_ItemSelect and boots that menu,
 * then sweeps unused assets and primes the BGM. Termination runs roughly in reverse: camera
 * defaults, map release, menu teardown and player removal, menu destruction, then a save.
 * Interrupt parameter 5 starts the tutorial check and the BGM if none is playing; parameter 2
 * fades the sound out.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ステータスシーンクラス
/// </summary>
public class Scene_Status : Scene
{
	/// <summary>
	/// 読み込みメニューの名前
	/// </summary>
	const string MENU_NAME = "Menu_ItemSelect";

	public Scene_Status()
	{
	}

	protected override IEnumerator SceneInitialize()
	{
		//
		// カメラの設定
		//
		Transform aCameraLocaror = (Transform)Resources.Load ("Objects/ItemSelect_CameraLocator", typeof(Transform));
		// Only position and rotation are read from the locator asset, so it is not instantiated
		// here.
		CameraController.GetInstance().Bind (null, aCameraLocaror.position, aCameraLocaror.rotation);

		yield return null;

		//
		// マップの設置
		//
		yield return MapManager . Load (102);

		//
		// プレイヤーの用意
		//

		// ロケーターの設置
		Transform aResource_PlayerLocator = (Transform)Resources.Load ("Objects/ItemSelect_PlayerLocator", typeof(Transform));
		// Scene copies of both locators, not the loaded assets, are what SetUpPlayer receives
		// below.
		Transform aPlayerLocator = Object.Instantiate (aResource_PlayerLocator);
		yield return null;

		Transform Resource_BoardLocator = (Transform)Resources.Load ("Objects/ItemSelect_BoardLocator", typeof(Transform));
		Transform aBoardLocator = Object.Instantiate (Resource_BoardLocator);
		yield return null;

		// プレイヤーオブジェクトの設置
		Transform aResource_Player = (Transform)Resources.Load ("Objects/Player", typeof(Transform));
		yield return null;
		Transform aPlayerTransform = SceneManager . InstantiateOnScene <Transform>(aResource_Player);
		yield return null;

		//
		// メニューの起動
		//

		// メニューの取得
		Menu_ItemSelect aMenu = UI_Manager . GetMenu <Menu_ItemSelect>(MENU_NAME, true); // 一度取得したメニューが読み込まれていないなら、その場読み込みをする。

		// Must follow the three instantiations and come before BootMenu, because the menu is
		// booted with the player already attached.
		aMenu . SetUpPlayer (aPlayerTransform, aBoardLocator, aPlayerLocator);

		// メニューの起動
		UI_Manager.BootMenu (null, MENU_NAME);

		//
		// 最適化
		//
		yield return null;
		// The unused-asset sweep and GC run only after every resource above has been loaded and
		// placed, so nothing still needed is unreferenced.
		yield return Resources.UnloadUnusedAssets ();
		System.GC.Collect ();
		yield return null;

		// Skipped when the item-select track is already current. Otherwise Play is followed at
		// once by Stop, and Interrupt parameter 5 later starts the track when IsPlayingBGM reports
		// false.
		if (SoundManager . GetCurrentBGM () != BGM . ITEM_SELECT_BGM)
		{
			SoundManager . Play (BGM . ITEM_SELECT_BGM);
			SoundManager . Stop ();
			yield return null;
		}
	}

	/// <summary>
	/// シーンの終了
	/// </summary>
	protected override IEnumerator SceneTerminate()
	{
		// カメラの設定
		CameraController.GetInstance ().SetCameraParametersDefault ();

		yield return MapManager . Release ();
		
		// メニューの削除
		Menu_ItemSelect aMenu = UI_Manager . GetMenu <Menu_ItemSelect>(MENU_NAME, false);
		// With false, GetMenu does not load the menu, so it can be null here; Terminate runs
		// before RemovePlayer.
		if (aMenu != null)
		{
			aMenu.Terminate ();	// 読み込んだマップオブジェクトなどを削除しなければいけない
			aMenu.RemovePlayer ();
		}

		yield return null;

		UI_Manager.DestroyMenus (); // ここだといらないかもしれんけど、念のため

		yield return null;

		// The save is the last step, after every menu has been destroyed.
		GameData . Save (false);	// セーブ
	}

	/// <summary>
	/// 割り込み処理
	/// </summary>
	/// <param name="iParameter">パラメータ</param>
	public override int Interrupt(int iParameter)
	{
		if (iParameter == Scene.INTERRUPT_FADE_IN_START)
		{
			TutorialManager . BootTutorial ();	// 自動でチュートリアルが終わっているかを判別する。

			// BGMの再生
			if (SoundManager . IsPlayingBGM () == false)
			{
				SoundManager . Play (BGM . ITEM_SELECT_BGM);
			}
		}
		else if (iParameter == Scene.INTERRUPT_FADE_OUT_FINISH)
		{
			SoundManager . Stop (1.0f);
		}

		return base.Interrupt(iParameter);
	}
}
