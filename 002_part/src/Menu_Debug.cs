/*
 * Debug menu that flips GameDebug flags, changes the time scale, the coin count, the equipped
 * wear, board and collar, and the current stage, and can reset or quit the game. BringIn fills the
 * paging list with the Pages items and calls UpdateStatus, which writes each current value into
 * its SpriteText label and colours the toggles. OnButtonPressed matches buttons by GameObject
 * name. For a GARRILIX_ButtonGroup, it then checks the name of the child that called it, "Add" or
 * "Sub". Each change is followed by UpdateStatus so the labels follow the state, and equipment
 * changes also call UpdatePlayer to rebuild the players. sIsUpdating and sCoinAdd are static, so
 * they are shared by all instances and keep their values between openings of the menu.
 */
using UnityEngine;

public class Menu_Debug : GARRILIX_Menu
{
    public UI_PagingList  PageList;
    public UI_ScrollListItem[] Pages;

    public Renderer       Background;

    public SpriteText     HideDebugButton;
    public SpriteText     DebugMenuBG;
    public SpriteText     DebugRender;
    public SpriteText     DebugRenderBase;
    public SpriteText     DebugRenderPlay;
    public SpriteText     UnlockAll;
    public SpriteText     DisableAds;
    public SpriteText     DebugWaveRender;
    public SpriteText     TimeScale;
    public SpriteText     Coin;
    public SpriteText     CoinAdd;
    public SpriteText     Wear;
    public SpriteText     Board;
    public SpriteText     Collar;
    public SpriteText     CurrentStage;

    /// <summary>
    /// Re-entry guard: if anything reached from UpdateStatus calls it again, the nested call
    /// returns at once.
    /// </summary>
    static bool        sIsUpdating = false;
    /// <summary>
    /// Step used by the Coin buttons; the CoinAdd buttons keep it between 0 and 100000000.
    /// </summary>
    static int         sCoinAdd    = 1;

    protected override void BringIn(GameObject iResumeObject) 
    {
      base.BringIn( iResumeObject );

      // The serialized Pages items are re-added after each clear, so repeated BringIn calls do not
      // duplicate pages.
      PageList.ClearItems( false );

      foreach ( var item in Pages )
      {
        PageList.AddItem( item );
      }

      UpdateStatus();
    }

