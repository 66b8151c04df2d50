/*
 * Loads the MainManager prefab from Resources, places it in the scene and waits for its Prepare
 * coroutine before the scene counts as initialized. On exit it finishes and terminates the
 * manager, then may show a full-screen ad and hold the transition until the ad closes. Interrupt
 * parameter 5 begins the manager; parameter 2 fades sound over two seconds and resumes the
 * manager.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// メインシーンクラス
/// </summary>
public class Scene_Main : Scene
{
	public Scene_Main()
	{
	}

	protected override IEnumerator SceneInitialize()
	{
		//
		// マネージャの初期化
		//
		MainManager aManager_Resource = (MainManager)Resources.Load ("Objects/MainManager", typeof(MainManager));
		yield return null;
		SceneManager.InstantiateOnScene (aManager_Resource);
		yield return null;
		aManager_Resource = null;

		//
		// マネージャの使用準備
		//
		yield return EL_Singleton<MainManager>.GetInstance ().Prepare ();
	}

	protected override IEnumerator SceneTerminate()
	{
		// The null check means Finish and Terminate are skipped when initialization never created
		// the manager.
		if (EL_Singleton<MainManager>.GetInstance () != null)		// MainManager が生成されている場合はシーンから削除。
		{
			yield return EL_Singleton<MainManager>.GetInstance ().Finish ();
			MainManager.Terminate ();
		}

		yield return null;

		//
		// フルスクリーン広告の表示
		//

		if (SceneManager.GetRequestScene() != Game.Scene.MAIN)
		{
			// An ad is shown only when the requested scene is not the main scene itself, the
			// tutorial is finished and Game.IsReleaseAd() is false.
			if (TutorialManager.IsFinish(TutorialPhase.FINISH) == true)
			{
				if (Game.IsReleaseAd() == false)
				{
					Native.ShowFullScreenAds ();

					// フルスクリーン広告の表示が終わるまで待つ
					while (Native.IsFullScreenAds () == true)
					{
						yield return null;
					}
				}
			}
		}
	}

	/// <summary>
	/// 割り込み処理
	/// </summary>
	/// <param name="iParameter">パラメータ</param>
	public override int Interrupt(int iParameter)
	{
		if (iParameter == Scene.INTERRUPT_FADE_IN_START)
		{
			EL_Singleton<MainManager> . GetInstance () . Begin ();
		}
		else if (iParameter == Scene.INTERRUPT_FADE_OUT_FINISH)
		{
			SoundManager.Stop (2f);
			MainManager.Resume ();
		}

		return base.Interrupt(iParameter);
	}
}
