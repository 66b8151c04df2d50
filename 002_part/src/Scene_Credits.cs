/*
 * Credits scene: it loads map 101 and its menu, adds a credit effect only when the game is
 * cleared, and frees unused assets. Its interrupts boot the menu and the ending music on fade-in
 * and stop the music when leaving for any scene but the title. Teardown removes the menu, effect
 * and map, then saves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Scene_Credits : Scene
{
	private const string		MENU_NAME	= "Menu_Credits";
	private const int			STAGE_ID	= 101;
	
	private Transform			mCreditEffect;
	private Transform			mStageClear;

	/// <summary>
	/// シーンの初期化
	/// </summary>
	protected override IEnumerator SceneInitialize ()
	{
		yield return MapManager.Load (STAGE_ID);
		yield return null;
		MapManager.Load (STAGE_ID);		// 共通オブジェクト生成
		UI_Manager.GetMenu<GARRILIX_Menu> (MENU_NAME, true);
		yield return null;
		if(Game.IsClear ())
		{
			mCreditEffect		= UI_Manager.CreateUI<Transform> ("UI_CreditEff");
			yield return null;
		}
		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();
		yield return null;
		// BGM再生
		if (SceneManager.GetPreviousScene () != Game.Scene.TITLE) {
			SoundManager.Play(BGM.Ending);
			// SEが再生チェックするタイミングでBGMを停止しないとなぜかBGMが0から再生しない
			SoundManager.Stop ();
		}
	}

	/// <summary>
	/// シーンの終了
	/// </summary>
	protected override IEnumerator SceneTerminate ()
	{
		yield return TerminateMenu(MENU_NAME);
		// The effect exists only if Game.IsClear() was true during initialization, hence the null
		// check.
		if (mCreditEffect != null) {
			Object.Destroy (mCreditEffect.gameObject);
			mCreditEffect		= null;
			yield return null;
		}
		yield return MapManager.Release ();
		UI_Manager.DestroyMenus ();
		yield return null;
		GameData.Save (false);
	}
	
	/// <summary>
	/// 割り込み処理
	/// </summary>
	/// <param name="iParameter"></param>
	public override int Interrupt (int iParameter)
	{
		if (iParameter == Scene.INTERRUPT_FADE_IN_START) {
			UI_Manager.BootMenu (null, MENU_NAME);
			TutorialManager.BootTutorial ();
			if (SceneManager.GetPreviousScene() != Game.Scene.TITLE) {
				SoundManager.Play(BGM.Ending);
				Game.SetWaterSound (true);
			}
		} else if (iParameter == Scene.INTERRUPT_FADE_OUT_FINISH) {
			// Music keeps playing when returning to the title, which pairs with the title check at
			// fade-in.
			if (SceneManager.GetRequestScene() != Game.Scene.TITLE) {
				SoundManager.Stop (1.0f);
				Game.SetWaterSound (false);
			}
		}
		return base.Interrupt (iParameter);
	}
}