    public override bool OnButtonPressed( GARRILIX_ButtonAction iButton ) 
    {
        if( iButton.name == "HideDebugButton" )
        {
          // Each toggle reads the current value and stores its negation, then refreshes the
          // labels.
          GameDebug.SetHideDebugButton( !GameDebug.IsHideDebugButton() );
          UpdateStatus();
          return true;
        }

        if( iButton.name == "DebugMenuBG" )
        {
          GameDebug.SetDebugMenuBG( !GameDebug.IsDebugMenuBG() );
          UpdateStatus();
          return true;
        }

        if( iButton.name == "DebugRender" )
        {
          GameDebug.SetDebugRender( !GameDebug.IsDebugRender() );
          UpdateStatus();
          return true;
        }

        if( iButton.name == "DebugRenderBase" )
        {
          GameDebug.SetDebugRenderBase( !GameDebug.IsDebugRenderBase() );
          UpdateStatus();
          return true;
        }

        if( iButton.name == "DebugRenderPlay" )
        {
          GameDebug.SetDebugRenderPlay( !GameDebug.IsDebugRenderPlay() );
          UpdateStatus();
          return true;
        }

        if( iButton.name == "UnlockAll" )
        {
          GameDebug.SetUnlockAll( !GameDebug.IsUnlockAll() );
          UpdateStatus();
          return true;
        }

        if( iButton.name == "DisableAds" )
        {
          // The DisableAds label shows Game.IsReleaseAd, and this button flips that value.
          Game.SetReleaseAd( !Game.IsReleaseAd() );
          UpdateStatus();
          return true;
        }

        if( iButton.name == "DebugWaveRender" )
        {
          GameDebug.SetDebugWaveRender( !GameDebug.IsDebugWaveRender() );
          // The new wave setting is applied at once to the current wave, if there is one.
          UpdateWaves();
          UpdateStatus();
          return true;
        }

        // Group buttons are checked only after none of the plain button names above has matched.
        var aButtonGroup = iButton as GARRILIX_ButtonGroup;
        if ( aButtonGroup != null )
        {
          if( aButtonGroup.name == "TimeScale" )
          {
            var aButton = aButtonGroup.GetCaller();

            if( aButton.name == "Add" )
            {
              // Steps up by 0.1 with a cap of 10.0, so 9.95 becomes 10.0; Game.UpdateTimeScale
              // then applies the stored value.
              var aTimeScale = Mathf.Min( GameDebug.GetTimeScale() + 0.1f , 10.0f );

              GameDebug.SetTimeScale( aTimeScale );
              Game.UpdateTimeScale();
              UpdateStatus();
            }
            else if( aButton.name == "Sub" )
            { 
              // Steps down by 0.1 with a floor of 0.1, so 0.15 becomes 0.1 and the scale never
              // reaches zero.
              var aTimeScale = Mathf.Max( GameDebug.GetTimeScale() - 0.1f , 0.1f );

              GameDebug.SetTimeScale( aTimeScale );
              Game.UpdateTimeScale();
              UpdateStatus();
            }
            return true;
          }

          if( aButtonGroup.name == "Coin" )
          {
            var aButton = aButtonGroup.GetCaller();

            if( aButton.name == "Add" )
            {
              Player.GetMyself().AddCoin( sCoinAdd );
              UpdateStatus();
            }
            else if( aButton.name == "Sub" )
            { 
              // Sub passes the negative step to AddCoin; this menu applies no lower bound to the
              // coin count.
              Player.GetMyself().AddCoin( -sCoinAdd );
              UpdateStatus();
            }
            return true;
          }

          if( aButtonGroup.name == "CoinAdd" )
          {
              var aButton = aButtonGroup.GetCaller();

              int aDigit = 1;
              // aDigit becomes the largest power of ten not above sCoinAdd, with 1 for 0 to 9; for
              // example, 350 gives 100.
              while( sCoinAdd >= aDigit * 10 ){ aDigit *= 10; }

              if( aButton.name == "Add" )
              {
                // Add raises the step by its leading digit's power: 350 becomes 450, and 900
                // becomes 1000.
                sCoinAdd = Mathf.Min( sCoinAdd + aDigit , 100000000 );
                UpdateStatus();
              }
              else if( aButton.name == "Sub" )
              {
                // At an exact power of ten, the decrement drops one digit so that 1000 goes to 900
                // and not to 0; at 1 the decrement becomes 0, so Sub leaves 1 unchanged, while 0
                // stays 0 through the Max.
                if( aDigit == sCoinAdd ){ aDigit /= 10; }

                sCoinAdd = Mathf.Max( sCoinAdd - aDigit , 0 );
                UpdateStatus();
              }
              return true;
          }

          if( aButtonGroup.name == "Wear" )
          {
              var aButton = aButtonGroup.GetCaller();

              if( aButton.name == "Add" )
              {
                  var aPlayer = Player.GetMyself();

                  var aWears = EL_Singleton<Wears>.GetInstance().GetWears();

                  // Add moves to the next wear in list order; the loop stops before the last
                  // entry, so the last wear, or a wear not in the list, leaves the player
                  // unchanged.
                  for ( int i = 0; i < aWears.Length - 1; i++ )
                  {
                      if( aWears[i] == aPlayer.GetWear() )
                      {
                        aPlayer.SetWear( aWears[i+1] );

                        UpdatePlayer();

                        UpdateStatus();

                        break;
                      }
                  }
              }
              else if( aButton.name == "Sub" )
              {
                  var aPlayer = Player.GetMyself();

                  var aWears = EL_Singleton<Wears>.GetInstance().GetWears();

                  // Sub starts at index 1, so the first wear has no previous entry and stays
                  // selected.
                  for ( int i = 1; i < aWears.Length; i++ )
                  {
                      if( aWears[i] == aPlayer.GetWear() )
                      {
                        aPlayer.SetWear( aWears[i-1] );

                        UpdatePlayer();

                        UpdateStatus();

                        break;
                      }
                  }
              }
              return true;
          }

          if( aButtonGroup.name == "Board" )
          {
              var aButton = aButtonGroup.GetCaller();

              if( aButton.name == "Add" )
              {
                  var aPlayer = Player.GetMyself();

                  var aBoards = EL_Singleton<Boards>.GetInstance().GetBoards();

                  // Boards use the same next and previous stepping as wears, with the same
                  // behaviour at both ends.
                  for ( int i = 0; i < aBoards.Length - 1; i++ )
                  {
                      if( aBoards[i] == aPlayer.GetBoard() )
                      {
                        aPlayer.SetBoard( aBoards[i+1] );

                        UpdatePlayer();

                        UpdateStatus();

                        break;
                      }
                  }
              }
              else if( aButton.name == "Sub" )
              {
                  var aPlayer = Player.GetMyself();

                  var aBoards = EL_Singleton<Boards>.GetInstance().GetBoards();

                  for ( int i = 1; i < aBoards.Length; i++ )
                  {
                      if( aBoards[i] == aPlayer.GetBoard() )
                      {
                        aPlayer.SetBoard( aBoards[i-1] );

                        UpdatePlayer();

                        UpdateStatus();

                        break;
                      }
                  }
              }
              return true;
          }

          if( aButtonGroup.name == "Collar" )
          {
              var aButton = aButtonGroup.GetCaller();

              if( aButton.name == "Add" )
              {
                  var aPlayer = Player.GetMyself();

                  var aCollars = EL_Singleton<Collars>.GetInstance().GetCollars();

                  // Collars use the same next and previous stepping as wears, with the same
                  // behaviour at both ends.
                  for ( int i = 0; i < aCollars.Length - 1; i++ )
                  {
                      if( aCollars[i] == aPlayer.GetCollar() )
                      {
                        aPlayer.SetCollar( aCollars[i+1] );

                        UpdatePlayer();

                        UpdateStatus();

                        break;
                      }
                  }
              }
              else if( aButton.name == "Sub" )
              {
                  var aPlayer = Player.GetMyself();

                  var aCollars = EL_Singleton<Collars>.GetInstance().GetCollars();

                  for ( int i = 1; i < aCollars.Length; i++ )
                  {
                      if( aCollars[i] == aPlayer.GetCollar() )
                      {
                        aPlayer.SetCollar( aCollars[i-1] );

                        UpdatePlayer();

                        UpdateStatus();

                        break;
                      }
                  }
              }
              return true;
          }

          if( aButtonGroup.name == "CurrentStage" )
          {
              var aStages = Singleton<Stages>.GetInstance();

              var aButton = aButtonGroup.GetCaller();

              if( aButton.name == "Add" )
              {
                Stage aStage = aStages.GetNextStage();
                  
                // A null result means there is no stage in that direction, and then neither the
                // stage nor the labels change.
                if( aStage != null )
                {
                  aStages.SetCurrentStage( aStage );

                  UpdateStatus();
                }
              }
              else if( aButton.name == "Sub" )
              {
                Stage aStage = aStages.GetPreviousStage();
                  
                if( aStage != null )
                {
                  aStages.SetCurrentStage( aStage );

                  UpdateStatus();
                }
              }
              return true;
          }
        }

        if( iButton.name == "ResetGame" )
        {
            // Clears the saved game data, requests the title scene and closes this menu, in that
            // order.
            EL_Singleton<GameData>.GetInstance().Reset();

            SceneManager.RequestScene( Game.Scene.TITLE , true );

            Terminate();

            return true;
        }

        if( iButton.name == "QuitGame" )
        {
            Application.Quit();

            return true;
        }


      return base.OnButtonPressed( iButton );
    }

