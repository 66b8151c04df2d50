/*
 * Runs the title menu. Button presses lead to a scene request, a child menu, or a game-services
 * login or menu. mIsPressed lets at most one action through until the next Update clears it.
 * Update shows the tutorial question once, after a one-second delay, while
 * Game.IsLanguageQuestion() is true. It also keeps one firefly instance alive only while the sky's
 * time of day is at night. OnDialogFinish turns the answer into either a tutorial start or a skip.
 * A skip grants enough coins for stage 1 when the player has too few. BringIn resets the question
 * flag, binds the sky, chooses which services button shows, and fills the rank and score labels.
 */
using UnityEngine;

public class Menu_Title : GARRILIX_Menu
{
	/*==============================================================================================*/
	/* Define Field																					*/
	/*==============================================================================================*/
	/* Constant																						*/
	private const string MENU_NAME_OPTION = "Menu_Option";
	private const string MENU_NAME_HELP = "Menu_Help";
	private const string MENU_NAME_CREDIT = "Menu_Credit";
	private const string MENU_NAME_GAMECENTER = "Menu_GameCenter";

	/* Object																						*/
	public SpriteText Copyright;
	public Transform Firefly;
	public Transform PositionStart;
	public GameObject Help;
	public GameObject Option;
	public GameObject Credit;
	public GameObject GameCenter;
	public GameObject GooglePlay;
	public GameObject GameCircle;
	/// <summary>
	/// Filled by UpdateOwnLeaderBoardState with the current rank, or dashes when no valid rank
	/// exists.
	/// </summary>
	public UI_String RankText;
	public UI_String ScoreText;

	/// <summary>
	/// Set once the tutorial question dialog has been booted, so Update does not open it again.
	/// OnDialogFinish reads it to know the answer belongs to that question.
	/// </summary>
	private bool mIsTutorialQuestion;
	/// <summary>
	/// Countdown in seconds before the tutorial question may appear; Awake sets it to 1.0.
	/// </summary>
	private float mInterval;
	private Transform mFirefly;
	private Sky mMySky;
	/// <summary>
	/// Blocks further presses and back actions until the end of the next Update, so one frame
	/// handles at most one action.
	/// </summary>
	private bool mIsPressed;



	/*==============================================================================================*/
	/* Define Event																					*/
	/*==============================================================================================*/

