/*
 * Keeps game progress and settings in Unity's PlayerPrefs and feeds them back into the game's
 * managers and singletons. Load reads each value, with a default for keys not yet stored, and
 * hands it to its owner: localization, tutorial, sound, daily bonus, stages, boards, wears,
 * collars and the player. It then makes sure the first stage, board, wear and collar are
 * available. Save visits the same owners and writes their current values under the same keys, so a
 * key or prefix changed on one side must be changed on the other. Keys are a prefix joined to a
 * key name, and booleans are stored as 1/0 ints. GameDebug is a static holder of debug flags and
 * debug-menu toggles; Save clears its unlock-all flag while it writes.
 */
using UnityEngine;

/// <summary>
/// ゲーム情報.
/// </summary>
public class GameData : EL_Singleton<GameData>
{
    #region public 変数.

    /// <summary>
    /// Written under MajorVersion/MinorVersion on every save; Load reads them back with these
    /// constants as the defaults.
    /// </summary>
    public const int MAJOR_VERSION = 0;
    public const int MINOR_VERSION = 1;

    #endregion

    #region private 変数.

    private const string KEY_MAJOR_VERSION   = "MajorVersion";
    private const string KEY_MINOR_VERSION   = "MinorVersion";
    private const string KEY_LANGUAGE        = "Language";
    private const string KEY_TUTORIAL_ENABLED= "TutorialEnabled";
    /// <summary>
    /// Builds per-phase tutorial keys: the phase's int value is zero-padded to three digits, so
    /// phase 7 becomes "TutorialPhase_007".
    /// </summary>
    private const string KEY_TUTORIAL_ID_FORMAT = "TutorialPhase_{0:000}";
    private const string KEY_IS_LANGUAGE_QUESTION   ="IsLanguageQuestion";
    private const string KEY_IS_OPEN_REVIEW ="IsOpenReview";
    private const string KEY_IS_RELEASE_AD  ="IsReleaseAd";
    private const string KEY_GAME_CLEAR     = "GameClear";          //クリア.
    private const string KEY_GAME_ENDING    = "GameEnding";         //エンディング見た.
    private const string KEY_BGM_VOLUME=   "BGMVolume";     //BGM音量.
    private const string KEY_SE_VOLUME =   "SEVolume";      //SE音量.
    private const string KEY_INDEX  =   "Index";        //インデックス.
    private const string KEY_LAST_DATE  =   "LastDate";     //最後のボーナス日時.
    private const string KEY_COUNT  =   "Count";        //ボーナス回数.
    private const string KEY_UNLOCKED       =   "Unlocked";         //アンロック.
    private const string KEY_UNLOCK_REQUEST =   "UnlockRequest";    //アンロックのリクエスト.
    private const string KEY_IS_NEW         =   "IsNew";            //NEW.
    private const string KEY_CURRENT_ID     =   "CurrentID";        //現在のID.
    private const string KEY_COIN           =   "Coin";             //コイン.一時金.
    private const string KEY_ACCUMULATED_COIN=  "AccumulatedCoin";  //積立てたコイン.累計金.
    private const string KEY_LONG_DISTANCE  =   "LongDistance";     //今までの最大飛行距離.
    private const string KEY_HIGH_SCORE     =   "HighScore";        //スコア.
    private const string KEY_BOARD_ID       =   "BoardID";          //フライングボード.
    private const string KEY_WEAR_ID        =   "WearID";           //ウエア.
    private const string KEY_COLLAR_ID      =   "CollarID";         //カラー.

