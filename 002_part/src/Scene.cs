/*
 * Base state for each game scene: it runs a scene's setup and teardown as coroutines on the owning
 * SceneManager. Enter runs the subclass SceneInitialize to its end before SceneStart begins the
 * fade-in. Only the loading-start interrupt triggers ExitProcess, which runs SceneTerminate,
 * destroys the scene's objects, saves, and then asks the manager to change to the requested scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Scene : EL_FSMState<Game.Scene, SceneManager>
{
	/// <summary>
	/// Interrupt codes that SceneManager sends in this order during one scene change: fade-out
	/// start and finish, loading start and finish, fade-in start and finish.
	/// </summary>
	public const int INTERRUPT_FADE_OUT_START = 1;
	public const int INTERRUPT_FADE_OUT_FINISH = 2;
	public const int INTERRUPT_LOADING_START = 3;
	public const int INTERRUPT_LOADING_FINISH = 4;
	public const int INTERRUPT_FADE_IN_START = 5;
	public const int INTERRUPT_FADE_IN_FINISH = 6;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public Scene ()
	{
	}

	/// <summary>
	/// シーン初期化
	/// </summary>
	protected virtual IEnumerator SceneInitialize ()
	{
		yield return null;
	}

	/// <summary>
	/// シーン終了
	/// </summary>
	protected virtual IEnumerator SceneTerminate ()
	{
		yield return null;
	}

	/// <summary>
	/// 有効化する際の処理
	/// </summary>
	public sealed override void Enter ()
	{
		GetThis ().StartCoroutine (EnterProcess ());
	}

	/// <summary>
	/// 無効化する際の処理
	/// </summary>
	public sealed override void Exit ()
	{
	}

	/// <summary>
	/// 割り込み処理
	/// </summary>
	/// <returns>割り込み時の戻り値.</returns>
	/// <param name="iParameter">割り込みパラメータ.</param>
	public override int Interrupt (int iParameter)
	{
		if (iParameter == INTERRUPT_LOADING_START) {
			GetThis ().StartCoroutine (ExitProcess ());
		}
		// When the FSM returns 0 for loading start, SceneManager changes state itself. This
		// nonzero value leaves the change to ExitProcess.
		return 1;
	}

	protected YieldInstruction TerminateMenu (string iMenuName)
	{
		return TerminateMenu (UI_Manager.GetMenu<GARRILIX_Menu> (iMenuName, false));
	}
	protected YieldInstruction TerminateMenu (GARRILIX_Menu iMenu)
	{
		return GetThis ().StartCoroutine (TerminateMenuProcess (iMenu));
	}
	private IEnumerator TerminateMenuProcess (GARRILIX_Menu iMenu)
	{
		// Terminate is called again every frame until the menu reports it is terminated, and the
		// next loop then waits while it is still booted. A null menu skips both loops and only
		// waits one frame.
		while (iMenu != null && !iMenu.IsTerminate ()) {
			iMenu.Terminate ();
			yield return null;
		}
		while (iMenu != null && iMenu.IsBoot ()) {
			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// シーン有効化の実体
	/// </summary>
	public IEnumerator EnterProcess ()
	{
		yield return GetThis ().StartCoroutine (SceneInitialize ());
		GetThis ().SceneStart ();
	}

	/// <summary>
	/// シーン無効化の実体
	/// </summary>
	private IEnumerator ExitProcess ()
	{
		yield return GetThis ().StartCoroutine (SceneTerminate ());
		yield return GetThis ().StartCoroutine (GetThis ().DestroyScene (GetID ()));
		GameData.Save (false);
		GetThis ().SceneTerminate ();
	}
}
