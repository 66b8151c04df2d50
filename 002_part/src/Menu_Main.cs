/*
 * Drives the in-game HUD and its touch controls. Each frame, Update keeps the turn buttons held
 * while their fingers stay down, refreshes the live trick readouts, spawns a distance pop-up every
 * PopUpSpan units of wave distance, and rewrites the top status bar. A trick runs from StartTrick
 * to FinishTrick. While it runs, mTrickPlayer is non-null and UpdateTrick keeps the peak angle and
 * height. On a successful landing, FinishTrick saves those peaks into the shared MainResult,
 * awards points and coins, then clears the trick state. Pausing boots the child pause menu, and
 * OnDismissFinish resumes play when that menu closes.
 */
using UnityEngine;
using System.Collections;

public class Menu_Main : GARRILIX_Menu {

  private const string TURN_LEFT_NAME = "TurnLeft";
  private const string TURN_RIGHT_NAME = "TurnRight";
  private const string MENU_NAME_PAUSE = "Menu_Pause";

  public Transform TopLocator;
  public GameObject Pause;
  public GameObject Left;
  public GameObject Right;
  public UI_String Distance;
  public UI_String JumpHeight;
  public UI_String Score;
  public Transform AirTrickLocator;
  public Transform JumpHeightLocator;
  public Transform PopUpLocator;
  public int PopUpSpan;
  public Transform LandingFeedbackLocator;
  public Transform ScoreLocator;
  public Transform SharkAlertLocator;
  public Transform WaveAlertLocator;
  public GameObject NextTutorial;
  public GameObject NextDescription;

  private bool mIsPause;

  /// <summary>
  /// Finger ID holding each turn button, or -1 when none. It is set on press by SearchFinger and
  /// reset to -1 in Update once that finger lifts.
  /// </summary>
  private int mTurnLeftFinger;
  private int mTurnRightFinger;

  /// <summary>
  /// A non-null value marks a trick in progress. StartTrick and FinishTrick both test it, so
  /// repeated calls are ignored.
  /// </summary>
  private PlayerController mTrickPlayer;
  private GameObject       mTurnAngleUI;
  /// <summary>
  /// Peak values of the current trick. They only rise, through UpdateTrick, until FinishTrick
  /// resets them to 0.
  /// </summary>
  private float            mTurnAngle;
  private GameObject       mJumpHeightUI;
  private float            mJumpHeight;


  /// <summary>
  /// Wave distance of the last pop-up. It always advances in whole PopUpSpan steps.
  /// </summary>
  private int mPopUpDistance;
  
  /// <summary>
  /// Alert levels start at 0, so the first call with any other level creates an alert.
  /// </summary>
  private int mSharkAlertLevel;
  
  private Transform mSharkAlert;
  
  private int mWaveAlertLevel;

  private Transform mWaveAlert;
  
  public void SetPause(bool iIs) {
    TutorialManager.SetButtons(Pause, iIs);
  }
   
  public void SetLeft(bool iIs) {
    TutorialManager.SetButtons(Left, iIs);
  }
   
  public void SetRight(bool iIs) {
    TutorialManager.SetButtons(Right, iIs);
  }
  
  public void SetNext(bool iIs) {
    NextTutorial.SetActive(iIs);
  }
  
  public void SetNextDescription(bool iIs) {
    NextDescription.SetActive(iIs);
    NextDescription.GetComponent<SpriteText>().Text = (iIs) ? GameStrings.GetString("Tutorial_Next_Description") : string.Empty;
  }

  public void StartTrick(PlayerController iPlayer) {
    if (mTrickPlayer != null) {
      // 二重起動防止
      return;
    }
    mTrickPlayer  = iPlayer;

    // Both readouts are parented to their locators and zeroed onto them. UpdateTrick(true) then
    // fills them with the player's current values, even when those are below the reset peaks of 0.
    mTurnAngleUI  = UI_Manager.CreateUI<Transform>(AirTrickLocator, "UI_AirTrickScore").gameObject;
    mJumpHeightUI = UI_Manager.CreateUI<Transform>(JumpHeightLocator, "UI_JumpHeightScore").gameObject;

    mTurnAngleUI.transform.localPosition  = Vector3.zero;
    mJumpHeightUI.transform.localPosition = Vector3.zero;

    UpdateTrick(true);
  }

