/*
 * Menu with achievement and leaderboard buttons backed by EL_GameServices, fading in and out over
 * 0.3 seconds through OnUpdateAlpha. A press is handled only when no scene change is running, the
 * menu is enabled and the services report a login; if there is no login, the menu closes instead.
 * The buttons are identified by comparing the pressed name with the names of the Leaderboard and
 * Achievement objects, and each one opens its service view and sets Game.SetHideAd(true).
 */
using UnityEngine;

public class Menu_GameCenter : GARRILIX_Menu
{
    private const string CATEGORY_ID = "YOUR_LEADERBOARD_ID";

    public GameObject Leaderboard;
    public GameObject Achievement;

    protected override void Start()
    {
        base.Start();

        // Starts transparent so that nothing is visible before BringIn fades the menu in.
        OnUpdateAlpha(0f);
    }

    public override bool OnButtonPressed( GARRILIX_ButtonAction iButton )
    {
        if( SceneManager.IsChangeScene() ){	return false;    }

        if( !IsEnable() ){ return false; }

        // Without a login, the press is consumed, the error is logged and the menu closes through
        // OnBack.
        if( !EL_Singleton<EL_GameServices>.GetInstance().IsLogin() )
        {
          // なんかおかしい
          OnBack();
          Debug.LogError( "Invalid Authorize State : Menu_GameCenter will Close" );
          return true;
        }

        string aButtonName = iButton.name;

        if( aButtonName == Achievement.name )
        {
            EL_Singleton<EL_GameServices>.GetInstance().ShowAchievements();

            Game.SetHideAd( true );

            return true;
        }

        if( aButtonName == Leaderboard.name )
        {
            EL_Singleton<EL_GameServices>.GetInstance().ShowLeaderboards( CATEGORY_ID );

            Game.SetHideAd( true );

            return true;
        }

        return base.OnButtonPressed( iButton );
    }

    protected override void OnBack()
    {
        // The guard keeps repeated back presses from starting a second fade-out.
        if ( IsTerminate() ){ return; }

        Terminate();
    }

    public override void Terminate()
    {
        base.Terminate();

        // Fades from 1 to 0 over 0.3 seconds, calling OnUpdateAlpha at each step.
        iTween.ValueTo( gameObject,
                        iTween.Hash( "from"     , 1f      ,
                                     "to"       , 0f      ,
                                     "time"     , 0.3f    ,
                                     "easetype" , iTween.EaseType.linear ,
                                     "onupdate" , "OnUpdateAlpha" ) );
    }

    #region +MENU CALLBACK
    protected override void BringIn( GameObject iResumeObject ) 
    {
        base.BringIn( iResumeObject );

        // Alpha is reset to 0 so that the fade-in starts from what is on screen.
        OnUpdateAlpha(0f);

        iTween.ValueTo( gameObject,
                        iTween.Hash( "from"     , 0f      ,
                                     "to"       , 1f      ,
                                     "time"     , 0.3f    ,
                                     "easetype" , iTween.EaseType.linear ,
                                     "onupdate" , "OnUpdateAlpha" ) );
    }
    #endregion

    #region CALLBACK
    private void OnUpdateAlpha( float iAlpha )
    {
        UI_Color aUI = GetComponent<UI_Color>();
      
        aUI.SetAlpha( iAlpha );
    }
    #endregion
}
