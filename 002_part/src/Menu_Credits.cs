/*
 * Runs the credits menu. Each frame while booted and enabled, it scrolls the text either by drag
 * velocity or at ScrollSpeed, wrapping around when scrolling is enabled. BringIn fills the text
 * slots and picks the mode. After a clear whose ending is not yet set, scrolling, the back button
 * and escape are disabled, and Update instead shows a stage-clear banner after a delay and returns
 * to the title on a tap. A firefly effect is spawned at night and removed by day.
 */
using UnityEngine;

public class Menu_Credits : GARRILIX_Menu
{
	private const float WING_SECONDS = 1.0f;
	private const float STAGE_CLEAR_SECONDS = 5.0f;

	// Public
	public GameObject Back;
	public Transform WingLocator;
	public Transform Scroll;
	public float ScrollSpeed;
	public SpriteText Title;
	public SpriteText[] Texts;
	public Transform Firefly;
	
	// Private
	private UI_Scroll mScroll;
	private Transform mStageClear;
	private float mSeconds;
	private Transform mFirefly;
	private Sky mMySky;
	
	protected override void OnBack()
	{
		SceneManager.RequestScene(Game.Scene.TITLE, false);
	}
	
	protected override void BringIn(GameObject iResumeObject)
	{
		base.BringIn(iResumeObject);
		
		GameObject aSky = GameObject.Find(@"Sky Dome (Mobile)");
		if (aSky != null)
		{
			mMySky = aSky.transform.GetComponent<Sky>();
		}
		
		mSeconds = 0.0f;
		
		for (int i = 0; i < Texts.Length; i++)
		{
			// Keys run Credits_Text_000, Credits_Text_001 and so on; a slot with no string is
			// hidden.
			GameString aGameString = GameStrings.GetGameString(string.Format(@"Credits_Text_{0:000}", i));
			if (aGameString != null)
			{
				Texts[i].Hide(false);
				Texts[i].Text = (string)aGameString;
			}
			else
			{
				Texts[i].Hide(true);
			}
		}
		
		mScroll.SetEnabled(!Game.IsClear() || Game.IsEnding());
		Back.SetActive(mScroll.IsEnabled());
		SetEscape(mScroll.IsEnabled());
	}
	
	protected override void Awake ()
	{
		base.Awake();
		
		mScroll = GetComponent<UI_Scroll>();
	}
	
	private void Update ()
	{
		if (!IsBoot())
		{
			return;
		}
		
		if (!IsEnable())
		{
			return;
		}
		
		// スクロール値の加算
		Vector3 aBasePosition = Scroll.localPosition;
		
		Vector2 aVelocoty = mScroll.GetVelocity();
		// A vertical drag speed over 0.1 moves the text against the velocity; otherwise it
		// auto-scrolls up at ScrollSpeed per second.
		if (Mathf.Abs(aVelocoty.y) > 0.1f)
		{
			aBasePosition.y -= aVelocoty.y;
		}
		else
		{
			aBasePosition.y += ScrollSpeed * Time.deltaTime;
		}
		
		if (mScroll.IsEnabled())
		{
			UI_Area aScroll = Scroll.GetComponent<UI_Area>();
			// Wraps between half a screen below the start and half a screen past the content's
			// end; e.g. with base height 960 and content 2000, passing 2480 resets to -480.
			if (aBasePosition.y > aScroll.Size.y + UI_Manager.BASED_RESOLUTION.y * 0.5f)
			{
                aBasePosition.y = -(UI_Manager.BASED_RESOLUTION.y * 0.5f);
			}
			else if (aBasePosition.y < -(UI_Manager.BASED_RESOLUTION.y * 0.5f))
			{
                aBasePosition.y = aScroll.Size.y + UI_Manager.BASED_RESOLUTION.y * 0.5f;
			}
		}
		
		Scroll.localPosition = aBasePosition;

		// スタッフロールの後に
		EL_InputManager.Touch aTouch = new EL_InputManager.Touch();
		// Waits WING_SECONDS, shows the banner and resets mSeconds, then accepts a finished touch
		// only after STAGE_CLEAR_SECONDS more.
		if (Game.IsClear() && !Game.IsEnding())
		{
			if (mStageClear == null)
			{
				// 少し待ってから表示する
				if (mSeconds >= WING_SECONDS)
				{
					mStageClear = UI_Manager.CreateUI<Transform>(transform, @"UI_StageClear");
					mSeconds = 0.0f;
				}
				else
				{
					mSeconds += Time.deltaTime;
				}
			}
			else
			{
				if (mSeconds >= STAGE_CLEAR_SECONDS)
				{
					if (EL_InputManager.GetInstance().GetTouch(out aTouch) && aTouch.Phase == TouchPhase.Ended)
					{
						// ステージクリアを消して
						GameObject.Destroy(mStageClear.gameObject);
						
						// 最終ステージのクリア後に終了しているのでエンディングは無し
						Game.SetEnding(true);
						OnBack();
					}
				}
				else
				{
					mSeconds += Time.deltaTime;
				}
			}
		}
		
		//ホタルを表示
		if(IsNight()){
			if (mFirefly == null) {
				mFirefly = (Transform)Object.Instantiate(Firefly);
				mFirefly.parent = this.transform;
			}
		}else{
			if (mFirefly != null) {
				Destroy(mFirefly.gameObject);
				mFirefly = null;
			}
		}
	}
	
	/// <summary>
	/// Night means a time of day at or above 18 or at or below 6; with no sky found, it is never
	/// night.
	/// </summary>
	private bool IsNight()
	{
		if (mMySky != null) {
			return (mMySky.Cycle.TimeOfDay >= 18f || mMySky.Cycle.TimeOfDay <= 6f);
		}else {
			return false;
		}
	}
}
