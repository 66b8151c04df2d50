/*
 * Options menu with BGM and SE on/off buttons and sliders, language cycling and a help sub-menu.
 * After each change, UpdateStatus reads the current volumes and language back into the widgets.
 * While a slider is being dragged, Update streams its value into SoundManager. The menu fades in
 * and out over 0.3 s: iTween drives OnUpdateAlpha, which sets the UI_Color alpha.
 */
using UnityEngine;
using System.Collections;

public class Menu_Option : GARRILIX_Menu {
  public UI_Slider BGMSlider;
  public UI_Slider SESlider;
  public Renderer[] Languages;

  /// <summary>
  /// Set when an SE slider drag starts, so Update plays one tap at the new volume when the drag
  /// ends.
  /// </summary>
  private bool mIsSamplingSE;

  /// <summary>
  /// Only when this is set does OnDialogFinish act on a dialog answer.
  /// </summary>
  private bool mIsResetRequest;

  protected override void OnBack() {
    if (IsTerminate()) {
      return;
    }

    Terminate();
  }

  public override bool OnButtonPressed(GARRILIX_ButtonAction iButton) {
    if (SceneManager.IsChangeScene()) {
      return false;
    }

    if (!IsEnable()) {
      return false;
    }

    // Grouped buttons report their pressed child through GetCaller. A slider is itself a group,
    // and its caller shows whether the cursor or the bar was hit.
    GARRILIX_ButtonGroup aGroup = iButton as GARRILIX_ButtonGroup;
    if (aGroup != null) {
      if (aGroup.name == "BGM") {
        GARRILIX_ButtonAction aButton = aGroup.GetCaller();
        if (aButton.name == "On") {
          SoundManager.SetVolumeBGM(1.0f);
          UpdateStatus();
        }
        else if (aButton.name == "Off") {
          SoundManager.SetVolumeBGM(0.0f);
          UpdateStatus();
        }
        else if (aButton.name == "Slider") {
          GARRILIX_ButtonGroup aSlider     = aButton as GARRILIX_ButtonGroup;
          GARRILIX_ButtonAction aFromWhere = aSlider.GetCaller();
          // バーからの直接操作は補間する
          BGMSlider.StartSampling(aFromWhere.name != "Cursor");
        }
        return true;
      }
      else if (aGroup.name == "SE") {
        GARRILIX_ButtonAction aButton = aGroup.GetCaller();
        if (aButton.name == "On") {
          SoundManager.SetVolumeSE(1.0f);
          // The tap plays after the SE volume changes, so it sounds at the new volume, or not at
          // all when off.
          SoundManager.Play(SE.UI_TAP_REPEAT);
          UpdateStatus();
        }
        else if (aButton.name == "Off") {
          SoundManager.SetVolumeSE(0.0f);
          SoundManager.Play(SE.UI_TAP_REPEAT);
          UpdateStatus();
        }
        else if (aButton.name == "Slider") {
          GARRILIX_ButtonGroup aSlider     = aButton as GARRILIX_ButtonGroup;
          GARRILIX_ButtonAction aFromWhere = aSlider.GetCaller();
          // バーからの直接操作は補間する
          SESlider.StartSampling(aFromWhere.name != "Cursor");
          mIsSamplingSE = true;
        }
        return true;
      }
      else if (aGroup.name == "Language") {
        GARRILIX_ButtonAction aButton = aGroup.GetCaller();
        if (aButton.name == "Previous") {
          // Cycles through two languages. Previous adds 1 and takes mod 2 (n - 1 = 1), so 0
          // becomes 1 and 1 becomes 0. With two languages, both buttons simply toggle.
          int aLanguage = (int)Localize.GetLanguage();
          int aNumber   = (int)Localize.Language.MAX;
          aLanguage = (aLanguage + (aNumber - 1)) % aNumber;
          Localize.SetLanguage((Localize.Language)aLanguage);
          UpdateStatus();
        }
        else if (aButton.name == "Next") {
          int aLanguage = (int)Localize.GetLanguage();
          int aNumber   = (int)Localize.Language.MAX;
          aLanguage = (aLanguage + 1) % aNumber;
          Localize.SetLanguage((Localize.Language)aLanguage);
          UpdateStatus();
        }
        return true;
      }
    }

    if (iButton.name == "Help") {
      UI_Manager.BootChildMenu(this, "Menu_Help");
      return true;
    }

    return base.OnButtonPressed(iButton);
  }

  /// <summary>
  /// Fades from 1 to 0 linearly over 0.3 s. iTween calls OnUpdateAlpha by name, so renaming that
  /// method breaks the fade.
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
    // Clears any pending SE tap, refreshes the widgets, and starts fully transparent before fading
    // in.
    mIsSamplingSE = false;

    UpdateStatus();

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

    // The gauges are set up, and the menu stays invisible until BringIn fades it in.
    foreach (GARRILIX_Gauge aGauge in GetComponentsInChildren<GARRILIX_Gauge>()) {
      aGauge.SetUp();
    }

    OnUpdateAlpha(0.0f);
  }

  private void Update() {
    if (!IsEnable()) {
      return;
    }

    if (SceneManager.IsChangeScene()) {
      return;
    }

    // Slider values are not applied while the debug menu is open.
    if (GameDebug.IsDebugMenu()) {
      return;
    }

    if (BGMSlider.IsSampling()) {
      SoundManager.SetVolumeBGM(BGMSlider.GetValue());
    }
    if (SESlider.IsSampling()) {
      // 直接操作していると音量が変わるので随時鳴らす
      SoundManager.SetVolumeSE(SESlider.GetValue());
    }
    else if (mIsSamplingSE) {
      SoundManager.Play(SE.UI_TAP_REPEAT);
      mIsSamplingSE = false;
    }
  }

  private void UpdateStatus() {
    BGMSlider.SetValue(SoundManager.GetVolumeBGM());
    SESlider.SetValue(SoundManager.GetVolumeSE());

    int aLanguage = (int)Localize.GetLanguage();
    // Only the renderer at the current language's index is shown, so Languages must be ordered
    // like Localize.Language.
    for (int i = 0; i < Languages.Length; ++i) {
      Languages[i].enabled = (i == aLanguage);
    }
  }

  private void OnDialogFinish(GARRILIX_Dialog iDialog) {
    // On YES, the game data is reset, the title scene is requested and this menu closes. The flag
    // is cleared whatever the answer.
    if (mIsResetRequest) {
      if (iDialog.GetResult() == UI_Manager.DIALOG_YES) {
        EL_Singleton<GameData>.GetInstance().Reset();
        SceneManager.RequestScene(Game.Scene.TITLE, true);
        Terminate();
      }
      mIsResetRequest = false;
    }
  }

  private void OnUpdateAlpha(float iAlpha) {
    UI_Color aColor = GetComponent<UI_Color>();
    aColor.SetAlpha(iAlpha);
  }
}