    /// <summary>
    /// Daily bonus values are stored as this prefix plus a key name, e.g. "DB_Count" and
    /// "DB_LastDate".
    /// </summary>
    private const string PREFIX_DAILY_BONUS = "DB_";                    //デイリーボーナスの接頭語.
    /// <summary>
    /// Prefix for values about the stage list as a whole. With KEY_CURRENT_ID it gives
    /// "ST_CurrentID", which can't clash with the per-stage keys because those have digits after
    /// "ST_".
    /// </summary>
    private const string PREFIX_STAGES      = "ST_";                    //ステージの接頭語.
    /// <summary>
    /// Per-item prefixes pad the ID to at least three digits and end in an underscore: stage 12
    /// with KEY_HIGH_SCORE gives "ST_012_HighScore". An ID of 1000 or more prints all its digits,
    /// e.g. "ST_1000_".
    /// </summary>
    private const string PREFIX_STAGE_FORMAT= "ST_{0:000}_";            //ステージ番号ごとの接頭語.
    private const string PREFIX_BOARD_FORMAT= "BD_{0:000}_";            //フライングボードごとの接頭語.
    private const string PREFIX_WEAR_FORMAT = "WR_{0:000}_";            //ウエアごとの接頭語.
    private const string PREFIX_COLLAR_FORMAT= "CL_{0:000}_";           //カラーごとの接頭語.
    private const string PREFIX_PLAYER      = "PL_";                    //プレイヤーの接頭語.

    #endregion

    #region public 関数.

