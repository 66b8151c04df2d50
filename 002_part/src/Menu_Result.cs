/*
 * Drives the results screen shown after a run. When the menu is brought in, every stat panel is
 * hidden. Once booting finishes, a coroutine slides and fades each panel in one after another,
 * while child coroutines count the shown numbers up from zero to the values read from
 * MainManager's result. Update copies those counting fields into the UI strings every frame, but
 * only while the animation flag is set. Input is ignored during a scene change, while the menu is
 * disabled, while the sequence runs or while a Yes/No prompt is pending. Otherwise the result is
 * reflected into MainManager before leaving.
 */
using UnityEngine;
using System.Collections;

public class Menu_Result : GARRILIX_Menu
{
	//ボーナス
	public UI_String		Score;
	public UI_String		Distance;
	public UI_String		JumpHeight;
	public UI_String		TurnAngle;
	public UI_String		BonusCoin;
	public UI_String		FloatCoin;
	public UI_String		TotalCoin;
	public Transform		HighLocator;
	public GameObject		Item;
	public GameObject		Retry;
	public GameObject		Stage;
	public GameObject		AnimScore;
	public GameObject		AnimDistance;
	public GameObject		AnimJumpHeight;
	public GameObject		AnimTurnAngle;
	public GameObject		AnimBonusCoin;
	public GameObject		AnimFloatCoin;
	public GameObject		AnimTotalCoin;
	/// <summary>
	/// Displayed values. The Animation* coroutines advance them and UpdateParameters prints them.
	/// Awake starts them at zero.
	/// </summary>
	private int				mScore;
	private float			mDistance;
	private float			mJumpHeight;
	private float			mTurnAngle;
	private int				mBonusCoin;
	private int				mFloatCoin;
	private int				mTotalCoin;
	/// <summary>
	/// True from StartAnimation until AnimationProcess reaches its end. It blocks buttons and back
	/// input and gates UpdateParameters in Update.
	/// </summary>
	private bool			mIsAnimation;
	/// <summary>
	/// Set when AnimationProcess opens the Yes/No dialog and cleared in OnDialogFinish. While it is
	/// set, every input path returns early so the dialog answer is handled first.
	/// </summary>
	private bool			mIsReviewRequest;

	// アイテム設定
	public void SetItem(bool iIs)
	{
		// The flag is passed unchanged to TutorialManager.SetButtons, which decides how the button
		// is gated. The retry and stage setters below work the same way.
		TutorialManager.SetButtons(Item, iIs);
	}

	// リトライ設定
	public void SetRetry(bool iIs)
	{
		TutorialManager.SetButtons(Retry, iIs);
	}

	// ステージセレクト設定
	public void SetStage(bool iIs)
	{
		TutorialManager.SetButtons(Stage, iIs);
	}

	//アニメーションチェック
	public bool	IsAnimation()
	{
		return(mIsAnimation);
	}

	//ボタン
	public override	bool	OnButtonPressed(GARRILIX_ButtonAction iButton)
	{
		// The guards run in order and any one rejects the press with false, so
		// base.OnButtonPressed is not reached either.
		if(SceneManager.IsChangeScene() == true)
		{
			return(false);
		}
		if(IsEnable() != true)
		{
			return(false);
		}
		if(IsAnimation() == true)
		{
			return(false);
		}
		if(mIsReviewRequest == true)
		{//レビュー送信前確認
			return(false);
		}
		// The result is reflected before Exit so MainManager holds the run's outcome. A cleared
		// game whose ending has not been seen is sent to the credits instead of item select.
		if(iButton.name == "Item"){//アイテムセレクトへ
			MainManager.ReflectResult();
			Game.Scene	aScene = Game.Scene.ITEM_SELECT;
			if(Game.IsClear() == true && Game.IsEnding() == false)
			{
				aScene = Game.Scene.CREDITS;
			}
			MainManager.Exit(aScene);
      		return(true);
		}
		if(iButton.name == "Retry")
		{//リスタート
			// Retry also reflects the result first, then restarts the run instead of leaving the
			// scene.
			MainManager.ReflectResult();
			MainManager.Restart();
      		return(true);
		}
		if(iButton.name == "Stage"){//ステージセレクトへ
			// The Stage button goes through OnBack, so the same credits redirect applies there
			// too.
			OnBack();
      		return(true);
		}
		return(base.OnButtonPressed(iButton));
	}

