/*
 * Stage select scene: it creates its menu, loads map 103, resets the camera binding and frees
 * unused assets. Its interrupts boot the menu and tutorial at fade-in and stop the music at
 * fade-out. Teardown releases the menu and map, then saves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Scene_StageSelect : Scene
{
	private const string		MENU_NAME		= "Menu_StageSelect";
	private const string		MENU_NAME_002	= "Menu_ItemSelect";
	private const int			MAP_ID			= 103;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public Scene_StageSelect ()
	{
	}
	
	/// <summary>
	/// シーンの初期化
	/// </summary>
	protected override IEnumerator SceneInitialize ()
	{
		UI_Manager.GetMenu<GARRILIX_Menu> (MENU_NAME, true);
		yield return null;
		yield return MapManager.Load (MAP_ID);
		CameraController.GetInstance().Bind (null, Vector3.zero, Quaternion.identity);
		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();
		yield return null;
		
		// BGM再生
		if (SoundManager.GetCurrentBGM () != BGM.StageSelect) {
			SoundManager.Play(BGM.StageSelect);
			// SEが再生チェックするタイミングでBGMを停止しないとなぜかBGMが0から再生しない
			SoundManager.Stop ();
			yield return null;
			// SoundManager.Stopでは時間がかかるので即停止してスタート音を入れると不自然。
			// なので待ってスタートさせる
			while (SoundManager.IsPlayingBGM ()) {
				yield return null;
			}
		}
	}

	/// <summary>
	/// シーンの終了
	/// </summary>
	protected override IEnumerator SceneTerminate ()
	{
		yield return TerminateMenu(MENU_NAME);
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
			// Plays only if nothing is playing, which is the case after the restart path in
			// SceneInitialize. Music left running is not restarted.
			if (!SoundManager.IsPlayingBGM ()) {
				SoundManager.Play(BGM.StageSelect);
			}
			TutorialManager.BootTutorial ();
		} else if (iParameter == Scene.INTERRUPT_FADE_OUT_FINISH) {
			// Unlike the credits scene, the music is stopped on every exit, whatever the target
			// scene.
			SoundManager.Stop (1.0f);
		}
		return base.Interrupt (iParameter);
	}
}
