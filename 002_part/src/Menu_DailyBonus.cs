/*
 * Shows every daily bonus in a scrolling list and lets the player open only the one that is
 * currently payable, with the menu fading in and out through iTween calls to OnUpdateAlpha.
 * BringIn gets the payable index from DailyBonuses, rebuilds the list and scrolls to that entry.
 * Pressing that entry locks scrolling, sets mIsAnimation and starts OpenDailyBonus. That coroutine
 * waits for the open animation and the spawned get effect, pays the bonus and boots a common
 * dialog. When OnDialogFinish receives the dialog named Dialog_Common, it sets mIsOpened and
 * terminates the menu, so mIsAnimation and mIsOpened together block a second opening.
 */
using UnityEngine;
using System.Collections;

public class Menu_DailyBonus : GARRILIX_Menu
{
    public UI_ScrollList BonusList;

    /// <summary>
    /// Zero-based position of the payable bonus; it is compared with a bonus ID minus one, so index
    /// 2 matches the bonus with ID 3.
    /// </summary>
    private int  mPayableIndex;
    private bool mIsAnimation;
    private bool mIsOpened;

    //============================================================
    // 
    //============================================================
    public override void SetEnable( bool iEnable )
    {
        base.SetEnable( iEnable );

        // Once a bonus has been opened, the list stays disabled even when the menu itself is
        // enabled again.
        BonusList.SetEnabled( iEnable && !mIsOpened );
    }

    public override void Terminate()
    {
        base.Terminate();

        // Fades from 1 to 0 over 0.3 seconds, and each tween step calls OnUpdateAlpha with the
        // current value.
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
    protected override void BringIn( GameObject iResumeObject ) 
    {
        base.BringIn( iResumeObject );

        // 支払可能のデイリーボーナスを算出
        mPayableIndex = Singleton<DailyBonuses>.GetInstance().GetPayableBonusIndex();

        mIsAnimation = false;
        mIsOpened    = false;

        BonusList.ClearItems(true);

        // デイリーボーナス全リストを表示する
        var aBonuses = Singleton<DailyBonuses>.GetInstance().GetDailyBonuses();
        for ( int i = 0; i < aBonuses.Length; i++ )
        {
            var aItem = UI_Manager.CreateUI<UI_DailyBonus>("UI_DailyBonus");

            BonusList.AddItem( aItem.GetComponent<UI_ScrollListItem>() );

            aItem.SetDailyBonus( aBonuses[i] );
        }

        // リストスクロール調整
        BonusList.SetScrollMin( Vector2.zero );
        // The range allows one SizeSeconds step per entry after the first, so 5 bonuses give a
        // maximum of 4 * SizeSeconds.
        BonusList.SetScrollMax( BonusList.SizeSeconds * ( aBonuses.Length - 1 ) );
        // The scroll is set to the negative offset of the payable entry, so index 0 leaves the
        // list at its start.
        BonusList.SetScroll( -BonusList.SizeSeconds * mPayableIndex );

        // 解像度調整
        UI_Manager.ResolutionAdjustment();

        // Starts fully transparent so that the fade-in below begins from the value already shown.
        OnUpdateAlpha(0f);

        iTween.ValueTo( gameObject,
                        iTween.Hash( "from"     , 0f      ,
                                     "to"       , 1f      ,
                                     "time"     , 0.3f    ,
                                     "easetype" , iTween.EaseType.linear ,
                                     "onupdate" , "OnUpdateAlpha" ) );
    }

    public override bool OnButtonPressed( GARRILIX_ButtonAction iButton )
    {
        if( SceneManager.IsChangeScene() ){	return false;    }
        
        if( !IsEnable() ){ return false; }

        if( iButton.IsParameter<DailyBonus>() )
        {
            // Presses are consumed but ignored once a bonus has been opened or while the opening
            // is still running.
            if ( mIsOpened ){ return true; }

            if ( mIsAnimation ){ return true; }

            var aBonus = iButton.GetParameter<DailyBonus>();

            // Only the payable entry responds: with mPayableIndex 0, only ID 1 proceeds. Other
            // entries return true, so the base handler never sees them.
            if ( aBonus.ID != mPayableIndex + 1 ){ return true; }

            // 支払ベントのみクリック可とする
            Vector2 aScroll = BonusList.SizeSeconds * mPayableIndex;

            // Pinning both the minimum and the maximum to the entry's offset keeps the list fixed
            // on it during the animation.
            BonusList.SetEnabled ( false );   // スクロール抑制
            BonusList.SetScrollMin( aScroll );// スクロール禁止
            BonusList.SetScrollMax( aScroll );// スクロール禁止

            mIsAnimation = true;

            SoundManager.Play(SE.OPEN_GIFT);  // オープンSE

            StartCoroutine( OpenDailyBonus( iButton as UI_DailyBonus ) );

            return true;
        }

        return base.OnButtonPressed( iButton );
    }

    protected override void OnBack()
    {
    
    }

    protected override void Start()
    {
        base.Start();

        OnUpdateAlpha(0f);
    }

    IEnumerator OpenDailyBonus( UI_DailyBonus aBonusUI )
    {
        // The coroutine waits on whatever the item's Open returns before playing the next sound.
        yield return aBonusUI.Open();

        SoundManager.Play(SE.METAL_SE);

        var aUI = UI_Manager.CreateUI<Transform>("UI_DailyBonusGet");

        // Assigning a parent keeps the world scale and changes localScale, so the prefab's own
        // local scale is saved here and restored after reparenting.
        var aScale = aUI.localScale;

        aUI.parent        = aBonusUI.transform;
        // Places the effect 5 units along -z in the bonus item's local space.
        aUI.localPosition = Vector3.back * 5f;
        aUI.localRotation = Quaternion.identity;
        aUI.localScale    = aScale;

        // Polls once per frame until the effect object has been destroyed (Unity's null
        // comparison), and only then pays out.
        while ( aUI != null )
        {
            yield return null;
        }

        // When PayDailyBonus returns null, no dialog is shown and the status is not refreshed.
        var aBonus = Singleton<DailyBonuses>.GetInstance().PayDailyBonus();

        if( aBonus != null ){

          // Only the count of the first entry in Bonuses is put into the message.
          string aContents = string.Format( GameStrings.GetString( "DailyBonus_Contents_Format" ) , aBonus.Bonuses[0].BonusCount );

          string aMessage  = string.Format( GameStrings.GetString( "DailyBonus_MessageFormat"    ) , aContents );

          // ダイアログ表示
          UI_Manager.BootCommonDialogOK( gameObject , aMessage );

          // ステータス反映
          UI_Manager.UpdateStatusAll();
        }
    }

    private void OnDialogFinish( GARRILIX_Dialog iDialog )
    {
        if( iDialog.name == "Dialog_Common" )
        {
          // Setting mIsOpened before Terminate keeps the list disabled and stops further presses
          // while the menu fades out.
          mIsOpened = true;

          Terminate();

          TutorialManager.Feedback();
        }
    }
        
    private void OnUpdateAlpha( float iAlpha )
    {
      UI_Color aUI = GetComponent<UI_Color>();
      
      aUI.SetAlpha( iAlpha );
    }
}
