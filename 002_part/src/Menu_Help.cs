/*
 * Help viewer that builds one paging-list page for each entry in the selected Help's Pages array,
 * with page dots that follow the current page every frame. BringIn loads help 1, sets page 0,
 * builds its pages and fades in. A button carrying a Help parameter switches to that topic only if
 * it differs from the current one, then rebuilds the pages and sets page 1. Terminate fades the
 * menu out over 0.3 seconds.
 */
using UnityEngine;

public class Menu_Help : GARRILIX_Menu
{
    public UI_PagingList Pages;
    public UI_PagingDots Dots;

    public int MaxPageNum;

    //============================================================
    // 元データ
    //============================================================
    private Help mCurrentHelp;

    //============================================================
    // 
    //============================================================
    public override void Terminate()
    {
        base.Terminate();

        iTween.ValueTo( gameObject,
                        iTween.Hash( "from"     , 1f      ,
                                     "to"       , 0f      ,
                                     "time"     , 0.3f    ,
                                     "easetype" , iTween.EaseType.linear ,
                                     "onupdate" , "OnUpdateAlpha" ) );
    }

    //------------------------------------------------------------
    // GARRILIX_Menu
    //------------------------------------------------------------
    public override bool OnButtonPressed( GARRILIX_ButtonAction iButton ) 
    {
        if( SceneManager.IsChangeScene() ){	return false;    }

        if( !IsEnable() ){ return false; }

        if( iButton.IsParameter<Help>() )
        {
           // This is a reference comparison, so pressing the current topic again neither rebuilds
           // the pages nor changes the page.
           if( mCurrentHelp != iButton.GetParameter<Help>() )
           {
             mCurrentHelp = iButton.GetParameter<Help>();
             MakePages();
             Pages.SetCurrentPage( 1 );
           }

           return true;
        }

        return base.OnButtonPressed( iButton );
    }

    protected override void OnBack()
    {
        if ( IsTerminate() ){ return; }

        Terminate();
    }

    protected override void BringIn(GameObject iResumeObject) 
    {
        base.BringIn( iResumeObject );

        // スタートページ
        mCurrentHelp = Helps.GetHelp( 1 );

        // Here the page is set before the pages are built, while the button path sets it after
        // rebuilding.
        Pages.SetCurrentPage(0);
        MakePages();

        OnUpdateAlpha(0f);

        iTween.ValueTo( gameObject,
                        iTween.Hash( "from"     , 0f      ,
                                     "to"       , 1f      ,
                                     "time"     , 0.3f    ,
                                     "easetype" , iTween.EaseType.linear ,
                                     "onupdate" , "OnUpdateAlpha" ) );
    }

    /// <summary>
    /// Starts transparent so that the menu is hidden until BringIn fades it in.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        OnUpdateAlpha(0f);
    }

    void Update()
    {
        // The dots are synced from the paging list each frame, so they also follow swipes.
        int aPage = Pages.GetCurrentPage();

        Dots.SetIndex( aPage );
    }

    //============================================================
    // 
    //============================================================
    public void MakePages()
    {
        // The list is cleared before the null check, so a null topic leaves it empty while the
        // dots keep their previous count.
        Pages.ClearItems( true );

        if( mCurrentHelp == null ){ return; }

        UI_HelpPage aUI = null;

        for ( int i = 0; i < mCurrentHelp.Pages.Length; i++ )
        {
            aUI = UI_Manager.CreateIfUI<UI_HelpPage>("UI_HelpPage");

            Pages.AddItem( aUI.GetComponent<UI_ScrollListItem>() );

            // Each page receives the whole Help and its own index, so page i shows entry i of
            // Pages.
            aUI.SetUp( mCurrentHelp , i );
        }

        // The number of dots comes from the items actually added to the list.
        Dots.SetUp( Pages.GetItemCount() );
    }

    //============================================================
    // 
    //============================================================
    private void OnUpdateAlpha( float iAlpha )
    {
      UI_Color aUI = GetComponent<UI_Color>();
      
      aUI.SetAlpha( iAlpha );
    }
}