	//バック
	protected override void OnBack()
	{
		// These are the same guards as OnButtonPressed, so the back key also cannot leave
		// mid-animation or while the prompt is open.
		if(SceneManager.IsChangeScene() == true)
		{
			return;
		}
		if(IsEnable() != true)
		{
			return;
		}
		if(IsAnimation() == true)
		{
			return;
		}
		if(mIsReviewRequest == true)
		{//レビュー送信前確認
			return;
		}
		MainManager.ReflectResult();
		// This follows the Item button's destination rule, with stage select as the default.
		// Feedback is sent to TutorialManager after Exit is requested.
		Game.Scene	aScene = Game.Scene.STAGE_SELECT;
		if(Game.IsClear() == true && Game.IsEnding() == false)
		{
			aScene = Game.Scene.CREDITS;
		}
		MainManager.Exit(aScene);
		TutorialManager.Feedback();
	}

	public		void	UpdateStatus()
	{
		// Only looks up the result and the local player and returns early if either is null. It
		// changes no state.
		MainResult	aResult = MainManager.GetResult();
		if(aResult == null)
		{
			return;
		}
		Player	aPlayer = Player.GetMyself();
		if(aPlayer == null)
		{
			return;
		}
	}

	//破棄
	public override	void	Terminate()
	{
		base.Terminate();
	}

	//アクティブ
	protected override	void	BringIn(GameObject iResumeObject)
	{
		base.BringIn(iResumeObject);
		UpdateStatus();
		// Panels are hidden on entry so each stays invisible until AnimationProcess activates it.
		// The animation itself waits for OnBootFinish.
		HideAllAnimations();
	}

	//起動終了
	protected override	void	OnBootFinish()
	{
		base.OnBootFinish();
		StartAnimation();
	}

	//初期化
	protected override	void	Awake()
	{
		base.Awake();
		mScore		= 0;
		mDistance	= 0.0f;
		mJumpHeight	= 0.0f;
		mTurnAngle	= 0.0f;
		mBonusCoin	= 0;
		mFloatCoin	= 0;
		mTotalCoin	= 0;
		mIsAnimation= false;
	}

	//更新処理
	void	Update()
	{
		if(mIsAnimation == true)
		{
			UpdateParameters();
		}
	}

	private	void	HideAllAnimations()
	{
		AnimScore.SetActive(false);
		AnimDistance.SetActive(false);
		AnimJumpHeight.SetActive(false);
		AnimTurnAngle.SetActive(false);
		AnimBonusCoin.SetActive(false);
		AnimFloatCoin.SetActive(false);
		AnimTotalCoin.SetActive(false);
	}

	private	void	StartAnimation()
	{
		// UpdateScore runs on the result before the count-up coroutines read GetTotalScore and the
		// other values.
		MainManager.GetResult().UpdateScore();
		mIsAnimation	= true;
		StartCoroutine(AnimationProcess());
	}

