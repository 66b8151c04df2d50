/*
 * Pause menu with resume, retry and exit. Resume only closes the menu; the parent screen resumes
 * the game when it sees this menu dismissed. Retry and exit open a yes/no dialog, whose answer
 * arrives in OnDialogFinish, routed by the request flag set on press. The menu fades in and out
 * over 0.3 s through OnUpdateAlpha.
 */
using UnityEngine;
using System.Collections;

public class Menu_Pause : GARRILIX_Menu {
  /// <summary>
  /// Blocks a second press within the same frame. Update clears it every frame, and BringIn resets
  /// it.
  /// </summary>
  private bool mIsPressed;

  private bool mIsRetryRequest;

  private bool mIsExitRequest;

  public override bool OnButtonPressed(GARRILIX_ButtonAction iButton) {
    if (SceneManager.IsChangeScene()) {
      return false;
    }

    if (IsTerminate()) {
      return false;
    }

    if (!IsEnable()) {
      return false;
    }

    if (mIsPressed) {
      return false;
    }

    if (iButton.name == "Resume") {
      Terminate();
      mIsPressed = true;
      return true;
    }
    else if (iButton.name == "Retry") {
      // The dialog reports back to this object, where OnDialogFinish reads the result.
      UI_Manager.BootCommonDialogYesNo(gameObject, GameStrings.GetString("Pause_RetryQuestion"));
      mIsRetryRequest = true;
      mIsPressed      = true;
      return true;
    }
    else if (iButton.name == "Exit") {
      UI_Manager.BootCommonDialogYesNo(gameObject, GameStrings.GetString("Pause_ExitQuestion"));
      mIsExitRequest = true;
      mIsPressed     = true;
      return true;
    }

    return base.OnButtonPressed(iButton);
  }

  protected override void OnBack() {
    if (SceneManager.IsChangeScene()) {
      return;
    }

    if (IsTerminate()) {
      return;
    }

    if (!IsEnable()) {
      return;
    }

    if (mIsPressed) {
      return;
    }

    Terminate();
    mIsPressed = true;
  }

  /// <summary>
  /// Fades from 1 to 0 linearly over 0.3 s, with iTween calling OnUpdateAlpha by name.
  /// </summary>
  public override void Terminate() {
    base.Terminate();

    Hashtable aParam = iTween.Hash();
    aParam.Add("from", 1.0f);
    aParam.Add("to", 0.0f);
    aParam.Add("time", 0.3f);
    aParam.Add("easetype", iTween.EaseType.linear);
    aParam.Add("onupdate", "OnUpdateAlpha");
    iTween.ValueTo(gameObject, aParam);
  }

  protected override void BringIn(GameObject iResumeObject) {
    base.BringIn(iResumeObject);
    // Request flags from an earlier showing are cleared, and the menu starts transparent before
    // fading in.
    mIsPressed      = false;
    mIsRetryRequest = false;
    mIsExitRequest  = false;

    OnUpdateAlpha(0.0f);
    Hashtable aParam = iTween.Hash();
    aParam.Add("from", 0.0f);
    aParam.Add("to", 1.0f);
    aParam.Add("time", 0.3f);
    aParam.Add("easetype", iTween.EaseType.linear);
    aParam.Add("onupdate", "OnUpdateAlpha");
    iTween.ValueTo(gameObject, aParam);
  }

  protected override void Start() {
    base.Start();

    OnUpdateAlpha(0.0f);
  }

  private void Update() {
    mIsPressed = false;
  }

  private void OnDialogFinish(GARRILIX_Dialog iDialog) {
    // Retry is checked before exit. YES restarts the run or exits to stage select, and the flag is
    // cleared whatever the answer.
    if (mIsRetryRequest) {
      if (iDialog.GetResult() == UI_Manager.DIALOG_YES) {
        MainManager.Restart();
      }
      mIsRetryRequest = false;
    }
    else if (mIsExitRequest) {
      if (iDialog.GetResult() == UI_Manager.DIALOG_YES) {
        MainManager.Exit(Game.Scene.STAGE_SELECT);
      }
      mIsExitRequest = false;
    }
  }

  private void OnUpdateAlpha(float iAlpha) {
    UI_Color aColor = GetComponent<UI_Color>();
    aColor.SetAlpha(iAlpha);
  }
}
