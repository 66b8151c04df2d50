/*
 * Runs the stage-select screen. BringIn rebuilds a paging list with one UI_Stage per stage from
 * the Stages singleton and opens on the current stage's page. UpdateStatus then refreshes the
 * number markers, name, description and the locked or unlocked layout for the page in view. Update
 * follows the list's page, wraps the scroll past either end and drives a background clip's time
 * from the scroll offset. Buttons lead to the title, main game, item select or store, or start a
 * coin-spending unlock that OnDialogFinish completes on Yes.
 */
using UnityEngine;
using System.Collections.Generic;

public class Menu_Stageselect : GARRILIX_Menu
{
	/// <summary>
	/// These are GameStrings keys that pad the stage ID to three digits, so ID 7 becomes
	/// "Stage_Name_007".
	/// </summary>
	private const string STAGE_NAME_FORMAT			= "Stage_Name_{0:000}";
	private const string STAGE_DESCRIPTION_FORMAT	= "Stage_Description_{0:000}";
	private const string MENU_NAME_STORE			= "Menu_Store";
	private const string OBJECT_ANIM_NAME			= "StageSelect_Rotate";

	// Inspector
	public GameObject	Back;					//戻るボタン
	public GameObject	Store;					//ストアー
	public GameObject	UnLock;					//アンロック
	public GameObject	ItemSelect;				//アイテム選択

	public UI_PagingList StageList;				//ステージリスト
	public Transform	StopPoint;				//リスト再配置用

	public Transform	ObjectLocator;			//背景設置友気
	/// <summary>
	/// Indexed by page in UpdateStatus. Only the entries for the current page are active.
	/// </summary>
	public GameObject[]	StageNumberSmall;		//次再生成する番号のGameObject
	public GameObject[]	StageNumberLarge;		//次再生成する番号のGameObject
	public SpriteText	StageName;				//ステージ名
	public SpriteText	StageCaption;			//ステージ説明

	public GameObject	Play;					//プレイボタン

	// FrontWindow
	public GameObject	BeforeUnLockWindow;		//ウィンドウ
	public GameObject	AfterUnLockWindow;		//ウィンドウ

	public SpriteText	CurrentCoin;			//現在のコイン

	public GameObject	Lock;					// かぎのマーク
	public GameObject	PlayButton;				// プレイボタン
	public GameObject	UnPlayButton;			// プレイボタン
	public GameObject	ActiveStageArrow;		// 矢印
	public GameObject	UnActiveStageArrow;		// 矢印

	public Transform	UI_UnlockEffect;		// UIエフェクトマスター

	// private
	private		bool				mIsPressed;		//ボタン押下済み
	/// <summary>
	/// Index into mStages of the page in view, kept in step with StageList's current page.
	/// </summary>
	private		int					mCurrentPage;
	private		List<Stage>			mStages;

	/// <summary>
	/// The stage waiting for the unlock dialog's answer. While it is non-null, another UnLock press
	/// is refused.
	/// </summary>
	private		Stage				mUnLockTarget;
	/// <summary>
	/// The effect spawned after an unlock. Update destroys it once its Animation stops playing.
	/// </summary>
	private		Transform			mUnlockEffect;	// アンロック時のエフェクト

	private		bool				mTutorialPlaying;//チュートリアル中

	// ボタン設定
	public	void	SetBack(bool iIs)
	{
		TutorialManager.SetButtons(Back, iIs);
		// Disabling Back also marks the tutorial as running, which OnBack checks.
		mTutorialPlaying = !iIs;
	}
	public	void	SetPlay(bool iIs)
	{
		TutorialManager.SetButtons(Play, iIs);
	}
	public	void	SetUnLock(bool iIs)
	{
		TutorialManager.SetButtons(UnLock, iIs);
	}
	public	void	SetStore(bool iIs)
	{
		TutorialManager.SetButtons(Store, iIs);
	}
	public	void	SetItemSelect(bool iIs)
	{
		TutorialManager.SetButtons(ItemSelect, iIs);
	}