  public void FinishTrick(bool iSuccess) {
    if (mTrickPlayer == null) {
      // 二重終了防止
      return;
    }

    if (iSuccess) {
      // 成功時はスコアに反映しル
      MainResult aResult = MainManager.GetResult();
      // Only a better trick replaces the per-run best angle or height.
      if (mTurnAngle > aResult.GetTurnAngle()) {
        aResult.SetTurnAngle(mTurnAngle);
      }
      if (mJumpHeight > aResult.GetJumpHeight()) {
        aResult.SetJumpHeight(mJumpHeight);
      }

      // パーティクル
      Transform aBase = mTrickPlayer.GetTransform();
      Transform aObject = Resources.Load("Objects/LandingSplash", typeof(Transform)) as Transform;
      SceneManager.InstantiateOnScene<Transform>(aObject, aBase);

      SoundManager.Play(SE.TRICK_SUCCESS);

      // 獲得点数をチェック
      AirTrick aAirTrick = EL_Singleton<AirTricks>.GetInstance().GetAirTrickFromAngle(mTurnAngle);
      Transform aFeedback = UI_Manager.CreateUI<Transform>(LandingFeedbackLocator, aAirTrick.GetBaseUIName());
      aFeedback.localPosition = Vector3.zero;
      aResult.AddScore(aAirTrick.Point);
      aResult.AddTrickCoin(aAirTrick.Coin);

      StartCoroutine(FeedbackProcess(aAirTrick, aFeedback, 0.3f));

      SoundManager.Play(SE.TRICK_SCORE);
      // Tricks with ID 10 or more also play the fever sound.
      if (aAirTrick.ID >= 10) {
        SoundManager.Play(SE.TRICK_SCORE_FEVER);
      }

      // 終了させず少しだけ表示する
      StartCoroutine(DestroyTrickObject(mTurnAngleUI));
      StartCoroutine(DestroyTrickObject(mJumpHeightUI));
    }
    else {
      // トリックが失敗したら即時消滅
      Destroy(mTurnAngleUI);
      Destroy(mJumpHeightUI);
    }

    // Clearing this lets the next StartTrick through and stops UpdateTrick from touching the old
    // readouts.
    mTrickPlayer  = null;
    mTurnAngleUI  = null;
    mJumpHeightUI = null;
    mTurnAngle    = 0.0f;
    mJumpHeight   = 0.0f;
  }

  /// <summary>
  /// The alert is rebuilt only when the level changes. The prefab suffix is the level minus one in
  /// two digits; for example, level 1 gives "UI_SharkComingSoon00" and level 3 gives
  /// "UI_SharkComingSoon02".
  /// </summary>
  public void SetSharkAlertLevel(int iLevel) {
    // 表示位置切り替え
    if (iLevel != mSharkAlertLevel) {
      if (mSharkAlert != null) {
        Destroy(mSharkAlert.gameObject);
        mSharkAlert = null;
      }

      mSharkAlert = UI_Manager.CreateIfUI<Transform>(SharkAlertLocator,
                                                     string.Format("UI_SharkComingSoon{0:00}", iLevel - 1));

      mSharkAlertLevel = iLevel;
    }
  }

  /// <summary>
  /// Works the same way as the shark alert, with the "UI_WaveComingSoon" prefabs.
  /// </summary>
  public void SetWaveAlertLevel(int iLevel) {
    // 表示位置切り替え
    if (iLevel != mWaveAlertLevel) {
      if (mWaveAlert != null) {
        Destroy(mWaveAlert.gameObject);
        mWaveAlert = null;
      }
      
      mWaveAlert = UI_Manager.CreateIfUI<Transform>(WaveAlertLocator,
                                                    string.Format("UI_WaveComingSoon{0:00}", iLevel - 1 ));
      
      mWaveAlertLevel = iLevel;
    }
  }

  private IEnumerator FeedbackProcess(AirTrick iTrick, Transform iFeedback, float iSeconds) {
    // The offset of 20% of the base width is set before reparenting. Assigning Transform.parent
    // keeps the world position, so the local position under ScoreLocator is recomputed from it.
    Transform aShine = UI_Manager.CreateUI<Transform>(iTrick.GetShineUIName());
    aShine.localPosition = (Vector3.left * (UI_Manager.BASED_RESOLUTION.x * 0.2f));
    aShine.parent = ScoreLocator;

    yield return new WaitForSeconds(iSeconds);

    // 吸い込まれて行く
    Vector3 aMove  = aShine.localPosition;
    float   aAngle = (Mathf.PI * 0.5f);
    float   aSeconds = 0.0f;
    // Pulls the shine into ScoreLocator over 0.8 s. The offset is scaled by 1 - sin(π/2 · t/0.8),
    // so at t = 0.4 about 29% of the offset remains: fast at first, then slowing.
    while (aSeconds < 0.8f) {
      float aSin = Mathf.Sin(aAngle * (aSeconds / 0.8f));
      aShine.localPosition = (aMove * (1.0f - aSin));
      aSeconds += Time.deltaTime;
      yield return null;
    }
    // The last frame can stop short of t = 0.8, so the shine is snapped home before its particles
    // stop.
    aShine.localPosition = Vector3.zero;
    foreach (ParticleSystem aParticle in aShine.GetComponentsInChildren<ParticleSystem>()) {
      aParticle.Stop();
    }
  }