    /// <summary>
    /// ロードする.
    /// </summary>
    public void Load()
    {
        //バージョン情報はアップロードでのみ使用.まだ使ってない.
        int major = GetInt(KEY_MAJOR_VERSION, MAJOR_VERSION);
        int minor = GetInt(KEY_MINOR_VERSION, MINOR_VERSION);
        if(major != MAJOR_VERSION)
        {
        }else if(minor != MINOR_VERSION)
        {
        }

        //言語.
        Localize.SetLanguage(GetString(KEY_LANGUAGE, Localize.Language.JAPANESE.ToString()));

        // Each of these flags reads false when its key has never been saved.
        Game.SetLanguageQuestion(GetBool(KEY_IS_LANGUAGE_QUESTION, false));
        Game.SetOpenReview(GetBool(KEY_IS_OPEN_REVIEW, false));
        Game.SetReleaseAd(GetBool(KEY_IS_RELEASE_AD, false));

        //クリア.
        Game.SetClear(GetBool(KEY_GAME_CLEAR, false));
        Game.SetEnding(GetBool(KEY_GAME_ENDING, false));

        //チュートリアル.
        TutorialManager.SetEnabled(GetBool(KEY_TUTORIAL_ENABLED, true));
        // Visits every TutorialPhase value. The key comes from the member's int value, not its
        // name, so renumbering the enum moves saved progress to other phases.
        foreach(TutorialPhase tPhase in System.Enum.GetValues(typeof(TutorialPhase)))
        {
            string tKey = string.Format(KEY_TUTORIAL_ID_FORMAT, (int)tPhase);
            TutorialManager.SetFinish(tPhase, GetBool(tKey, false));
        }

        

        //サウンド.
        SoundManager.SetVolumeBGM(GetFloat(KEY_BGM_VOLUME, 0.8f));
        // Fresh data starts with BGM at 0.8 and SE at 1.
        SoundManager.SetVolumeSE(GetFloat(KEY_SE_VOLUME, 1f));

        //デイリーボーナス.
        DailyBonuses tDailyBonuses = Singleton<DailyBonuses>.GetInstance();
        // With no saved data, one bonus is payable, starting at index 0.
        tDailyBonuses.SetPayableBonusCount(GetInt(PREFIX_DAILY_BONUS, KEY_COUNT, 1));
        tDailyBonuses.SetPayableBonusIndex(GetInt(PREFIX_DAILY_BONUS, KEY_INDEX, 0));
        // The null default marks a key that was never saved. When the value is null or empty, the
        // last bonus date is left as the DailyBonuses instance already has it.
        string tDateTimeString = GetString(PREFIX_DAILY_BONUS, KEY_LAST_DATE, null);
        if(tDateTimeString != null && tDateTimeString != string.Empty)
        {
            // Parsed with the invariant culture to match the ToString(InvariantCulture) in Save.
            // Text that DateTime.Parse can't read throws FormatException, and the rest of Load
            // doesn't run.
            tDailyBonuses.SetLastBonusDate(System.DateTime.Parse(tDateTimeString, System.Globalization.CultureInfo.InvariantCulture));
        }

        //ステージ.
        Stages tStages = Singleton<Stages>.GetInstance();
        // Each stage reads its four values under its own "ST_nnn_" prefix. Stages with nothing
        // saved are locked, not new, and have score 0.
        foreach(Stage tStage in tStages.GetStages())
        {
            string tStagePrefix = string.Format(PREFIX_STAGE_FORMAT, tStage.ID);
            tStage.SetUnlockRequest(GetBool(tStagePrefix, KEY_UNLOCK_REQUEST, false));
            tStage.SetUnlocked(GetBool(tStagePrefix, KEY_UNLOCKED, false));
            tStage.SetNew(GetBool(tStagePrefix, KEY_IS_NEW, false));
            tStage.SetHighScore(GetInt(tStagePrefix, KEY_HIGH_SCORE, 0));
        }
        //ステージ1はデフォルトでアンロック.
        Stage tDefaultStage = tStages.GetStages()[0];
        // The first stage gets an unlock request rather than a direct unlock, and only while it is
        // still locked. Other stages keep their loaded state.
        if(tDefaultStage != null && !tDefaultStage.IsUnlocked())
        {
            tDefaultStage.SetUnlockRequest(true);
        }
        //現在プレイ中のステージ.
        int tStageID = GetInt(PREFIX_STAGES, KEY_CURRENT_ID, 0);
        // The stored ID defaults to 0. When GetStage returns null for it, the first stage becomes
        // current.
        Stage tCurrentStage = tStages.GetStage(tStageID);
        tStages.SetCurrentStage((null != tCurrentStage)? tCurrentStage : tDefaultStage);

        //フライングボード.
        Boards tBoards = EL_Singleton<Boards>.GetInstance();
        foreach(Board tBoard in tBoards.GetBoards())
        {
            string tBoardPrefix = string.Format(PREFIX_BOARD_FORMAT, tBoard.ID);
            tBoard.SetUnlocked(GetBool(tBoardPrefix, KEY_UNLOCKED, false));
            tBoard.SetNew(GetBool(tBoardPrefix, KEY_IS_NEW, false));
        }

        //フライングボード1はデフォルトでアンロック.
        Board tDefaultBoard = tBoards.GetBoards()[0];
        // Unlike the first stage, the first board is unlocked directly. Wears and collars below
        // follow the same pattern.
        if(!tDefaultBoard.IsUnlocked())
        {
            tDefaultBoard.SetUnlocked(true);
        }

        //ウエア.
        Wears tWears = EL_Singleton<Wears>.GetInstance();
        foreach(Wear tWear in tWears.GetWears())
        {
            string tWearPrefix = string.Format(PREFIX_WEAR_FORMAT, tWear.ID);
            tWear.SetUnlocked(GetBool(tWearPrefix, KEY_UNLOCKED, false));
            tWear.SetNew(GetBool(tWearPrefix, KEY_IS_NEW, false));
        }
        //ウエア1はデフォルトでアンロック.
        Wear tDefaultWear = tWears.GetWears()[0];
        if(!tDefaultWear.IsUnlocked())
        {
            tDefaultWear.SetUnlocked(true);
        }

        //カラー.
        Collars tCollars = EL_Singleton<Collars>.GetInstance();
        foreach(Collar tCollar in tCollars.GetCollars())
        {
            string tCollarPrefix = string.Format(PREFIX_COLLAR_FORMAT, tCollar.ID);
            tCollar.SetUnlocked(GetBool(tCollarPrefix, KEY_UNLOCKED, false));
            tCollar.SetNew(GetBool(tCollarPrefix, KEY_IS_NEW, false));
        }
        //カラー1はデフォルトでアンロック.
        Collar tDefaultCollar = tCollars.GetCollars()[0];
        if(!tDefaultCollar.IsUnlocked())
        {
            tDefaultCollar.SetUnlocked(true);
        }

        //プレイヤー.
        Player tPlayer = Player.GetMyself();
        // Every player value defaults to 0 on fresh data.
        tPlayer.SetCoin(GetInt(PREFIX_PLAYER, KEY_COIN, 0));
        tPlayer.SetAccumulatedCoin(GetInt(PREFIX_PLAYER, KEY_ACCUMULATED_COIN, 0));
        tPlayer.SetLongDistance(GetFloat(PREFIX_PLAYER, KEY_LONG_DISTANCE, 0f));
        tPlayer.SetHighScore(GetInt(PREFIX_PLAYER, KEY_HIGH_SCORE, 0));
        tPlayer.SetBoardID(GetInt(PREFIX_PLAYER, KEY_BOARD_ID, 0));
        tPlayer.SetWearID(GetInt(PREFIX_PLAYER, KEY_WEAR_ID, 0));
        tPlayer.SetCollarID(GetInt(PREFIX_PLAYER, KEY_COLLAR_ID, 0));
        // All IDs are loaded before these checks run. An ID of 0 counts as no selection, so the
        // default board, wear or collar object loaded above is assigned.
        if(tPlayer.GetBoardID() == 0)
        {
            tPlayer.SetBoard(tDefaultBoard);
        }
        if(tPlayer.GetWearID() == 0)
        {
            tPlayer.SetWear(tDefaultWear);
        }
        if(tPlayer.GetCollarID() == 0)
        {
            tPlayer.SetCollar(tDefaultCollar);
        }
    }
    /// <summary>
    /// 保存する.
    /// </summary>
    public static void Save(bool iIsForce)
    {
        //起動してから最初はIsForceで保存する.
        if(!iIsForce && SceneManager.GetCurrentScene() == Game.Scene.MAIN)
        {
            // A save that isn't forced is skipped while the MAIN scene is current. Pause and quit
            // call Save(false); Reset calls Save(true).
            return;
        }

        // The unlock-all debug flag is saved here and cleared, so anything that reads
        // GameDebug.IsUnlockAll during the writes sees false. The original value is restored only
        // after PlayerPrefs.Save.
        bool tIsUnlockAll = GameDebug.IsUnlockAll();
        GameDebug.SetUnlockAll(false);

        SetInt(KEY_MAJOR_VERSION, MAJOR_VERSION);
        SetInt(KEY_MINOR_VERSION, MINOR_VERSION);

        //言語.
        SetString(KEY_LANGUAGE, Localize.GetLanguage().ToString());

        SetBool(KEY_IS_LANGUAGE_QUESTION, Game.IsLanguageQuestion());
        SetBool(KEY_IS_OPEN_REVIEW, Game.IsOpenReview());
        SetBool(KEY_IS_RELEASE_AD, Game.IsReleaseAd());

        //クリア.
        SetBool(KEY_GAME_CLEAR, Game.IsClear());
        SetBool(KEY_GAME_ENDING, Game.IsEnding());
        
        //チュートリアル.
        SetBool(KEY_TUTORIAL_ENABLED, TutorialManager.IsEnabled());
        foreach(TutorialPhase tPhase in System.Enum.GetValues(typeof(TutorialPhase)))
        {
            string tKey = string.Format(KEY_TUTORIAL_ID_FORMAT, (int)tPhase);
            SetBool(tKey, TutorialManager.IsFinish(tPhase));
        }
        
        //サウンド.
        SetFloat(KEY_BGM_VOLUME, SoundManager.GetVolumeBGM());
        SetFloat(KEY_SE_VOLUME, SoundManager.GetVolumeSE());
        
        //デイリーボーナス.
        DailyBonuses tDailyBonuses = Singleton<DailyBonuses>.GetInstance();
        // The invariant culture keeps the text readable by the matching Parse in Load, whatever
        // the device's culture.
        SetString(PREFIX_DAILY_BONUS, KEY_LAST_DATE, tDailyBonuses.GetLastBonusDate().ToString(System.Globalization.CultureInfo.InvariantCulture));
        SetInt(PREFIX_DAILY_BONUS, KEY_COUNT, tDailyBonuses.GetPayableBonusCount());
        SetInt(PREFIX_DAILY_BONUS, KEY_INDEX, tDailyBonuses.GetPayableBonusIndex());
        
        //ステージ.
        Stages tStages = Singleton<Stages>.GetInstance();
        foreach(Stage tStage in tStages.GetStages())
        {
            string tStagePrefix = string.Format(PREFIX_STAGE_FORMAT, tStage.ID);
            SetBool(tStagePrefix, KEY_UNLOCK_REQUEST, tStage.IsUnlockRequest());
            SetBool(tStagePrefix, KEY_UNLOCKED, tStage.IsUnlocked());
            SetBool(tStagePrefix, KEY_IS_NEW, tStage.IsNew());
            SetInt(tStagePrefix, KEY_HIGH_SCORE, tStage.GetHighScore());
        }
        //現在プレイ中のステージ.
        Stage tCurrentStage = tStages.GetCurrentStage();
        // With no current stage, 0 is written; on the next Load an ID that GetStage can't resolve
        // falls back to the first stage.
        SetInt(PREFIX_STAGES, KEY_CURRENT_ID, (null != tCurrentStage)? tCurrentStage.ID : 0);

        //フライングボード.
        Boards tBoards = EL_Singleton<Boards>.GetInstance();
        foreach(Board tBoard in tBoards.GetBoards())
        {
            string tBoardPrefix = string.Format(PREFIX_BOARD_FORMAT, tBoard.ID);
            SetBool(tBoardPrefix, KEY_UNLOCKED, tBoard.IsUnlocked());
            SetBool(tBoardPrefix, KEY_IS_NEW, tBoard.IsNew());
        }
        
        //ウエア.
        Wears tWears = EL_Singleton<Wears>.GetInstance();
        foreach(Wear tWear in tWears.GetWears())
        {
            string tWarePrefix = string.Format(PREFIX_WEAR_FORMAT, tWear.ID);
            SetBool(tWarePrefix, KEY_UNLOCKED, tWear.IsUnlocked());
            SetBool(tWarePrefix, KEY_IS_NEW, tWear.IsNew());
        }

        //カラー.
        Collars tCollars = EL_Singleton<Collars>.GetInstance();
        foreach(Collar tCollar in tCollars.GetCollars())
        {
            string tCollarPrefix = string.Format(PREFIX_COLLAR_FORMAT, tCollar.ID);
            SetBool(tCollarPrefix, KEY_UNLOCKED, tCollar.IsUnlocked());
            SetBool(tCollarPrefix, KEY_IS_NEW, tCollar.IsNew());
        }

        //プレイヤー.
        Player tPlayer = Player.GetMyself();
        SetInt(PREFIX_PLAYER, KEY_COIN, tPlayer.GetCoin());
        SetInt(PREFIX_PLAYER, KEY_ACCUMULATED_COIN, tPlayer.GetAccumulatedCoin());
        SetFloat(PREFIX_PLAYER, KEY_LONG_DISTANCE, tPlayer.GetLongDistance());
        SetInt(PREFIX_PLAYER, KEY_HIGH_SCORE, tPlayer.GetHighScore());
        SetInt(PREFIX_PLAYER, KEY_BOARD_ID, tPlayer.GetBoardID());
        SetInt(PREFIX_PLAYER, KEY_WEAR_ID, tPlayer.GetWearID());
        SetInt(PREFIX_PLAYER, KEY_COLLAR_ID, tPlayer.GetCollarID());

        // Writes the pending PlayerPrefs changes to storage; the Set calls above go through
        // PlayerPrefs.
        PlayerPrefs.Save();
        GameDebug.SetUnlockAll(tIsUnlockAll);
    }
    /// <summary>
    /// セーブデータを削除して最初から始める.
    /// </summary>
    public void Reset()
    {
        // The volumes are captured first because Load on emptied prefs would apply the 0.8/1
        // defaults. This keeps the user's sound settings across a reset.
        float tVolumeBGM = SoundManager.GetVolumeBGM();
        float tVolumeSE = SoundManager.GetVolumeSE();

        PlayerPrefs.DeleteAll();
        // With every key deleted, each Get returns its default, so every owner is rebuilt as on a
        // first launch, including the default unlocks.
        Load();
        SoundManager.SetVolumeBGM(tVolumeBGM);
        SoundManager.SetVolumeSE(tVolumeSE);

        // Forced, so the reset data is written even while the MAIN scene is current.
        Save(true);
    }