	private	IEnumerator	AnimationProcess()
	{
		// Each of the six stat rows follows the same steps. It is offset, a 0.5 s slide back to
		// the origin starts, the coroutine waits 0.1 s, then a 0.4 s count-up and a 0.4 s fade-in
		// start and a fanfare plays. Only the 0.1 s waits are yielded, so the rows overlap, each
		// starting about 0.1 s after the previous one.
		Transform	aTransform;
		UI_Color	aColor;
		//Distance
		aTransform		= AnimDistance.GetComponent<Transform>();
		// The slide starts before SetActive(true) one 0.1 s step later, so the row appears already
		// partway along its path.
		aTransform.localPosition	= Vector3.left * 32.0f;
		StartCoroutine(AnimationMove(aTransform, 0.5f));
		yield return(new WaitForSeconds(0.1f));
		StartCoroutine(AnimationDistance(0.4f));
		AnimDistance.SetActive(true);
		aColor		= AnimDistance.GetComponent<UI_Color>();
		aColor.SetAlpha(0.0f);
		StartCoroutine(AnimationAlpha(aColor, 0.4f));
		SoundManager.Play(SE.SE_Fanfare);
		//JumpHeight
		aTransform		= AnimJumpHeight.GetComponent<Transform>();
		aTransform.localPosition	= Vector3.left * 32.0f;
		StartCoroutine(AnimationMove(aTransform, 0.5f));
		yield return(new WaitForSeconds(0.1f));
		StartCoroutine(AnimationJumpHeight(0.4f));
		AnimJumpHeight.SetActive(true);
		aColor		= AnimJumpHeight.GetComponent<UI_Color>();
		aColor.SetAlpha(0.0f);
		StartCoroutine(AnimationAlpha(aColor, 0.4f));
		SoundManager.Play(SE.SE_Fanfare);
		//TurnAngle
		aTransform		= AnimTurnAngle.GetComponent<Transform>();
		aTransform.localPosition	= Vector3.left * 32.0f;
		StartCoroutine(AnimationMove(aTransform, 0.5f));
		yield return(new WaitForSeconds(0.1f));
		StartCoroutine(AnimationTurnAngle(0.4f));
		AnimTurnAngle.SetActive(true);
		aColor		= AnimTurnAngle.GetComponent<UI_Color>();
		aColor.SetAlpha(0.0f);
		StartCoroutine(AnimationAlpha(aColor, 0.4f));
		SoundManager.Play(SE.SE_Fanfare);
		//BonusCoin
		aTransform		= AnimBonusCoin.GetComponent<Transform>();
		aTransform.localPosition	= Vector3.left * 32.0f;
		StartCoroutine(AnimationMove(aTransform, 0.5f));
		yield return(new WaitForSeconds(0.1f));
		StartCoroutine(AnimationBonusCoin(0.4f));
		AnimBonusCoin.SetActive(true);
		aColor		= AnimBonusCoin.GetComponent<UI_Color>();
		aColor.SetAlpha(0.0f);
		StartCoroutine(AnimationAlpha(aColor, 0.4f));
		SoundManager.Play(SE.SE_Fanfare);
		//FloatCoin
		aTransform		= AnimFloatCoin.GetComponent<Transform>();
		aTransform.localPosition	= Vector3.left * 32.0f;
		StartCoroutine(AnimationMove(aTransform, 0.5f));
		yield return(new WaitForSeconds(0.1f));
		StartCoroutine(AnimationFloatCoin(0.4f));
		AnimFloatCoin.SetActive(true);
		aColor		= AnimFloatCoin.GetComponent<UI_Color>();
		aColor.SetAlpha(0.0f);
		StartCoroutine(AnimationAlpha(aColor, 0.4f));
		SoundManager.Play(SE.SE_Fanfare);
		//TotalCoin
		aTransform		= AnimTotalCoin.GetComponent<Transform>();
		// The total-coin row starts 420 right and 70 up instead of 32 left, so it slides in
		// diagonally.
		aTransform.localPosition	= Vector3.right * 420.0f + Vector3.up * 70.0f;
		StartCoroutine(AnimationMove(aTransform, 0.5f));
		yield return(new WaitForSeconds(0.1f));
		StartCoroutine(AnimationTotalCoin(0.4f));
		AnimTotalCoin.SetActive(true);
		aColor		= AnimTotalCoin.GetComponent<UI_Color>();
		aColor.SetAlpha(0.0f);
		StartCoroutine(AnimationAlpha(aColor, 0.4f));
		SoundManager.Play(SE.SE_Fanfare);
		//Score
		yield return(new WaitForSeconds(0.4f));
		AnimScore.SetActive(true);
		aTransform		= AnimScore.GetComponent<Transform>();
		aColor			= AnimScore.GetComponent<UI_Color>();
		// Vector3.one*3 minus forward*2 gives (3,3,1), so only x and y start enlarged.
		// AnimationScale shrinks them back to 1 over 0.5 s.
		aTransform.localScale	= Vector3.one * 3.0f - Vector3.forward * 2.0f;
		aColor.SetAlpha(0.0f);
		StartCoroutine(AnimationScore(0.5f));
		StartCoroutine(AnimationScale(aTransform, 0.5f));
		StartCoroutine(AnimationAlpha(aColor, 0.5f));
		// Five fanfares fire 0.05 s apart, starting 0.3 s into the score's 0.5 s pop-in. The last
		// one lands with the flash.
		yield return(new WaitForSeconds(0.3f));
		SoundManager.Play(SE.SE_Fanfare);
		yield return(new WaitForSeconds(0.05f));
		SoundManager.Play(SE.SE_Fanfare);
		yield return(new WaitForSeconds(0.05f));
		SoundManager.Play(SE.SE_Fanfare);
		yield return(new WaitForSeconds(0.05f));
		SoundManager.Play(SE.SE_Fanfare);
		yield return(new WaitForSeconds(0.05f));
		StartCoroutine(AnimationFlush(aColor, 0.5f));
		SoundManager.Play(SE.SE_Fanfare);
		yield return(new WaitForSeconds(0.3f));
		MainResult	aResult = MainManager.GetResult();
		// For a high score, a UI_HighScore object is created under HighLocator. The sequence then
		// waits frame by frame until its Animation stops, so input stays blocked.
		if(aResult.IsHighScore() == true)
		{
			aTransform = UI_Manager.CreateUI<Transform>(HighLocator, "UI_HighScore");
			Animation	aAnimation = aTransform.GetComponent<Animation>();
			SoundManager.Play(SE.SE_ChampionUp);
			while(aAnimation.isPlaying == true)
			{
				yield return(null);
			}
		}

		//レビュー
		if(Game.IsOpenReview() == false)
		{
			Stage aStage = Singleton<Stages>.GetInstance().GetCurrentStage();
			if(aStage.ID == 3)
			{
				string aMessage = GameStrings.GetString("ReviewMessage_001");
				UI_Manager.BootCommonDialogYesNo(gameObject,aMessage);
				mIsReviewRequest = true;
			}
		}

		//アニメーションの終了
		mIsAnimation = false;
	}