	public	Vector3	GetStageListPosition()
	{
		return StageList.transform.position;
	}
	public	Vector3	GetStartPosition()
	{
		return Play.transform.position;
	}
	public	Vector3	GetUnLockPosition()
	{
		return UnLock.transform.position;
	}
	public	Vector3	GetItemSelectPosition()
	{
		return ItemSelect.transform.position;
	}

	//現在のページ数取得
	public	int		GetCurrentPage()
	{
		return(mCurrentPage);
	}
	public	void	SetStageList(bool iIs)
	{
		if(iIs == false)
		{
			// The scroll is reset to the start before the list is hidden.
			StageList.SetScroll(new Vector2(0.0f,0.0f));
		}
		StageList.gameObject.SetActive(iIs);
	}

	public override	bool	OnButtonPressed(GARRILIX_ButtonAction iButton)
	{
		if(SceneManager.IsChangeScene() == true)
		{
			return(false);
		}
		if(IsEnable() != true)
		{
			return(false);
		}
		if(mIsPressed == true)
		{
			return(false);
		}
		if(iButton.name == "Back")
		{//戻る
			SceneManager.RequestScene(Game.Scene.TITLE,false);
			mIsPressed = true;
			return(true);
		}
		if(iButton.name == "Start")
		{//プレイ
			// A locked stage cannot be started. This returns false without setting mIsPressed.
			if(mStages[mCurrentPage].IsUnlocked() == false)
			{//未開放時は処理無し
				return(false);
			}
			Singleton<Stages>.GetInstance().SetCurrentStage(mStages[mCurrentPage]);
			SceneManager.RequestScene(Game.Scene.MAIN,false);
			TutorialManager.Feedback();
			mIsPressed = true;
			return(true);
		}
		if(iButton.name == "Item")
		{
			SceneManager.RequestScene(Game.Scene.ITEM_SELECT,false);
			TutorialManager.Feedback();
			mIsPressed = true;
			return(true);
		}
		if(iButton.name == "UnLock")
		{//選択項目
			if( mCurrentPage < 0)
			{
				return(false);
			}
			if(mUnLockTarget != null)
			{
				return(false);
			}
			if(mStages[mCurrentPage].IsUnlocked() == true)
			{//選択対象がすでに選択されている
				return(false);
			}
			// With enough coins, the target is remembered and a Yes/No dialog opens. The
			// background animation also stops and the list is frozen until OnDialogFinish.
			// Otherwise an OK notice is shown.
			if(Player.GetMyself().GetCoin() >= mStages[mCurrentPage].UnlockCoin)
			{
				mUnLockTarget	= mStages[mCurrentPage];
				string	aStageName	= GameStrings.GetString(string.Format(STAGE_NAME_FORMAT, mUnLockTarget.GetID()));
				string	aMessage	= GameStrings.GetString("Stage_Unlock_Question", aStageName);
				UI_Manager.BootCommonDialogYesNo(gameObject, aMessage);
				ObjectLocator.GetComponent<Animation>().Stop();
				StageList.SetEnabled(false);
			}
			else
			{
				UI_Manager.BootCommonDialogOK(gameObject, GameStrings.GetString("Fail_UnLock_Format"));
			}
			mIsPressed = true;
			return(true);
		}
		if(iButton.name == "CoinBG")
      	{//ストアへ
      		UI_Manager.BootChildMenu(this, MENU_NAME_STORE);
			mIsPressed = true;
			return(true);
		}
		return(base.OnButtonPressed(iButton));
	}

	//可動
	public override void	SetEnable(bool iEnable)
	{
		// Enabling or disabling the menu also enables or disables swiping the list.
		base.SetEnable(iEnable);
		StageList.SetEnabled(iEnable);
	}