    #endregion

    #region protected 関数.

    /// <summary>
    /// 起動処理.
    /// </summary>
    protected override void Initialize()
    {
        // Saved data is loaded as soon as the singleton initializes.
        Load();
    }

    #endregion
    #region private 関数.
     /// <summary>
    /// アプリケーションの一時停止時に呼ばれます.
    /// </summary>
    /// <param name="iIsPause"></param>
    private void OnApplicationPause(bool iIsPause)
    {
        // Saves only when the app goes into pause, not when it resumes. The save is not forced, so
        // nothing is written during the MAIN scene.
        if(iIsPause)
        {
            Save(false);
        }
    }
    /// <summary>
    /// アプリケーションの終了時に呼ばれます.
    /// </summary>
    private void OnApplicationQuit()
    {
        // Not forced either, so quitting from the MAIN scene writes nothing here.
        Save(false);
    }

    private static void SetInt(string iKey, int iValue)          {   PlayerPrefs.SetInt(iKey, iValue);                   }
    /// <summary>
    /// Booleans are stored as ints: true is 1, false is 0.
    /// </summary>
    private static void SetBool(string iKey, bool iValue)        {   SetInt(iKey, iValue ? 1 : 0);                       }
    private static void SetFloat(string iKey , float iValue)     {   PlayerPrefs.SetFloat(iKey, iValue);                 }
    private static void SetString(string iKey, string iValue)    {   PlayerPrefs.SetString(iKey, iValue);                }
    /// <summary>
    /// The prefixed overloads only join prefix and key, e.g. "PL_" + "Coin" gives "PL_Coin".
    /// </summary>
    private static void SetInt(string iPrefix, string iKey, int iValue)          {   SetInt(iPrefix + iKey, iValue);        }
    private static void SetBool(string iPrefix, string iKey, bool iValue)        {   SetBool(iPrefix + iKey, iValue);       }
    private static void SetFloat(string iPrefix, string iKey, float iValue)      {   SetFloat(iPrefix + iKey, iValue);      }
    private static void SetString(string iPrefix, string iKey, string iValue)    {   SetString(iPrefix + iKey, iValue);     }