	// ダイアログが閉じたとき
	void	OnDialogFinish(GARRILIX_Dialog iDialog)
	{
		// Only the common dialog counts, and only while the prompt is pending. Either answer marks
		// the prompt as opened so it is not asked again, and GameData.Save stores that. Only Yes
		// calls the Native method.
		if(iDialog.name == "Dialog_Common")
		{
			if(mIsReviewRequest == true)
			{
				if(iDialog.GetResult() == UI_Manager.DIALOG_YES)
				{
					Native.OpenReviews();
				}
				Game.SetOpenReview(true);
				mIsReviewRequest = false;
				GameData.Save(false);
			}
		}
	}

	//スコアを表示
	private	IEnumerator	AnimationScore(float iSeconds)
	{
		int aScore		= MainManager.GetResult().GetTotalScore();
		// The value rises linearly with elapsed time. For a target of 1000 over 0.5 s, at 0.2 s it
		// shows (int)(1000*0.4)=400. The target is assigned after the loop because the last frame
		// stops short of it. With iSeconds 0 the loop never runs and the target is set at once.
		float	aSeconds= 0.0f;
		while(aSeconds < iSeconds)
		{
			mScore = (int)((float)aScore * (aSeconds / iSeconds));
			aSeconds += Time.deltaTime;
			yield return(null);
		}
		mScore	= aScore;
	}