    void UpdatePlayer()
    {
        // Finds every active PlayerController in the scene, then reverts each one's builder and
        // refreshes its status so the new equipment is shown.
        var aList = FindObjectsOfType( typeof( PlayerController ) ) as PlayerController[];

        foreach ( var item in aList )
        {
          item.GetBuilder().Revert();
          item.UpdateStatus();
        }
    }

    void UpdateDog()
    {
    }

    void UpdateWaves()
    {
        var aWave = MainManager.GetWave();
        // Nothing happens when MainManager has no wave.
        if( aWave != null )
        {
          aWave.SetLineRender( GameDebug.IsDebugWaveRender() );
        }
    }

    void UpdateStatus()
    {
        if ( sIsUpdating ){ return; }

        sIsUpdating = true;

        var aPlayer = Player.GetMyself();
        var aStages = Singleton<Stages>.GetInstance();

        HideDebugButton .Text = GameDebug.IsHideDebugButton().ToString();
        DebugMenuBG     .Text = GameDebug.IsDebugMenuBG().ToString();
        DebugRender     .Text = GameDebug.IsDebugRender().ToString();
        DebugRenderBase .Text = GameDebug.IsDebugRenderBase().ToString();
        DebugRenderPlay .Text = GameDebug.IsDebugRenderPlay().ToString();
        UnlockAll       .Text = GameDebug.IsUnlockAll().ToString();
        DisableAds      .Text = Game.IsReleaseAd().ToString();
        DebugWaveRender .Text = GameDebug.IsDebugWaveRender().ToString();
        TimeScale       .Text = GameDebug.GetTimeScale().ToString();
        Coin            .Text = aPlayer.GetCoin().ToString();
        CoinAdd         .Text = sCoinAdd.ToString();
        // IDs are shown zero-padded to three digits, so ID 7 appears as [007].
        Wear            .Text = string.Format( "[{0:000}]" , aPlayer.GetWearID()    );
        Board           .Text = string.Format( "[{0:000}]" , aPlayer.GetBoardID()   );
        Collar          .Text = string.Format( "[{0:000}]" , aPlayer.GetCollarID() );
        CurrentStage    .Text = string.Format( "[{0:000}]" , aStages.GetCurrentStage().ID );

        Color aSelectColor   = Color.gray;
        // Multiplying a Color also scales its alpha, so alpha is set back to 1 to keep the
        // unselected labels opaque and only darker.
        Color aUnselectColor = Color.gray * 0.5f;
        aUnselectColor.a = 1;

        HideDebugButton .SetColor(GameDebug.IsHideDebugButton() ? aSelectColor : aUnselectColor);
        DebugMenuBG     .SetColor(GameDebug.IsDebugMenuBG()     ? aSelectColor : aUnselectColor);
        DebugRender     .SetColor(GameDebug.IsDebugRender()     ? aSelectColor : aUnselectColor);
        DebugRenderBase .SetColor(GameDebug.IsDebugRenderBase() ? aSelectColor : aUnselectColor);
        DebugRenderPlay .SetColor(GameDebug.IsDebugRenderPlay() ? aSelectColor : aUnselectColor);
        UnlockAll       .SetColor(GameDebug.IsUnlockAll()       ? aSelectColor : aUnselectColor);
        DisableAds      .SetColor(Game.IsReleaseAd()            ? aSelectColor : aUnselectColor);
        DebugWaveRender .SetColor(GameDebug.IsDebugWaveRender() ? aSelectColor : aUnselectColor);

        // ステータス反映
        UI_Manager.UpdateStatusAll();

        // The background renderer is shown only while the DebugMenuBG flag is on.
        Background.enabled = GameDebug.IsDebugMenuBG();

        sIsUpdating = false;
    }
}