    private static int GetInt(string iKey, int iDefault)             {   return PlayerPrefs.GetInt(iKey, iDefault);      }
    /// <summary>
    /// Any nonzero stored value reads as true. The default is turned into 1/0 first, so a missing
    /// key returns the given default.
    /// </summary>
    private static bool GetBool(string iKey, bool iDefault)          {   return 0 != GetInt(iKey, iDefault ? 1 : 0);     }
    private static float GetFloat(string iKey, float iDefault)       {   return PlayerPrefs.GetFloat(iKey, iDefault);    }
    private static string GetString(string iKey, string iDefault)    {   return PlayerPrefs.GetString(iKey, iDefault);   }
    private static int GetInt(string iPrefix, string iKey, int iDefault)             {   return GetInt(iPrefix + iKey, iDefault);        }
    private static bool GetBool(string iPrefix, string iKey, bool iDefault)          {   return GetBool(iPrefix + iKey, iDefault);       }
    private static float GetFloat(string iPrefix, string iKey, float iDefault)       {   return GetFloat(iPrefix + iKey, iDefault);      }
    private static string GetString(string iPrefix, string iKey, string iDefault)    {   return GetString(iPrefix + iKey, iDefault);     }
    
    #endregion
}











/// <summary>
/// デバッグ情報.
/// </summary>
public static class GameDebug
{
    private const string    DEBUG_MENU_NAME         = "Menu_Debug";
    private const string    DEBUG_RENDER_MENU_NAME  = "Menu_DebugRender";