	//表記(距離)を表示
	private	IEnumerator	AnimationDistance(float iSeconds)
	{
		// This is the same count-up kept as a float, so UpdateParameters can print decimals. The
		// jump-height and turn-angle versions below match it.
		float	aDistance		= MainManager.GetResult().GetDistance();
		float	aSeconds= 0.0f;
		while(aSeconds < iSeconds)
		{
			mDistance = aDistance * (aSeconds / iSeconds);
			aSeconds += Time.deltaTime;
			yield return(null);
		}
		mDistance	= aDistance;
	}

	//表記(飛距離)を表示
	private	IEnumerator	AnimationJumpHeight(float iSeconds)
	{
		float	aJumpHeight		= MainManager.GetResult().GetJumpHeight();
		float	aSeconds= 0.0f;
		while(aSeconds < iSeconds)
		{
			mJumpHeight = aJumpHeight * (aSeconds / iSeconds);
			aSeconds += Time.deltaTime;
			yield return(null);
		}
		mJumpHeight = aJumpHeight;
	}

	//表記(角度)を表示
	private	IEnumerator	AnimationTurnAngle(float iSeconds)
	{
		float	aTurnAngle		= MainManager.GetResult().GetTurnAngle();
		float	aSeconds= 0.0f;
		while(aSeconds < iSeconds)
		{
			mTurnAngle = aTurnAngle * (aSeconds / iSeconds);
			aSeconds += Time.deltaTime;
			yield return(null);
		}
		mTurnAngle	= aTurnAngle;
	}

	//獲得コインを表示
	private	IEnumerator	AnimationBonusCoin(float iSeconds)
	{
		// This is an integer count-up like AnimationScore. The float-coin and total-coin versions
		// differ only in the result getter and field.
		int aCoin		= MainManager.GetResult().GetBonusCoin();
		float	aSeconds= 0.0f;
		while(aSeconds < iSeconds)
		{
			mBonusCoin = (int)((float)aCoin * (aSeconds / iSeconds));
			aSeconds += Time.deltaTime;
			yield return(null);
		}
		mBonusCoin	= aCoin;
	}

	//獲得コインを表示
	private	IEnumerator	AnimationFloatCoin(float iSeconds)
	{
		int aCoin		= MainManager.GetResult().GetFloatCoin();
		float	aSeconds= 0.0f;
		while(aSeconds < iSeconds)
		{
			mFloatCoin = (int)((float)aCoin * (aSeconds / iSeconds));
			aSeconds += Time.deltaTime;
			yield return(null);
		}
		mFloatCoin	= aCoin;
	}

	//獲得コインを表示
	private	IEnumerator	AnimationTotalCoin(float iSeconds)
	{
		int aCoin		= MainManager.GetResult().GetTotalCoin();
		float	aSeconds= 0.0f;
		while(aSeconds < iSeconds)
		{
			mTotalCoin = (int)((float)aCoin * (aSeconds / iSeconds));
			aSeconds += Time.deltaTime;
			yield return(null);
		}
		mTotalCoin	= aCoin;
	}

	//アルファ度合い
	private	IEnumerator	AnimationAlpha(UI_Color iColor, float iSeconds)
	{
		// Alpha rises linearly from 0 toward 1 and is then set exactly to 1, since the last frame
		// ends short.
		float	aSeconds= 0.0f;
		while(aSeconds < iSeconds)
		{
			iColor.SetAlpha(aSeconds / iSeconds);
			aSeconds += Time.deltaTime;
			yield return(null);
		}
		iColor.SetAlpha(1.0f);
		yield return(null);
	}

