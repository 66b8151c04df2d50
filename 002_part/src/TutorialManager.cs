/*
 * Runs a staged, scene-bound tutorial. BootTutorial picks the first pending phase and, if the
 * requested scene matches, starts a coroutine that locks menu controls, shows numbered dialog
 * messages and on-screen guides, and waits for player actions. The coroutines block on two static
 * flags: sIsFeedback, set by Feedback, and sIsMessage, cleared by OnDialogFinish. Each coroutine
 * ends by clearing sIsBoot and marking its phase finished. Initialize must run before any flag or
 * guide call because it creates the dictionaries.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TutorialManager : EL_Singleton<TutorialManager>
{
	private const string DIALOG_NAME = "Dialog_Tutorial";

    /// <summary>
    /// While false, IsFinish reports every phase as finished and BootTutorial starts nothing;
    /// Initialize leaves it false.
    /// </summary>
    private static bool                                    sEnabled = false;
    /// <summary>
    /// Holds one entry per TutorialPhase value, all false after Initialize; SetFinish and IsFinish
    /// rely on that prefill.
    /// </summary>
    private static Dictionary<TutorialPhase, bool>         sFlags;
    /// <summary>
    /// Keyed by guide name, for example "Tap" or "TapText". A value that is null or a destroyed
    /// object makes CreateGuide build that guide again.
    /// </summary>
    private static Dictionary<string, Transform>           sGuides;
	/// <summary>
	/// Set while a tutorial coroutine runs so BootTutorial won't start a second one; each coroutine
	/// clears it just before marking its phase finished.
	/// </summary>
	private static bool                                    sIsBoot    = false;
	private static string                                  sTutorialName;
	/// <summary>
	/// Counter formatted into the message string key. DisplayMessageProcess advances it on every
	/// shown message, and SkipMessage advances it without showing one.
	/// </summary>
	private static int                                     sMessageIndex;
	/// <summary>
	/// Set by Feedback and cleared whenever a new wait begins, so only an action after the wait
	/// starts counts.
	/// </summary>
	private static bool                                    sIsFeedback = false;
	/// <summary>
	/// True from WaitDisplayMessage until OnDialogFinish sees a tutorial dialog close.
	/// </summary>
	private static bool                                    sIsMessage = false;

    #region Public
    public static void SetEnabled( bool iIs )
    {
        sEnabled = iIs;
    }

    public static bool IsEnabled()
    {
        return sEnabled;
    }

    public static void SetFinish( TutorialPhase iPhase, bool iIs )
    {
        sFlags[ iPhase ] = iIs;
    }

    public static bool IsFinish( TutorialPhase iPhase )
    {
        // Short-circuits when disabled, so sFlags is only read while the tutorial is on.
        return ! IsEnabled() || sFlags[ iPhase ];
    }

	/// <summary>
	/// The feedback waits and the loops in Execute_Main poll this flag once per frame.
	/// </summary>
	public static void Feedback()
	{
		sIsFeedback = true;
	}

    public static bool BootTutorial()
    {
        if ( ! IsEnabled() ) { return false; }
		// Blocks a second boot until the running coroutine clears sIsBoot.
		if ( sIsBoot ) { return false; }

		// Decides by the requested scene rather than the one currently shown.
		Game.Scene aScene          = SceneManager.GetRequestScene();
		TutorialManager aInstance  = GetInstance();

        // If TITLE is pending but START_QUESTION is not yet finished, this test fails and
        // evaluation falls through to STAGE_SELECT1. Only the first pending phase in the chain is
        // tried. If its scene differs, the method returns false without trying later phases.
        // Example: TITLE and STAGE_SELECT1 are done, MAIN is pending, and the requested scene is
        // STAGE_SELECT, so the result is false.
        if ( ! IsFinish( TutorialPhase.TITLE ) && IsFinish( TutorialPhase.START_QUESTION ) )
        {
            if ( aScene == Game.Scene.TITLE )
            {
                sTutorialName = "Title";
                sMessageIndex = 0;
				sIsBoot = true;
				aInstance.StartCoroutine( aInstance.Execute_Title() );
				return true;
            }
        }
		else if ( ! IsFinish( TutorialPhase.STAGE_SELECT1 ) )
        {
            if ( aScene == Game.Scene.STAGE_SELECT )
            {
                sTutorialName = "StageSelect1";
                sMessageIndex = 0;
				sIsBoot = true;
				aInstance.StartCoroutine( aInstance.Execute_StageSelect1() );
				return true;
            }
        }
		else if ( ! IsFinish( TutorialPhase.MAIN ) )
        {
            if ( aScene == Game.Scene.MAIN )
            {
                sTutorialName = "Main";
                sMessageIndex = 0;
				sIsBoot = true;
				aInstance.StartCoroutine( aInstance.Execute_Main() );
				return true;
            }
        }
		else if ( ! IsFinish( TutorialPhase.STAGE_SELECT2 ) )
        {
            if ( aScene == Game.Scene.STAGE_SELECT )
            {
                sTutorialName = "StageSelect2";
                sMessageIndex = 0;
				sIsBoot = true;
				aInstance.StartCoroutine( aInstance.Execute_StageSelect2() );
				return true;
            }
        }
		else if ( ! IsFinish( TutorialPhase.ITEM_SELECT ) )
        {
            if ( aScene == Game.Scene.ITEM_SELECT )
            {
                sTutorialName = "ItemSelect";
                sMessageIndex = 0;
				sIsBoot = true;
				aInstance.StartCoroutine( aInstance.Execute_ItemSelect() );
				return true;
            }
        }

        return false;
    }

    public static void SetButtons( Component iComponent, bool iIs )
    {
        SetButtons( iComponent.gameObject, iIs );
    }

    /// <summary>
    /// GetComponentsInChildren without includeInactive covers the object and its active descendants
    /// only.
    /// </summary>
    public static void SetButtons( GameObject iObject, bool iIs )
    {
        foreach ( GARRILIX_Button aButton in iObject.GetComponentsInChildren<GARRILIX_Button>() )
        {
            aButton.SetEnable( iIs );
        }
    }

    public static void SetGroup( Component iComponent, string iName, bool iIs )
    {
        SetGroup( iComponent.gameObject, iName, iIs );
    }

    /// <summary>
    /// The root itself is also tested against iName. Every matching transform has its buttons
    /// toggled.
    /// </summary>
    public static void SetGroup( GameObject iObject, string iName, bool iIs )
    {
        foreach ( Transform aTransform in iObject.GetComponentsInChildren<Transform>() )
        {
            if ( aTransform.name == iName )
            {
                SetButtons( aTransform, iIs );
            }
        }
    }

    public static Transform GetTransform( Component iComponent, string iName )
    {
        return GetTransform( iComponent.gameObject, iName );
    }

    /// <summary>
    /// Returns the first active transform in hierarchy order whose name matches, or null if none
    /// does.
    /// </summary>
    public static Transform GetTransform( GameObject iObject, string iName )
    {
        foreach ( Transform aTransform in iObject.GetComponentsInChildren<Transform>() )
        {
            if ( aTransform.name == iName )
            {
                return aTransform;
            }
        }

        return null;
    }

    public static void CreateTapGuide( Vector3 iPosition, Vector3 iLabel )
    {
        // Builds the "Tap" arrow at iPosition and the "TapText" label at iPosition plus iLabel.
        CreateGuide( iPosition, "Tap", string.Empty, "Text", iLabel );
    }

    public static void CreateSwipeRightGuide( Vector3 iPosition, Vector3 iLabel )
    {
        CreateGuide( iPosition, "Swipe", string.Empty, "Text", iLabel );
    }

    public static void CreateSwipeLeftGuide( Vector3 iPosition, Vector3 iLabel )
    {
        // The arrow is keyed "SwipeToLeft", but the label "SwipeText" is shared with the right
        // swipe.
        CreateGuide( iPosition, "Swipe", "ToLeft", "Text", iLabel );
    }

    public static void CreateUpGuide( Vector3 iPosition, Vector3 iLabel )
    {
        // Places one "Up" object at iPosition; no label object is created.
        CreateGuide( iPosition, "Up" );
    }

    public static void CreateDownGuide( Vector3 iPosition, Vector3 iLabel )
    {
        CreateGuide( iPosition, "Down" );
    }

    public static void CreateRightGuide( Vector3 iPosition, Vector3 iLabel )
    {
        CreateGuide( iPosition, "Right" );
    }

    public static void CreateLeftGuide( Vector3 iPosition, Vector3 iLabel )
    {
        CreateGuide( iPosition, "Left" );
    }

	public static void CreateGoalGuide( Vector3 iPosition, Vector3 iLabel )
	{
		CreateGuide( iPosition, "Goal" );
	}

    private static void CreateGuide( Vector3 iPosition, string iType, string iGuide, string iLabel, Vector3 iOffset )
    {
        // Splits a guide into two named parts: the arrow or icon at iPosition and its label
        // shifted by iOffset.
        CreateGuide( iPosition, iType + iGuide );
        CreateGuide( iPosition + iOffset, iType + iLabel );
    }

    private static void CreateGuide( Vector3 iPosition, string iName )
    {
        // Registers the name with a null placeholder so the lookup below cannot miss.
        if ( ! sGuides.ContainsKey( iName ) )
        {
            sGuides.Add( iName, null );
        }

        Transform aGuide = sGuides[ iName ];

        // Unity's overloaded equality makes a destroyed object compare equal to null, so a guide
        // destroyed by RemoveGuide is rebuilt here.
        if ( aGuide == null )
        {
			string aUIName = "UI_Tutorial" + iName;
			// Every language other than English uses the "JP" suffix.
			string language = ( Localize.GetLanguage() == Localize.Language.ENGLISH ) ? "EN" : "JP";

			// Example: "Tap" in English tries "UI_TutorialTapEN" first and falls back to the
			// unsuffixed "UI_TutorialTap" when that returns null.
			aGuide = UI_Manager.CreateIfUI<Transform>( aUIName + language );
			
			if ( aGuide == null )
			{
				aGuide = UI_Manager.CreateUI<Transform>( aUIName );
			}

            sGuides[ iName ] = aGuide;
        }
        
        // An existing guide is only moved, so the per-frame calls in Execute_Main reposition it
        // without creating duplicates.
        aGuide.position = iPosition;
    }

    public static void RemoveTapGuide()
    {
        RemoveGuide( "UI_TutorialTap" );
    }

    public static void RemoveSwipeRightGuide()
    {
        RemoveGuide( "UI_TutorialSwipe" );
    }

    public static void RemoveSwipeLeftGuide()
    {
        RemoveGuide( "UI_TutorialSwipe" );
    }

    public static void RemoveUpGuide()
    {
        RemoveGuide( "UI_TutorialUp" );
    }

    public static void RemoveDownGuide()
    {
        RemoveGuide( "UI_TutorialDown" );
    }

    public static void RemoveRightGuide()
    {
        RemoveGuide( "UI_TutorialRight" );
    }

    public static void RemoveLeftGuide()
    {
        RemoveGuide( "UI_TutorialLeft" );
    }

	public static void RemoveGoalGuide()
	{
		RemoveGuide( "UI_TutorialGoal" );
	}
	
	private static void RemoveGuide( string iName )
	{
		// Destroys the object of every live guide in sGuides. The dictionary entries stay, so
		// CreateGuide rebuilds them later.
		foreach( Transform aTransform in sGuides.Values )
		{
			if( aTransform == null ) continue;

			GameObject.Destroy( aTransform.gameObject );
		}
	}
    #endregion


    #region Override
    protected override void Initialize()
    {
        sEnabled = false;
        sFlags   = new Dictionary<TutorialPhase, bool>();
        sGuides  = new Dictionary<string, Transform>();

		// Prefills every phase as unfinished, so indexing sFlags never misses a key.
		foreach(TutorialPhase aPhase in System.Enum.GetValues( typeof( TutorialPhase ) ) )
		{
			sFlags.Add(aPhase, false);
		}
    }
    #endregion

	#region Tutorial
	private IEnumerator Execute_Title()
	{
		// The title tutorial leaves only the start button active, points at it and waits for the
		// game to call Feedback.
		Menu_Title aTitleMenu = UI_Manager.GetMenu<Menu_Title>( "Menu_Title", false );
		aTitleMenu.SetHelp( false );
		aTitleMenu.SetOption( false );
		aTitleMenu.SetCredit( false );
		aTitleMenu.SetAchivement( false );

		yield return new WaitForSeconds( 0.5f );

		Vector3 aGuidePosition = aTitleMenu.GetStartPosition();
		aGuidePosition.x += 20.0f;
		aGuidePosition.y += 50.0f;
		aGuidePosition.z -= 5.0f;
		// The label offset is (0, 80, 1). The arrow sits at the start button plus (20, 50, -5).
		CreateTapGuide( aGuidePosition, Vector3.forward + Vector3.up * 80.0f  );

		yield return WaitFeedback();

		RemoveTapGuide();

		sIsBoot = false;
		SetFinish( TutorialPhase.TITLE, true );
	}

	private IEnumerator Execute_StageSelect1()
	{
		Menu_Stageselect aMenu = UI_Manager.GetMenu<Menu_Stageselect>( "Menu_StageSelect", false );
		aMenu.SetBack( false );
		aMenu.SetPlay( false );
		aMenu.SetUnLock( false );
		aMenu.SetStageList( false );
		aMenu.SetItemSelect( false );
		aMenu.SetStore( false );
		aMenu.SetEscape( false );

		// StageSelect1 messages run 0 and 1 here, 2 after the left swipe, 3 and 4 in the unlock
		// branch, and 5 before the play button.
		yield return WaitDisplayMessage();
		yield return WaitDisplayMessage();

		Vector3 aGuidePosition = aMenu.GetStageListPosition();
		aGuidePosition.x += 80.0f;
		aGuidePosition.z -= 125.0f;
		CreateSwipeLeftGuide( aGuidePosition, Vector3.forward + Vector3.up * 80.0f  );
		aMenu.SetStageList( true );

		// Page 0 is the first page, so this waits until the player has swiped forward at least one
		// page.
		while( aMenu.GetCurrentPage() <= 0 )
		{
			yield return null;
		}

		RemoveSwipeLeftGuide();
		yield return new WaitForSeconds( 1.0f );

		yield return WaitDisplayMessage();

		// Undoes the +80 x shift so the right-swipe guide sits at the list's own x.
		aGuidePosition.x -= 80.0f;

		CreateSwipeRightGuide(aGuidePosition, Vector3.forward + Vector3.up * 80.0f);

		while( aMenu.GetCurrentPage() > 0 )
		{
			yield return null;
		}

		RemoveSwipeRightGuide();
		aMenu.SetStageList( false );
		yield return new WaitForSeconds( 1.0f );

		if ( ! Stages.GetInstance().GetStage( 1 ).IsUnlocked() )
		{
			yield return WaitDisplayMessage();
			yield return WaitDisplayMessage();

			// Tops coins up by the unlock price only when short. Example: 30 coins with UnlockCoin
			// 100 gives 130.
			if ( Player.GetMyself().GetCoin() < Stages.GetInstance().GetStage( 1 ).UnlockCoin )
			{
				Player.GetMyself().AddCoin( Stages.GetInstance().GetStage( 1 ).UnlockCoin );
			}

			aGuidePosition = aMenu.GetUnLockPosition();
			aGuidePosition.x += 20.0f;
			aGuidePosition.y += 50.0f;
			aGuidePosition.z -= 5.0f;
			aMenu.SetUnLock( true );
			CreateTapGuide( aGuidePosition, Vector3.forward + Vector3.up * 80.0f  );

			yield return WaitFeedback();

			aMenu.SetUnLock( false );
			RemoveTapGuide();
		}
		else
		{
			// Skipping keeps numbering aligned, so the play-button message is number 5 whether or
			// not the unlock branch ran.
			SkipMessage();
			SkipMessage();
		}

		aMenu.SetPlay( false );
		aMenu.SetStageList( false );
		yield return null;
		aMenu.SetStageList( false );
		yield return new WaitForSeconds( 0.5f );
		yield return WaitDisplayMessage();

		aMenu.SetPlay( true );

		aGuidePosition = aMenu.GetStartPosition();
		aGuidePosition.x += 20.0f;
		aGuidePosition.y += 50.0f;
		aGuidePosition.z -= 210.0f;
		aMenu.SetPlay( true );
		CreateTapGuide( aGuidePosition, Vector3.forward + Vector3.up * 80.0f  );

		yield return WaitFeedback();

		RemoveTapGuide();

		sIsBoot = false;
		SetFinish( TutorialPhase.STAGE_SELECT1, true );
	}

	private IEnumerator Execute_Main()
	{
		// The main tutorial plays three rounds with scene restarts between them. Image IDs count
		// up across the coroutine: 1–2 in the first round, 3–4 in the second and 5–9 in the third.
		Menu_Main        aMainMenu = MainManager.GetMainMenu();
		WaveController   aWave     = MainManager.GetWave();
		SharkController  aShark    = MainManager.GetShark();

		if ( aWave == null ) { Debug.LogError( "Wave  is Nothing" ); }
		if ( aShark == null ) { Debug.LogError( "Shark is Nothing" ); }

		aMainMenu.SetEscape( false );
		aMainMenu.SetPause( false );
		aMainMenu.SetLeft( false );
		aMainMenu.SetRight( false );
		aWave.SetObstruct( false );
		aWave.SetCoin( false );
		aShark.SetEnabled( false );

		int aImageID = 1;
		yield return null;

		// Runs play for 0.5 s before the messages, then pauses it again.
		MainManager.SetPlaying( true );
		aWave.SetPlaying( true );

		yield return new WaitForSeconds( 0.5f );

		MainManager.SetPlaying( false );
		aWave.SetPlaying( false );

		yield return WaitDisplayMessage();
		yield return WaitDisplayMessage();
		yield return WaitDisplayMessage( aImageID++ );
		yield return WaitDisplayMessage( aImageID++ );
		yield return WaitDisplayMessage();

		aMainMenu.SetLeft( true );
		aMainMenu.SetRight( true );
		aWave.SetPlaying( true );
		MainManager.SetPlaying( true );

		MainManager.SetAutoRetry( true );

		#region Feedback move
		sIsFeedback  = false;
		float fSeconds = 5.0f;
		Vector3 aGuidePosition = aMainMenu.NextTutorial.transform.position;
		aGuidePosition.y += 70.0f;
		aGuidePosition.z -= 3.0f;

		// Re-fetches the menu, wave and shark every frame and null-checks them, since MainManager
		// may hand back new objects or none. Pause, escape, obstacles, coins and the shark are
		// kept off every frame. After 5 s of frame time, about 300 frames at 60 fps, the Next
		// button, its description and the down guide appear. fSeconds is clamped at 0, so they are
		// reasserted on every later frame.
		while( ! sIsFeedback )
		{
			fSeconds -= Time.deltaTime;
			MainManager.SetAutoRetry( true );

			aMainMenu = MainManager.GetMainMenu();
			aWave     = MainManager.GetWave();
			aShark    = MainManager.GetShark();

			if ( aMainMenu != null )
			{
				if ( fSeconds <= 0.0f )
				{
					aMainMenu.SetNext( true );
					aMainMenu.SetNextDescription( true );
					CreateDownGuide( aGuidePosition, Vector3.zero  );
					fSeconds = 0.0f;
				}

				aMainMenu.SetPause( false );
				aMainMenu.SetEscape( false );
			}

			if ( aWave != null )
			{
				aWave.SetObstruct( false );
				aWave.SetCoin( false );
			}

			if ( aShark != null )
			{
				aShark.SetEnabled( false );
			}

			yield return null;
		}

		RemoveUpGuide();
		MainManager.Restart();

		#endregion

		// After Restart this waits for the scene change, forces playing off, then waits for
		// playing to turn on again. It then polls until all three objects exist in the new scene.
		while ( ! SceneManager.IsChangeScene() )
		{
			yield return null;
		}

		MainManager.SetPlaying( false );

		while ( ! MainManager.IsPlaying() )
		{
			yield return null;
		}

		aMainMenu = null;
		aWave = null;
		aShark = null;

		while ( aMainMenu == null || aWave == null || aShark == null )
		{
			aMainMenu = MainManager.GetMainMenu();
			aWave     = MainManager.GetWave();
			aShark    = MainManager.GetShark();
			yield return null;
		}

		MainManager.SetPlaying( false );
		aMainMenu.SetLeft( false );
		aMainMenu.SetRight( false );
		aMainMenu.SetNext( false );
		aMainMenu.SetPause( false );
		aMainMenu.SetEscape( false );
		aMainMenu.SetNextDescription( false );
		aWave.SetPlaying( false );
		MainManager.SetPlaying( false );
		aWave.SetPlaying( false );
		aShark.SetEnabled( false );
		MainManager.SetAutoRetry( true );
		yield return WaitDisplayMessage();
		yield return WaitDisplayMessage( aImageID++ );
		yield return WaitDisplayMessage( aImageID++ );
		yield return WaitDisplayMessage();

		aMainMenu.SetLeft( true );
		aMainMenu.SetRight( true );
		aWave.SetPlaying( true );
		MainManager.SetPlaying( true );

		#region Feedback move
		sIsFeedback  = false;
		// This second loop reuses the guide position computed before the first loop.
		fSeconds = 5.0f;

		while( ! sIsFeedback )
		{
			fSeconds -= Time.deltaTime;
			MainManager.SetAutoRetry( true );

			aMainMenu = MainManager.GetMainMenu();
			aWave     = MainManager.GetWave();
			aShark    = MainManager.GetShark();

			if ( aMainMenu != null )
			{
				if ( fSeconds <= 0.0f )
				{
					aMainMenu.SetNext( true );
					aMainMenu.SetNextDescription( true );
					CreateDownGuide( aGuidePosition, Vector3.zero  );
					fSeconds = 0.0f;
				}

				aMainMenu.SetPause( false );
				aMainMenu.SetEscape( false );
			}

			if ( aWave != null )
			{
				aWave.SetObstruct( false );
				aWave.SetCoin( false );
			}

			if ( aShark != null )
			{
				aShark.SetEnabled( false );
			}

			yield return null;
		}

		RemoveUpGuide();
		MainManager.Restart();

		#endregion

		while ( ! SceneManager.IsChangeScene() )
		{
			yield return null;
		}
		
		MainManager.SetPlaying( false );

		while ( ! MainManager.IsPlaying() )
		{
			yield return null;
		}

		aMainMenu = null;
		aWave = null;
		aShark = null;

		while ( aMainMenu == null || aWave == null || aShark == null )
		{
			aMainMenu = MainManager.GetMainMenu();
			aWave     = MainManager.GetWave();
			aShark    = MainManager.GetShark();

			yield return null;
		}

		MainManager.SetPlaying( false );
		aWave.SetPlaying( false );
		aMainMenu.SetLeft( false );
		aMainMenu.SetRight( false );
		aMainMenu.SetNext( false );
		aMainMenu.SetPause( false );
		aMainMenu.SetEscape( false );
		aMainMenu.SetNextDescription( false );
		aShark.SetEnabled( false );
		// Auto-retry is switched off for the last round, with obstacles and coins enabled, so a
		// failure leads to the result screen.
		MainManager.SetAutoRetry( false );
		yield return WaitDisplayMessage();
		yield return WaitDisplayMessage( aImageID++ );
		yield return WaitDisplayMessage( aImageID++ );
		yield return WaitDisplayMessage( aImageID++ );
		yield return WaitDisplayMessage( aImageID++ );
		yield return WaitDisplayMessage( aImageID++ );
		yield return WaitDisplayMessage();
		yield return WaitDisplayMessage();

		aMainMenu.SetLeft( true );
		aMainMenu.SetRight( true );
		aMainMenu.SetRight( true );
		aWave.SetPlaying( true );
		MainManager.SetPlaying( true );
		aWave.SetObstruct( true );
		aWave.SetCoin( true );



		#region Feedback
		sIsFeedback = false;

		while ( ! sIsFeedback )
		{
			aMainMenu = MainManager.GetMainMenu();

			if ( aMainMenu != null )
			{
				aMainMenu.SetPause( false );
				aMainMenu.SetEscape( false );
			}

			// In this round, the player's failure ends the wait instead of a Feedback call.
			if ( MainManager.GetPlayer() != null && MainManager.GetPlayer().IsFailed() )
			{
				sIsFeedback = true;
			}

			yield return null;
		}

		yield return new WaitForSeconds( 0.5f );

		Menu_Result aResultMenu = null;

		// Polls each frame because the result menu appears some frames after the failure.
		while ( aResultMenu == null )
		{
			aResultMenu = UI_Manager.GetMenu<Menu_Result>( "Menu_Result", false );
			yield return null;
		}

		aResultMenu.SetItem( false );
		aResultMenu.SetRetry( false );
		aResultMenu.SetStage( false );
		aResultMenu.SetEscape( false );

		// Waits for the result animation to start and then to end, so the messages don't cover it.
		while ( ! aResultMenu.IsAnimation() )
		{
			yield return null;
		}

		while ( aResultMenu.IsAnimation() )
		{
			yield return null;
		}

		yield return WaitDisplayMessage();
		yield return WaitDisplayMessage();
		aResultMenu.SetStage( true );

		aGuidePosition = aResultMenu.Stage.transform.position;
		aGuidePosition.y += 100.0f;
		
		CreateDownGuide( aGuidePosition, Vector3.forward + Vector3.up * 80.0f );

		yield return WaitFeedback();

		RemoveDownGuide();
		#endregion

		sIsBoot = false;
		SetFinish( TutorialPhase.MAIN, true );
	}

	private IEnumerator Execute_StageSelect2()
	{
		Menu_Stageselect aMenu = UI_Manager.GetMenu<Menu_Stageselect>( "Menu_StageSelect", false );
		aMenu.SetBack( false );
		aMenu.SetPlay( false );
		aMenu.SetUnLock( false );
		aMenu.SetStageList( false );
		aMenu.SetItemSelect( false );
		aMenu.SetEscape( false );
		aMenu.SetStore( false );

		yield return new WaitForSeconds( 0.5f );
		yield return WaitDisplayMessage();

		// Points at the item-select button and enables only that button before waiting for
		// Feedback.
		Vector3 aGuidePosition = aMenu.GetItemSelectPosition();
		aGuidePosition.x += 50.0f;
		aGuidePosition.y += 50.0f;
		aGuidePosition.z -= 250.0f;
		CreateTapGuide( aGuidePosition, Vector3.forward + Vector3.up * 80.0f  );

		aMenu.SetItemSelect( true );
		yield return WaitFeedback();

		RemoveTapGuide();
		sIsBoot = false;

		SetFinish( TutorialPhase.STAGE_SELECT2, true );
	}

	private IEnumerator Execute_ItemSelect()
	{
		Menu_ItemSelect aMenu = UI_Manager.GetMenu<Menu_ItemSelect>( "Menu_ItemSelect", false );
		aMenu.SetBoardTab( false );
		aMenu.SetWearTab( false );
		aMenu.SetCollarTab( false );
		aMenu.SetEquip( false );
		aMenu.SetStore( false );
		aMenu.SetScroll( false );
		aMenu.SetRotation( false );
		aMenu.SetEscape( false );
		aMenu.SetBack( false );
		aMenu.SetNextEquip();

		float aWaitSeconds = 0.0f;

		// Reasserts the unlock lock every frame for 0.5 s of accumulated frame time.
		while ( aWaitSeconds < 0.5f )
		{
			aMenu.SetUnLock( false );
			aWaitSeconds += Time.deltaTime;
			yield return null;
		}

		Vector3 aGuidePosition = aMenu.GetBuyButtonPosition();
		aGuidePosition.y += 70.0f;
		aGuidePosition.z = -500.0f;
		CreateDownGuide( aGuidePosition, Vector3.zero );
		
		yield return WaitDisplayMessage();
		RemoveDownGuide();
		
		aGuidePosition = aMenu.GetStoreButtonPosition();
		aGuidePosition.y -= 70.0f;
		aGuidePosition.z = -500.0f;
		CreateUpGuide( aGuidePosition, Vector3.zero );
		
		yield return WaitDisplayMessage();
		RemoveUpGuide();
		
		yield return new WaitForSeconds( 0.5f );
		yield return WaitDisplayMessage();
		yield return WaitDisplayMessage();

		aGuidePosition = aMenu.GetStatusWindowPosition();
		aGuidePosition.y += 50.0f;
		aGuidePosition.z = -501.0f;
		CreateDownGuide( aGuidePosition, Vector3.zero );

		yield return WaitDisplayMessage();
		yield return new WaitForSeconds( 0.5f );
		yield return WaitDisplayMessage();
		
		RemoveDownGuide();

		yield return WaitDisplayMessage();

		aGuidePosition.x = 0.0f;
		aGuidePosition.y = 0.0f;
		aGuidePosition.z = -410.0f;

		// This object is not stored in sGuides, so RemoveGuide does not destroy it.
		Transform aUI = UI_Manager.CreateUI<Transform>( "UI_DailyBonusGet" );
		aUI.position = aGuidePosition;

		yield return new WaitForSeconds( 1.0f );
		yield return WaitDisplayMessage();

		aMenu.SetBoardTab( true );
		aMenu.SetWearTab( true );
		aMenu.SetCollarTab( true );
		aMenu.SetEquip( true );
		aMenu.SetUnLock( true );
		aMenu.SetStore( true );
		aMenu.SetScroll( true );
		aMenu.SetRotation( true );
		aMenu.SetBack( true );

		// After the last phase, turning the tutorial off makes IsFinish report every phase done,
		// so BootTutorial starts nothing more.
		Player.GetMyself().AddCoin( 1000 );

		sIsBoot = false;
		SetFinish( TutorialPhase.ITEM_SELECT, true );
		SetEnabled( false );
	}
	#endregion
	
	private YieldInstruction WaitFeedback()
	{
		// The flag is reset first so a Feedback call made before this wait cannot satisfy it.
		sIsFeedback = false;
		return StartCoroutine( WaitFeedbackProcess() );
	}

	private IEnumerator WaitFeedbackProcess()
	{
		// Skips one frame before polling.
		yield return null;

		while ( ! sIsFeedback )
		{
			yield return null;
		}
	}

	private YieldInstruction WaitDisplayMessage( int iImageID = -1 )
	{
		sIsMessage = true;
		// Returns the Coroutine so callers can yield on it. iImageID defaults to -1 and is passed
		// to BootTutorialDialog unchanged.
		return StartCoroutine( DisplayMessageProcess( iImageID ) );
	}

	private IEnumerator DisplayMessageProcess( int iImageID )
	{
		yield return new WaitForSeconds( 0.2f );

		TutorialManager aInstance = GetInstance();
		// Example: the third Main message uses the key "Tutorial_Main_Message002".
		string aStringID = string.Format( "Tutorial_{0}_Message{1:000}", sTutorialName, sMessageIndex++ );
		UI_Manager.BootTutorialDialog( aInstance.gameObject, GameStrings.GetString( aStringID ), iImageID );

		yield return null;

		// Blocks until OnDialogFinish clears the flag.
		while ( sIsMessage ) { yield return null; }
	}

	private void SkipMessage()
	{
		sMessageIndex++;
	}

	private void OnDialogFinish( GARRILIX_Dialog iDialog )
	{
		// Either a plain tutorial dialog or the image variant releases the waiting message.
		if ( iDialog.name == DIALOG_NAME || iDialog.name == "Dialog_Tutorial_Image" )
		{
			sIsMessage = false;
		}
	}
}