    /// <summary>
    /// Held in one static struct, so every field starts at its zero value: all flags are false and
    /// TimeScale is 0 until SetTimeScale is called.
    /// </summary>
    private struct Parameters
    {
        public bool    HideDebugButton;
        public bool    DebugMenuBG;
        public bool    DebugRender;
        public bool    DebugRenderBase;
        public bool    DebugRenderPlay;
        public bool    DebugWaveRender;
        public bool    UnlockAll;
        public float   TimeScale;
    }
    private static Parameters    sParameters;

    #region public 関数.

    /// <summary>
    /// デバッグメニュー表示.
    /// </summary>
    /// <param name="iResumeObject"></param>
    /// <returns></returns>
    public static bool BootDebugMenu(GameObject iResumeObject)
    {
        //メニュー.
        return UI_Manager.BootMenu(iResumeObject, DEBUG_MENU_NAME);
    }
    /// <summary>
    /// デバッグメニュー消去.
    /// </summary>
    public static void TerminateDebugMenu()
    {
        // Terminates the debug menu only when it exists and is booted; otherwise does nothing.
        GARRILIX_Menu tMenu = UI_Manager.GetMenu<GARRILIX_Menu>(DEBUG_MENU_NAME, false);
        if(null != tMenu && tMenu.IsBoot())
        {
            tMenu.Terminate();
        }
    }
    /// <summary>
    /// デバッグメニュー表示でしているか調べる.
    /// </summary>
    /// <returns></returns>
    public static bool IsDebugMenu()
    {
        GARRILIX_Menu tMenu = UI_Manager.GetMenu<GARRILIX_Menu>(DEBUG_MENU_NAME, false);
        return (null != tMenu && tMenu.IsBoot());
    }
    /// <summary>
    /// デバッグ表示設定.
    /// </summary>
    /// <param name="iIsRender"></param>
    public static void SetDebugRender(bool iIsRender)
    {
        sParameters.DebugRender = iIsRender;
        // Turning rendering on boots the debug-render menu with no resume object.
        if(IsDebugRender())
        {
            UI_Manager.BootMenu(null, DEBUG_RENDER_MENU_NAME);
        }else{
            // Turning it off terminates the render menu whenever it exists, without checking
            // IsBoot as TerminateDebugMenu does.
            GARRILIX_Menu tMenu = UI_Manager.GetMenu<GARRILIX_Menu>(DEBUG_RENDER_MENU_NAME, false);
            if(null != tMenu)
            {
                tMenu.Terminate();
            }
        }
    }
    /// <summary>
    /// デバッグボタン非表示設定.
    /// </summary>
    /// <param name="iIs"></param>
    public static void SetHideDebugButton(bool iIs)
    {
        sParameters.HideDebugButton = iIs;
    }
    /// <summary>
    /// デバッグボタン非表示設定取得.
    /// </summary>
    /// <returns></returns>
    public static bool IsHideDebugButton()
    {
        return sParameters.HideDebugButton;
    }
    /// <summary>
    /// デバッグメニューのBG.
    /// </summary>
    /// <param name="iIs"></param>
    public static void SetDebugMenuBG(bool iIs)
    {
        sParameters.DebugMenuBG = iIs;
    }
    /// <summary>
    /// デバッグメニューのBG.
    /// </summary>
    /// <returns></returns>
    public static bool IsDebugMenuBG()
    {
        return sParameters.DebugMenuBG;
    }
    /// <summary>
    /// 全アンロック.
    /// </summary>
    /// <param name="iIs"></param>
    public static void SetUnlockAll(bool iIs)
    {
        sParameters.UnlockAll = iIs;
    }
    /// <summary>
    /// デバッグ表示設定取得.
    /// </summary>
    /// <returns></returns>
    public static bool IsDebugRender()
    {
        return sParameters.DebugRender;
    }
    public static void SetDebugRenderBase(bool iIs)
    {
        sParameters.DebugRenderBase = iIs;
    }
    public static bool IsDebugRenderBase()
    {
        return sParameters.DebugRenderBase;
    }
    public static void SetDebugRenderPlay(bool iIs)
    {
        sParameters.DebugRenderPlay = iIs;
    }
    public static bool IsDebugRenderPlay()
    {
        return sParameters.DebugRenderPlay;
    }
    public static void SetDebugWaveRender(bool iIs)
    {
        sParameters.DebugWaveRender = iIs;
    }
    public static bool IsDebugWaveRender()
    {
        return sParameters.DebugWaveRender;
    }
    /// <summary>
    /// 全アンロック.
    /// </summary>
    /// <returns></returns>
    public static bool IsUnlockAll()
    {
        return sParameters.UnlockAll;
    }
    /// <summary>
    /// タイムスケールの設定.
    /// </summary>
    /// <param name="iScale"></param>
    public static void SetTimeScale(float iScale)
    {
        // Only stores the value; nothing in this class applies it to the engine's time scale.
        sParameters.TimeScale = iScale;
    }
    /// <summary>
    /// タイムスケールの取得.
    /// </summary>
    public static float GetTimeScale()
    {
        return sParameters.TimeScale;
    }
    #endregion
}