	//明るさ度合い
	private	IEnumerator	AnimationFlush(UI_Color iColor, float iSeconds)
	{
		// sin(π·t) goes 0→1→0, so brightness goes from half white up to full white and back.
		// Halfway through, sin(π/2)=1 gives full white. It finishes on gray, the level where the
		// curve also ends.
		float	aAngle	= Mathf.PI;
		float	aSeconds= 0.0f;
		while(aSeconds < iSeconds)
		{
			float	aSin		= Mathf.Sin(aAngle * (aSeconds / iSeconds));
			Color	aColor		= Color.white * (0.5f + 0.5f * aSin);
			iColor.SetRGB(aColor);
			aSeconds += Time.deltaTime;
			yield return(null);
		}
		iColor.SetRGB(Color.gray);
		yield return(null);
	}

	//挿入
	private	IEnumerator	AnimationMove(Transform iTransform, float iSeconds)
	{
		Vector3	aMove		= iTransform.localPosition;
		// aAngle is π/2, so sin climbs 0→1 and the position eases from its offset to zero, fast at
		// first and slow at the end. Starting at (-32,0,0), at half time sin(π/4)≈0.707 puts it
		// near -9.4.
		float	aAngle		= Mathf.PI * 2.0f / (2.0f * 2.0f);
		float	aSeconds	= 0.0f;
		while(aSeconds < iSeconds)
		{
			float	aSin		= Mathf.Sin(aAngle * (aSeconds / iSeconds));
			iTransform.localPosition	= aMove * (1.0f - aSin);
			aSeconds += Time.deltaTime;
			yield return(null);
		}
		iTransform.localPosition	= Vector3.zero;
		yield return(null);
	}

	//回転
	private	IEnumerator	AnimationRotate(Transform iTransform, float iAngle, float iSeconds)
	{
		// This uses the same π/2 ease for the z rotation, from iAngle degrees down to identity.
		float	aMove		= iAngle;
		float	aAngle		= Mathf.PI * 2.0f / (2.0f * 2.0f);
		float	aSeconds	= 0.0f;
		while(aSeconds < iSeconds)
		{
			float	aSin		= Mathf.Sin(aAngle * (aSeconds / iSeconds));
			iTransform.localRotation	= Quaternion.Euler(0.0f, 0.0f, aMove * (1.0f - aSin));
			aSeconds += Time.deltaTime;
			yield return(null);
		}
		iTransform.localRotation	= Quaternion.identity;
		yield return(null);
	}

	//拡縮
	private	IEnumerator	AnimationScale(Transform iTransform, float iSeconds)
	{
		// Only the amount above one is eased away. A start of (3,3,1) gives an offset of (2,2,0),
		// so z stays at 1 throughout.
		Vector3	aMove		= iTransform.localScale - Vector3.one;
		float	aAngle		= Mathf.PI * 2.0f / (2.0f * 2.0f);
		float	aSeconds	= 0.0f;
		while(aSeconds < iSeconds)
		{
			float	aSin		= Mathf.Sin(aAngle * (aSeconds / iSeconds));
			iTransform.localScale	= Vector3.one + aMove * (1.0f - aSin);
			aSeconds += Time.deltaTime;
			yield return(null);
		}
		iTransform.localScale	= Vector3.one;
		yield return(null);
	}

	//UI更新
	private	void	UpdateParameters()
	{
		Score.SetString(mScore.ToString());
		// Distance and jump height use two decimals and turn angle none. For example, 12.346
		// prints "12.35" and 87.6 prints "88".
		Distance.SetString(string.Format("{0:F2}", mDistance));
		JumpHeight.SetString(string.Format("{0:F2}", mJumpHeight));
		TurnAngle.SetString(string.Format("{0:F0}", mTurnAngle));
		BonusCoin.SetString(mBonusCoin.ToString());
		FloatCoin.SetString(mFloatCoin.ToString());
		TotalCoin.SetString(mTotalCoin.ToString());
	}
}
