/*
 * Sets up the title scene: it loads map 101, binds the camera to the title locator, loads the map
 * a second time, then sweeps unused assets. After short waits it requests the player's leaderboard
 * state and primes the title BGM unless the previous scene was the credits. Interrupt parameter 5
 * boots the title menu and the tutorial check, parameter 6 may open the language menu on top of
 * the title menu, and parameter 2 stops the music unless the credits come next.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// タイトルシーンクラス
/// </summary>
public class Scene_Title : Scene
{
	/// <summary>
	/// 読み込みメニューの名前
	/// </summary>
	const string MENU_NAME = "Menu_Title";
	
	/// <summary>
	/// 言語選択メニューの名前
	/// </summary>
	const string MENU_LANGUAGE = "Menu_Language";

	public Scene_Title()
	{
	}

	protected override IEnumerator SceneInitialize()
	{
		// マップの設置
		yield return MapManager . Load (101);

		// カメラの設定
		Transform aCameraLocator = (Transform)Resources.Load ("Objects/TitleCameraLocator", typeof(Transform));
		CameraController.GetInstance().Bind (null, aCameraLocator.position, aCameraLocator.rotation);

		// マップの再読み込み（最初のマップ読み込みが終わる前にメニューの読み込みが始まってしまうので）
		yield return MapManager . Load (101);

		// 最適化
		yield return new WaitForSeconds (0.1f);
		yield return Resources.UnloadUnusedAssets ();
		System.GC.Collect ();
		yield return null;

		// その他初期化
		yield return new WaitForSeconds (0.1f);						// 初期化がうまくいかないことがたまにあるので、ちょっと余分に待ちます
		// The 0.1 second wait before this request follows the existing note that initialization
		// sometimes fails.
		EL_Singleton<EL_GameServices>.GetInstance().RequestOwnLeaderBoardState("YOUR_LEADERBOARD_ID");

		// BGMの再生
		if (SceneManager . GetPreviousScene () != Game.Scene.CREDITS)
		{
			SoundManager.Play (BGM . TITLE_BGM);
			SoundManager.Stop();
			yield return null;
		}
	}

	protected override IEnumerator SceneTerminate()
	{
		// The language menu is booted with the title menu's object as its first argument, so it is
		// terminated before the title menu.
		yield return TerminateMenu (MENU_LANGUAGE);

		// メニューの削除
		yield return TerminateMenu (MENU_NAME);
		
		// カメラの設定
		CameraController.GetInstance ().SetCameraParametersDefault ();
		
		yield return MapManager . Release ();
		
		UI_Manager.DestroyMenus (); // ここだといらないかもしれんけど、念のため

		yield return null;
	}

	/// <summary>
	/// 割り込み処理
	/// </summary>
	/// <param name="iParameter">パラメータ</param>
	public override int Interrupt(int iParameter)
	{
		if (iParameter == Scene.INTERRUPT_FADE_IN_START)
		{
			// BGMの再生
			if (SceneManager . GetPreviousScene () != Game . Scene . CREDITS)
			{
				SoundManager.Play(BGM . TITLE_BGM);
				Game.SetWaterSound (true);
			}

			UI_Manager.BootMenu (null, MENU_NAME);

			TutorialManager . BootTutorial ();	// 自動でチュートリアルが終わっているかを判別する。
		}

		// 言語選択
		else if (iParameter == Scene.INTERRUPT_FADE_IN_FINISH)
		{
			// The language menu opens only while IsLanguageQuestion() is false.
			if (Game . IsLanguageQuestion () == false)
			{
				// With false, GetMenu does not load the menu, so the title menu must already have
				// been booted by parameter 5 before aMenuComponent.gameObject is read.
				Menu_Title aMenuComponent = UI_Manager.GetMenu<Menu_Title>(MENU_NAME, false);
				UI_Manager.BootMenu(aMenuComponent.gameObject, MENU_LANGUAGE);
			}
		}

		// シーンが離れる場合
		else if (iParameter == Scene.INTERRUPT_FADE_OUT_FINISH)
		{
			// クレジットに飛ぶ場合以外
			if (SceneManager . GetRequestScene () != Game . Scene . CREDITS)
			{
				// BGMの停止
				SoundManager.Stop(1.0f);
				Game . SetWaterSound (false);
			}
		}

		return base.Interrupt(iParameter);
	}
}