	/*----------------------------------------------------------------------------------------------*/
	/* Set help																						*/
	/*----------------------------------------------------------------------------------------------*/
	public void SetHelp(bool iIs)
	{
		// Each Set* method hands its button and the flag to TutorialManager.SetButtons.
		TutorialManager.SetButtons(Help, iIs);
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Set option																					*/
	/*----------------------------------------------------------------------------------------------*/
	public void SetOption(bool iIs)
	{
		TutorialManager.SetButtons(Option, iIs);
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Set credit																					*/
	/*----------------------------------------------------------------------------------------------*/
	public void SetCredit(bool iIs)
	{
		TutorialManager.SetButtons(Credit, iIs);
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Get start position																			*/
	/*----------------------------------------------------------------------------------------------*/
	public Vector3 GetStartPosition()
	{
		return(PositionStart.position);
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Set achivement																				*/
	/*----------------------------------------------------------------------------------------------*/
	public void SetAchivement(bool iIs)
	{
		TutorialManager.SetButtons(GooglePlay, iIs);
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Is night																						*/
	/*----------------------------------------------------------------------------------------------*/
	public bool IsNight()
	{
		if(mMySky != null)
		{
			// Night runs from 18.0 through 6.0, both ends included. So 20.0 and 6.0 count as
			// night, and 12.0 does not.
			return(mMySky.Cycle.TimeOfDay >= 18.0f || mMySky.Cycle.TimeOfDay <= 6.0f);
		}
		else
		{
			// Without a sky component it is never night, so no firefly is created.
			return(false);
		}
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Call when button presed																		*/
	/*----------------------------------------------------------------------------------------------*/
	public override bool OnButtonPressed(GARRILIX_ButtonAction iButton)
	{
		if(SceneManager.IsChangeScene() == true) return(false);
		if(IsEnable() == false) return(false);
		// Every button is ignored until the tutorial question has been answered and its phase
		// marked finished.
		if(TutorialManager.IsFinish(TutorialPhase.START_QUESTION) == false) return(false);
		if(mIsPressed == true) return(false);

		/* Start */
		if(iButton.name == "Start")
		{
			SceneManager.RequestScene(Game.Scene.STAGE_SELECT, true);
			TutorialManager.Feedback();
			mIsPressed = true;
			return(true);
		}

		/* Credit */
		if(iButton.name == "Credit")
		{
			SceneManager.RequestScene(Game.Scene.CREDITS, false);
			mIsPressed = true;
			return(true);
		}

		/* Help */
		if(iButton.name == "Help")
		{
			UI_Manager.BootChildMenu(this, MENU_NAME_HELP);
			mIsPressed = true;
			return(true);
		}

		/* Option */
		if(iButton.name == "Option")
		{
			UI_Manager.BootChildMenu(this, MENU_NAME_OPTION);
			mIsPressed = true;
			return(true);
		}
		/* GameCenter or GooglePlay or GameCircle */
		if(iButton.name == "GameCenter" || iButton.name == "GooglePlay" || iButton.name == "GameCircle")
		{
			// When not logged in, the press only starts a login; the services menu opens on a
			// later press after login succeeds.
			if(EL_Singleton<EL_GameServices>.GetInstance().IsLogin() == true)
			{
				UI_Manager.BootChildMenu(this, MENU_NAME_GAMECENTER);
			}
			else
			{
				EL_Singleton<EL_GameServices>.GetInstance().Login();
			}

			// Set on both branches, so a second press in the same frame can't start a duplicate
			// login or menu.
			mIsPressed = true;
			return(true);
		}

		return(base.OnButtonPressed(iButton));
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Call every frame																				*/
	/*----------------------------------------------------------------------------------------------*/
	private void Update()
	{
		/* Confirm language */
		if(Game.IsLanguageQuestion() == true)
		{
			// Counts down only while the language question flag is true. Until it reaches zero,
			// the early return also skips the firefly update and the mIsPressed reset below.
			mInterval -= Time.deltaTime;
			if(mInterval > 0.0f) return;
			mInterval = 0.0f;
			// mIsTutorialQuestion keeps the dialog from reopening each frame while it waits for an
			// answer.
			if(mIsTutorialQuestion == false && TutorialManager.IsFinish(TutorialPhase.START_QUESTION) == false)
			{
				UI_Manager.BootCommonDialogYesNo(gameObject, GameStrings.GetString("Tutorial_001"));
				// Called right after booting, so the false setting applies to this question
				// dialog.
				UI_Manager.SetCommonDialogEscape(false);
				mIsTutorialQuestion = true;
			}
		}

		/* Summer firefly */
		if(IsNight() == true)
		{
			if(mFirefly == null)
			{
				// Created once when night begins and parented to the menu; it is destroyed again
				// when the time leaves the night range.
				mFirefly = (Transform)Instantiate(Firefly);
				mFirefly.parent = transform;
			}
		}
		else
		{
			if(mFirefly != null)
			{
				Destroy(mFirefly.gameObject);
				mFirefly = null;
			}
		}

		// Cleared last in each frame, which re-enables button presses and the back action.
		mIsPressed = false;
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Call when back																				*/
	/*----------------------------------------------------------------------------------------------*/
	protected override void OnBack()
	{
		// Shares the one-action-per-frame guard with the buttons, so a double back press opens one
		// quit dialog.
		if(mIsPressed == true) return;
		UI_Manager.BootQuitDialog(gameObject);
		mIsPressed = true;
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Call when come back																			*/
	/*----------------------------------------------------------------------------------------------*/
	protected override void BringIn(GameObject iResumeObject)
	{
		base.BringIn(iResumeObject);
		mIsTutorialQuestion = false;
		Copyright.Text = GameStrings.GetString("Copyright");

		/* Check sky dome */
		GameObject mySkyDome = GameObject.Find("Sky Dome (Mobile)");
		if(mySkyDome != null)
		{
			mMySky = mySkyDome.transform.GetComponent<Sky>();
		}

		// All three services buttons are hidden first; only the GooglePlay button ends up active.
		GameCenter.SetActive(false);
		GooglePlay.SetActive(false);
		GameCircle.SetActive(false);
		GooglePlay.SetActive(true);

		UpdateOwnLeaderBoardState();
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Call when initialized																		*/
	/*----------------------------------------------------------------------------------------------*/
	protected override void Awake()
	{
		base.Awake();
		mIsTutorialQuestion = false;
		// Gives the one-second delay before the tutorial question is first shown.
		mInterval = 1.0f;
		mFirefly = null;
		mMySky = null;
		mIsPressed = false;
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Call when terminate																			*/
	/*----------------------------------------------------------------------------------------------*/
	public override void Terminate()
	{
		base.Terminate();

		/* Show Advertisement */
		Game.SetHideAd(false);
	}



	/*==============================================================================================*/
	/* Define Method																				*/
	/*==============================================================================================*/

	/*----------------------------------------------------------------------------------------------*/
	/* Call when finish dialog																		*/
	/*----------------------------------------------------------------------------------------------*/
	private void OnDialogFinish(GARRILIX_Dialog iDialog)
	{
		if(mIsTutorialQuestion == true)
		{
			// Marked finished whatever the answer, which lifts the button guard in
			// OnButtonPressed.
			TutorialManager.SetFinish(TutorialPhase.START_QUESTION, true);

			/* No */
			if(iDialog.GetResult() == UI_Manager.DIALOG_NO)
			{
				/* Force skip tutorial */
				TutorialManager.SetEnabled(false);

				/* Check unlock score */
				if(Player.GetMyself().GetCoin() < Singleton<Stages>.GetInstance().GetStage(1).UnlockCoin)
				{
					Stage myStageOne = Singleton<Stages>.GetInstance().GetStage(1);
					if(myStageOne != null)
					{
						Player.GetMyself().AddCoin(myStageOne.UnlockCoin);
					}
				}
			}

			/* Yes */
			else
			{
				TutorialManager.BootTutorial();
			}

			// Cleared so later dialog answers, such as the quit dialog, are not read as tutorial
			// answers.
			mIsTutorialQuestion = false;
		}
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Update leader board																			*/
	/*----------------------------------------------------------------------------------------------*/
	private void UpdateOwnLeaderBoardState()
	{
		if(Game.IsValidCurrentRank() == true)
		{
			RankText.SetString(Game.GetCurrentRank().ToString());
			ScoreText.SetString(Game.GetCurrentScore().ToString());
		}
		else
		{
			// Dashes are shown for both labels when Game reports no valid current rank.
			RankText.SetString("------");
			ScoreText.SetString("------");
		}
	}
}