  public void UpdateStatus() {
    // Pins TopLocator to the top edge at half the base height. It is lowered by the ad view height
    // unless Game.IsReleaseAd() is true, and the X position is kept.
    Vector3 aLocalPosition = Vector3.zero;
    // 広告ありで位置調整
    aLocalPosition.y = (UI_Manager.BASED_RESOLUTION.y * 0.5f) - (Game.IsReleaseAd() ? 0.0f : UI_Manager.AD_VIEW_SIZE.y);
    aLocalPosition.x = TopLocator.localPosition.x;
    TopLocator.localPosition = aLocalPosition;

    MainResult aResult = MainManager.GetResult();
    // Distance shows 2 decimals, jump height 4, and score as an integer.
    Distance.SetString(string.Format("{0:F2}", aResult.GetDistance()));
    JumpHeight.SetString(string.Format("{0:F4}", aResult.GetJumpHeight()));
    Score.SetString(aResult.GetTotalScore().ToString());
  }

  public override bool OnButtonPressed(GARRILIX_ButtonAction iButton) {
    if (SceneManager.IsChangeScene()) {
      return false;
    }

    if (!IsEnable()) {
      return false;
    }

    PlayerController aPlayer = MainManager.GetPlayer();

    // A turn button records the finger that pressed it. If SearchFinger finds none, the turn is
    // switched off at once.
    if (iButton.name == TURN_LEFT_NAME) {
      mTurnLeftFinger = SearchFinger(iButton.name);
      if (aPlayer != null) {
        aPlayer.SetTurnLeft(mTurnLeftFinger != -1);
      }
      return true;
    }
    else if (iButton.name == TURN_RIGHT_NAME) {
      mTurnRightFinger = SearchFinger(iButton.name);
      if (aPlayer != null) {
        aPlayer.SetTurnRight(mTurnRightFinger != -1);
      }
      return true;
    }
    else if (iButton.name == "Pause") {
      PauseProcess();
      return true;
    }
    if (iButton.name == "Next") {
      TutorialManager.Feedback();
      return true;
    }

    return base.OnButtonPressed(iButton);
  }
  
  /// <summary>
  /// Back does nothing on this screen; escape pauses through OnEscape.
  /// </summary>
  protected override void OnBack() {
  }

  protected override bool OnEscape() {
    PauseProcess();
    return true;
  }


  private void PauseProcess() {
    // Pausing works only during play. The game is paused before the pause menu boots, and
    // OnDismissFinish resumes it.
    if (!MainManager.IsPlaying()) {
      return;
    }

    if (mIsPause) {
      // ポーズ init
      MainManager.Pause();

      // メニューを開く
      UI_Manager.BootChildMenu(this, MENU_NAME_PAUSE);
    }
  }

  protected override void OnBootFinish() {
    base.OnBootFinish();
    // The tutorial Next button starts hidden once the menu has booted.
    SetNext(false);
  }

  protected override void OnDismissFinish(GARRILIX_Menu iMenu) {
    base.OnDismissFinish(iMenu);

    if (iMenu.name == MENU_NAME_PAUSE) {
      MainManager.Resume();
    }
  }

  protected override void Awake() {
    base.Awake();

    mIsPause = true;

    mTurnLeftFinger  = -1;
    mTurnRightFinger = -1;

    mTrickPlayer  = null;
    mTurnAngleUI  = null;
    mTurnAngle    = 0.0f;
    mJumpHeightUI = null;
    mJumpHeight   = 0.0f;

    mPopUpDistance = 0;

    mSharkAlertLevel = 0;
    mSharkAlert      = null;

    mWaveAlertLevel = 0;
    mWaveAlert      = null;
  }