	//初期化
	protected override void	Awake()
	{
		base.Awake();
		mIsPressed		= false;
		mCurrentPage	= 0;
		mStages			= new List<Stage>();
		mUnLockTarget	= null;
		mTutorialPlaying= false;
		// With speed 0 the clip never advances on its own. Update sets its time from the scroll
		// instead.
		ObjectLocator.GetComponent<Animation>()[OBJECT_ANIM_NAME].speed = 0.0f;
	}
	//バック
	protected override	void	OnBack()
	{
		//チュートリアル中は無視
		if(mTutorialPlaying == true)
		{
			return;
		}

		if(mIsPressed != true)
		{//戻るボタン
			SceneManager.RequestScene(Game.Scene.TITLE,false);
			mIsPressed = true;
		}
	}
	//アクティブ
	protected override	void	BringIn(GameObject iResumeObject)
	{
		base.BringIn(iResumeObject);

		// Items are added in the singleton's order, so list page i and mStages[i] are the same
		// stage. A page whose ID matches the current stage becomes mCurrentPage. Otherwise the
		// previous value is kept.
		int aPage = 0;
		StageList.ClearItems(true);
		mStages.Clear();
		Stage	aCurrentStage	= null;

		foreach(Stage aStage in Singleton<Stages>.GetInstance().GetStages())
		{
			UI_Stage	aPaging	= UI_Manager.CreateUI<UI_Stage>("UI_Stage");
			StageList.AddItem(aPaging.GetComponent<UI_ScrollListItem>());

			//ステージIDでセットアップを行う
			aPaging.SetUp(aStage.GetID());
			mStages.Add(aStage);
			aCurrentStage = Singleton<Stages>.GetInstance().GetCurrentStage();
			if(aCurrentStage != null && aCurrentStage.GetID() == aStage.GetID())
			{
				mCurrentPage = aPage;
			}
			aPage++;
		}
		StageList.SetCurrentPage(mCurrentPage);

		UpdateStatus();

		// デイリーボーナスのダイアログを出す
		if(TutorialManager.IsFinish(TutorialPhase.ITEM_SELECT) == true)
		{
			// The daily-bonus menu is offered only after the item-select tutorial is finished. The
			// resolution is adjusted when that menu boots.
			if(Singleton<DailyBonuses>.GetInstance().BootDailyBonusMenu(gameObject) == true)
			{
				UI_Manager.ResolutionAdjustment();
			}
		}
	}

	//更新
	void	Update()
	{
		//表示
		CurrentCoin.Text = Player.GetMyself().GetCoin().ToString();

		int aPage = StageList.GetCurrentPage();
		// A page from swiping is taken only when it is in range. The change plays the cursor sound
		// and refreshes the status.
		if(aPage != mCurrentPage && aPage >= 0 && aPage < mStages.Count)
		{
			SoundManager.Play(SE.SE_Cursor);
			mCurrentPage = aPage;
			UpdateStatus();
		}

		//エフェクト破棄
		if(mUnlockEffect != null)
		{
			if(mUnlockEffect.GetComponent<Animation>().isPlaying == false)
			{
				Destroy(mUnlockEffect.gameObject);
				mUnlockEffect = null;
			}
		}

		//背景位置から場所の把握
		Vector2	aScroll = -StageList.GetScroll();
		if(ObjectLocator.GetComponent<Animation>() != null)
		{
			//完全に背景は止めない
			if(ObjectLocator.GetComponent<Animation>().isPlaying == false)
			{
				ObjectLocator.GetComponent<Animation>().Play(OBJECT_ANIM_NAME);
			}

			//ページめくり
			if(aScroll.x > (400 * (mStages.Count - 1)) + 200)
			{
				aScroll.x = -200;
				StageList.SetScroll(-aScroll);
				StageList.SetCurrentPage(0);
				mCurrentPage = 0;
				UpdateStatus();
			}
			else if(aScroll.x < -(200))
			{
				aScroll.x = 2600.0f;
				StageList.SetScroll(-aScroll);
				StageList.SetCurrentPage(mStages.Count - 1);
				mCurrentPage = mStages.Count - 1;
				UpdateStatus();
			}
			else
			{
				// The shifted offset divided by 60 becomes the clip time. Scroll 800 gives
				// (800+400)/60 = 20 s into the clip.
				aScroll.x += 400;
				ObjectLocator.GetComponent<Animation>()[OBJECT_ANIM_NAME].time	= aScroll.x / 60.0f;
			}
		}
		mIsPressed = false;
	}

