/*
 * Starts the app: Awake sets a 60 fps target and landscape-only rotation, creates copies of the
 * listed prefab objects and hooks the leaderboard event. Start, on the first run only, sets the
 * debug time scale to 1, logs in to game services if needed, requests FirstScene and sets the
 * static sIsInitialize flag. Because that flag is static, a later copy of this object skips
 * Start's first-run work and destroys its own UIManager object. Every copy destroys its own
 * GameObject at the end of Start.
 */
using UnityEngine;

/// <summary>
/// ゲームのイニシャライザ.
/// </summary>
public class GameInitializer : MonoBehaviour
{
    #region public 変数.

	public Game.Scene FirstScene;
	public UIManager UIManager;
    public GameObject[] Objects;

    #endregion

    #region static public 関数.

    /// <summary>
    /// 初期化したか.
    /// </summary>
    /// <returns></returns>
    public static bool IsInitialize(){   return sIsInitialize;    }

    #endregion
    
    #region private 変数.
    private static bool sIsInitialize = false;
    #endregion

    #region Unity メッセージ関数.

	/// <summary>
	/// スクリプトのインスタンスがロードされたときに呼ばれます.
	/// </summary>
	private void Awake()
	{
        //重複防止.
        if(sIsInitialize)
        {
            // A copy that arrives after initialization removes its own UIManager object.
            GameObject.Destroy(UIManager.gameObject);
        }

		Application.targetFrameRate = 60;
		// The frame-animation step follows the frame rate: 1/60 ≈ 0.0167 seconds per frame.
		EL_FrameAnimation.SetTimeStep( 1.0f / Application.targetFrameRate );

        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        // With portrait rotation turned off, AutoRotation switches only between the two landscape
        // orientations.
        Screen.orientation = ScreenOrientation.AutoRotation;

        //インスタンス化して名前をきれいにする.
        foreach(GameObject tObject in Objects)
        {
            // Null entries in Objects are skipped.
            if (null == tObject)
            {
                continue;
            }
            var tGameObject = GameObject.Instantiate(tObject) as GameObject;
            // Instantiate adds "(Clone)" to the name, so the prefab's name is copied back.
            tGameObject.name = tObject.name;
        }

        // Removing the handler before adding it leaves at most one subscription of this handler,
        // even when Awake runs again.
        EL_GameServices.ReceiveOwnReaderBoardEvent -= Game.ReceiveOwnLeaderBoardStateChanged;
        EL_GameServices.ReceiveOwnReaderBoardEvent += Game.ReceiveOwnLeaderBoardStateChanged;
	}
    /// <summary>
    /// 最初のアップデートが走る直前に呼ばれます.
    /// </summary>
    private void Start()
    {
        if (!sIsInitialize)
        {
            //デバッグ情報の生成.
            GameDebug.SetTimeScale(1);
        
            //任意ログインして、取得状態を最新にする.
            if (!EL_Singleton<EL_GameServices>.GetInstance().IsLogin())
            {
                EL_Singleton<EL_GameServices>.GetInstance().Login();
            }


            //最初のシーンへ.
            SceneManager.RequestScene(FirstScene, true);
            // Set after the scene request, so every later Start skips this block.
            sIsInitialize = true;
        }

        // This object is only needed for start-up and is destroyed whether or not initialization
        // ran.
        Destroy(this.gameObject);
    }


    #endregion
}