  private void Update() {
    PlayerController aPlayer = MainManager.GetPlayer();

    // A held finger re-asserts the turn every frame. When IsFinger fails, the turn is released and
    // the ID goes back to -1, so later frames skip this block.
    if (mTurnLeftFinger != -1) {
      if (IsFinger(mTurnLeftFinger, TURN_LEFT_NAME)) {
        if (aPlayer != null) {
          aPlayer.SetTurnLeft(true);
        }
      }
      else {
        if (aPlayer != null) {
          aPlayer.SetTurnLeft(false);
        }
        mTurnLeftFinger = -1;
      }
    }

    if (mTurnRightFinger != -1) {
      if (IsFinger(mTurnRightFinger, TURN_RIGHT_NAME)) {
        if (aPlayer != null) {
          aPlayer.SetTurnRight(true);
        }
      }
      else {
        if (aPlayer != null) {
          aPlayer.SetTurnRight(false);
        }
        mTurnRightFinger = -1;
      }
    }

    UpdateTrick(false);
    
    WaveController aWave = MainManager.GetWave();
    // For example, with PopUpSpan 100, once the distance passes 100 a pop-up reads "100" and the
    // next threshold becomes 200. At most one pop-up is made per frame, so a large jump catches up
    // over several frames.
    if (aWave != null && aWave.GetDistance() - mPopUpDistance > PopUpSpan) {
      mPopUpDistance += PopUpSpan;
      
      Transform aPopUp = UI_Manager.CreateUI<Transform>(PopUpLocator, "UI_PopUpMeter");
      aPopUp.GetComponentInChildren<UI_String>().SetString(mPopUpDistance.ToString());
    }

    UpdateStatus();
  }

  /// <summary>
  /// A readout changes only when its value rises, or when forced at trick start. The angle shows no
  /// decimals and the height shows 2.
  /// </summary>
  private void UpdateTrick(bool iForce) {
    if (mTrickPlayer == null) {
      return;
    }

    float aTurnAngle = mTrickPlayer.GetTurnAngle();
    if (iForce || aTurnAngle > mTurnAngle) {
      mTurnAngle = aTurnAngle;
      UI_String aNumberUI = mTurnAngleUI.GetComponentInChildren<UI_String>();
      aNumberUI.SetString(string.Format("{0:F0}", mTurnAngle));
    }

    float aJumpHeight = mTrickPlayer.GetJumpHeight();
    if (iForce || aJumpHeight > mJumpHeight) {
      mJumpHeight = aJumpHeight;
      UI_String aNumberUI = mJumpHeightUI.GetComponentInChildren<UI_String>();
      aNumberUI.SetString(string.Format("{0:F2}", mJumpHeight));
    }
  }

  /// <summary>
  /// Raycasts every touch from the UI camera against the UI layer. The first touch whose nearest
  /// hit collider has the given name returns its finger ID. A UI collider in front of the button
  /// therefore hides it, and -1 means no match.
  /// </summary>
  private static int SearchFinger(string iName) {
    EL_InputManager aInput    = EL_Singleton<EL_InputManager>.GetInstance();
    int             aTouchCnt = aInput.GetTouchCount();
    Camera          aCamera   = UI_Manager.GetUICamera();
    LayerMask       aLayer    = Game.GetLayerMask(Game.Layer.UI);

    for (int i = 0; i < aTouchCnt; ++i) {
      EL_InputManager.Touch aTouch = new EL_InputManager.Touch();
      aInput.GetTouch(out aTouch, i);

      Ray        aRay = aCamera.ScreenPointToRay(aTouch.Position);
      RaycastHit aRaycastHit;
      if (Physics.Raycast(aRay,
                          out aRaycastHit,
                          float.PositiveInfinity,
                          aLayer
                          )) {
        if (aRaycastHit.collider.name == iName) {
          return aTouch.FingerID;
        }
      }
    }

    return -1;
  }

  /// <summary>
  /// The finger counts as holding while its touch exists and has not Ended. Its position is not
  /// re-tested, so sliding off the button keeps the turn on.
  /// </summary>
  private static bool IsFinger(int iFingerID, string iName) {
    EL_InputManager aInput = EL_Singleton<EL_InputManager>.GetInstance();

    EL_InputManager.Touch aTouch = new EL_InputManager.Touch();
    if (!aInput.GetTouchFromFingerID(out aTouch, iFingerID)) {
      return false;
    }

    if (aTouch.Phase == TouchPhase.Ended) {
      return false;
    }

    return true;
  }

  private IEnumerator DestroyTrickObject(GameObject iTrick) {
    // Waits one frame, then counts up to 2 seconds of MainManager.GetDeltaTime. It ends early if a
    // new trick starts, so the old readouts vanish as the new ones appear.
    yield return null;

    float aSeconds = 0.0f;
    while (aSeconds < 2.0f) { // ハードコード
      if (mTrickPlayer != null) {
        break;
      }

      aSeconds += MainManager.GetDeltaTime();

      yield return null;
    }

    // The object may already have been destroyed, so it is checked first.
    if (iTrick != null) {
      Destroy(iTrick);
    }
  }
}