	//ステータスを表示
	public	void	UpdateStatus()
	{
		// Only the current page's small and large number markers are shown.
		for(int i = 0 ; i < StageList.GetItemCount() ; i++)
		{
			StageNumberSmall[i].SetActive(i == mCurrentPage);
			StageNumberLarge[i].SetActive(i == mCurrentPage);
		}
		string	aKey;
		aKey		= string.Format(STAGE_NAME_FORMAT, mStages[mCurrentPage].GetID());
		StageName.Text	= GameStrings.GetString(aKey);
		aKey		= string.Format(STAGE_DESCRIPTION_FORMAT, mStages[mCurrentPage].GetID());
		StageCaption.Text	= GameStrings.GetString(aKey);

		// Unlocked stages get the after-unlock window, play button and active arrow. Locked ones
		// get the before-unlock window, lock, inactive play button and inactive arrow. If the
		// window component is missing, the method returns after the objects have already been
		// switched.
		if(mCurrentPage >= 0 && mCurrentPage < mStages.Count && mStages[mCurrentPage].IsUnlocked() == true)
		{
			SetActiveObject(false);

			//変更
			UI_AfterUnLockWindow aAfterUnLockWindow = AfterUnLockWindow.GetComponent<UI_AfterUnLockWindow>();
			if(aAfterUnLockWindow == null)
			{
				return;
			}
			aAfterUnLockWindow.SetStage(mStages[mCurrentPage]);
		}
		else
		{
			SetActiveObject(true);

			//変更
			UI_BeforeUnLockWindow aBeforeUnLockWindow = BeforeUnLockWindow.GetComponent<UI_BeforeUnLockWindow>();
			if(aBeforeUnLockWindow == null)
			{
				return;
			}
			aBeforeUnLockWindow.SetStage(mStages[mCurrentPage]);
		}
	}

	// アンロック状態によってオブジェクトを切り替える
	void SetActiveObject(bool iIsLocked)
	{
		// Each unlocked-state object takes the opposite of iIsLocked, so only one set is visible.
		AfterUnLockWindow.gameObject.SetActive(!iIsLocked);
		PlayButton.SetActive(!iIsLocked);
		ActiveStageArrow.SetActive(!iIsLocked);

		BeforeUnLockWindow.gameObject.SetActive(iIsLocked);
		UnPlayButton.SetActive(iIsLocked);
		UnActiveStageArrow.SetActive(iIsLocked);
		Lock.SetActive(iIsLocked);
	}

	//ダイアログが閉じたとき
	void	OnDialogFinish(GARRILIX_Dialog iDialog)
	{
		// Only a pending unlock is acted on, and it is cleared whatever the answer. The list is
		// re-enabled and the status refreshed after any dialog, including the OK notice.
		if(mUnLockTarget != null)
		{
			if(iDialog.GetResult() == UI_Manager.DIALOG_YES)
			{//選択項目
				// The cost is subtracted directly. This path is reached only after UnLock checked
				// that the coins were at least UnlockCoin.
				Player.GetMyself().SetCoin(Player.GetMyself().GetCoin() - mUnLockTarget.UnlockCoin);
				SoundManager.Play(SE.SE_Tougth);
				mUnLockTarget.SetUnlocked(true);
				TutorialManager.Feedback();
				//演出
				mUnlockEffect = SceneManager.InstantiateOnScene<Transform>(UI_UnlockEffect, transform);
				// The effect is placed on the lock icon, then removed by Update when its animation
				// ends.
				mUnlockEffect.position = Lock.transform.position;
			}
			mUnLockTarget = null;
		}
		//ステージセレクトの動作を戻す
		StageList.SetEnabled(true);

		// Refreshing here switches an unlocked page from the locked layout to the unlocked one.
		UpdateStatus();
	}
}
