/*
 * Runs an equipment shop screen with three tabs: boards, wears and collars. Each tab change
 * rebuilds a paged list from the matching singleton catalogue. On every frame, Update makes the
 * item on the list's current page the previewed selection. The preview is drawn on mPlayerBack, a
 * copy of Player.GetMyself(), and on its PlayerController model, so the real player changes only
 * when an item is equipped. Buying goes through a yes/no dialog; OnDialogFinish charges the coins
 * and queues an equip question, which Update shows once the unlock effect has finished.
 * SetUpPlayer has to run before BringIn, because ChangeTab and SelectItem dereference mPlayer and
 * mPlayerBack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ボード選択メニュークラス
/// </summary>
public class Menu_ItemSelect : GARRILIX_Menu
{
	public enum TAB_TYPE {
		BOARDS,
		WEARS,
		COLLARS,
		MAX
	};

	/// <summary>
	/// These divisors turn summed speed and turn values into gauge fractions; for example, a total
	/// speed of 18 gives 18 / 36 = 0.5 on SpeedParam.
	/// </summary>
	public const float MAX_SPEED = 36.0f;
	public const float MAX_ROLL = 470.0f;

	/// <summary>
	/// The ID is zero-padded to three digits, so ID 7 loads "Boards/Board_007"; IDs of 1000 or more
	/// keep all their digits.
	/// </summary>
	private const string FORMAT_BOARD_MODEL = "Boards/Board_{0:000}";
	private const string MENU_NAME_STORE = "Menu_Store";

	public GameObject	Back;
	public GameObject	Store;
	public GameObject	Parameter;
	public UI_PagingList	ItemList;
	public Transform		RotationLocator;
	public Transform		Tab_Board;
	public Transform		Tab_Wear;
	public Transform		Tab_Collars;
	public SpriteText	Name;
	public GameObject	Coin;
	public GameObject	Equip;
	public GameObject	EquippedButton;
	public GameObject	UnLock;
	public GameObject	Title_Board;
	public GameObject	Title_Wear;
	public GameObject	Title_Collar;

	public EL_FlickRotation	PlayerRotation;
	public UI_Area	SwipeArea;
	public UI_Parameter	SpeedParam;
	public UI_Parameter	RollParam;
	public SpriteText	Speed;
	public SpriteText	Roll;
	public SpriteText	PocketCoin;

	public GameObject[] SelectableTab;
	public GameObject[] SelectedTab;
	public Transform	UI_UnlockEffect;

	/// <summary>
	/// Awake sets this to MAX, so the first ChangeTab(BOARDS) from BringIn is not rejected as an
	/// unchanged tab.
	/// </summary>
	private TAB_TYPE	m_SelectedTab;
	private BuildItem	mSelectedItem;
	/// <summary>
	/// Index i holds the item shown on ItemList page i, because ChangeTab fills both collections in
	/// the same order.
	/// </summary>
	private List<BuildItem>	mItems;
	/// <summary>
	/// Working copy of the player's equipment, used for previewing. ChangeTab and Equipped re-copy
	/// it from Player.GetMyself(), which throws away any candidate still being previewed.
	/// </summary>
	private Player		mPlayerBack;
	private PlayerController	mPlayer;
	/// <summary>
	/// Set after a purchase. Update consumes it to open the equip question once, after
	/// mUnlockEffect is gone.
	/// </summary>
	private bool		mDialogRequest;

	/// <summary>
	/// mBoard records which board ID mBoardObject was built from, so CreateBoard can skip a rebuild
	/// for the same ID.
	/// </summary>
	private GameObject	mBoardObject;
	private BuildItem	mBoard;

	/// <summary>
	/// mUnLockTarget is non-null while the buy dialog is open, and mEquipTarget while the equip
	/// question is pending. While either is set, button presses and the back key are ignored.
	/// </summary>
	private BuildItem	mUnLockTarget;
	private BuildItem	mEquipTarget;
	private Transform	mUnlockEffect;

	private Transform	mBoardLocator;
	private Transform	mRotationTarget;

	/// <summary>
	/// True while SetBack has disabled the Back button; OnBack then ignores the back key.
	/// </summary>
	private bool		mTutorialPlaying;

	/// <summary>
	/// Allows one accepted press per frame; set by handled buttons and cleared at the end of
	/// Update.
	/// </summary>
	private bool		mIsPressed;

	// @name	チュートリアル用 Back ボタンの有効・無効を設定する
	// @param	iIs	有効か否か
	public void	SetBack( bool iIs )
	{
		TutorialManager.SetButtons( Back, iIs );
		// The flag is inverted: disabling Back marks the tutorial as playing.
		mTutorialPlaying = !iIs;
	}
	// @name	チュートリアル用 BOARD ボタンの有効・無効を設定する
	// @param	iIs	有効か否か
	public void	SetBoardTab( bool iIs )
	{
		TutorialManager.SetButtons( Tab_Board.gameObject, iIs );
	}
	// @name	チュートリアル用 WEAR ボタンの有効・無効を設定する
	// @param	iIs	有効か否か
	public void	SetWearTab( bool iIs )
	{
		TutorialManager.SetButtons( Tab_Wear.gameObject, iIs );
	}
	// @name	チュートリアル用 COLLAR ボタンの有効・無効を設定する
	// @param	iIs	有効か否か
	public void	SetCollarTab( bool iIs )
	{
		TutorialManager.SetButtons( Tab_Collars.gameObject, iIs );
	}
	// @name	チュートリアル用 Equip ボタンの有効・無効を設定する
	// @param	iIs	有効か否か
	public void	SetEquip( bool iIs )
	{
		TutorialManager.SetButtons( Equip, iIs );
	}
	// @name	チュートリアル用 UnLock ボタンの有効・無効を設定する
	// @param	iIs	有効か否か
	public void	SetUnLock( bool iIs )
	{
		TutorialManager.SetButtons( UnLock, iIs );
	}
	// @name	チュートリアル用 Store ボタンの有効・無効を設定する
	// @param	iIs	有効か否か
	public void	SetStore( bool iIs )
	{
		TutorialManager.SetButtons( Store, iIs );
	}
	// @name	項目のスクロールを行うかを設定する
	// @param	iIs	スクロールを行うか
	public void	SetScroll( bool iIs )
	{
		ItemList.SetEnabled( iIs );
	}
	// @name	項目の回転を行うかを設定する
	// @param	iIs	回転を行うか
	public void	SetRotation( bool iIs )
	{
		RotationLocator.gameObject.SetActive( iIs );
	}
	// @name	チュートリアル用 パワーアップ・ボードの選択状態を１個進める
	public void	SetNextEquip()
	{
		// Moves the list forward one page; on its next run, Update selects the item of the new
		// page and plays the select sound.
		ItemList.SetCurrentPage( ItemList.GetCurrentPage() + 1 );
	}
	// @name	チュートリアル用 unlock ボタンの位置を取得する
	// @return	「unlock」ボタンの座標
	public Vector3	GetBuyButtonPosition()
	{
		return( UnLock.transform.position );
	}
	// @name	チュートリアル用 「Store」のボタンの座標を取得する
	// @return	「Store」のボタンの座標
	public Vector3	GetStoreButtonPosition()
	{
		return( Store.transform.position );
	}
	// @name	チュートリアル用 ステータスウィンドウの位置を取得する
	// @return	ステータスウィンドの座標
	public Vector3	GetStatusWindowPosition()
	{
		return( Parameter.transform.position );
	}

	// @name	プレイヤー周りの設定
	// @param	iPlayer			動かすプレイヤー
	// @param	iBoardLocator	ボードを設定する場所
	// @param	iParent			回転用の親
	public void	SetUpPlayer( Transform iPlayer, Transform iBoardLocator, Transform iParent )
	{
		// If any transform is missing, the method returns without setting mPlayer or mPlayerBack.
		if( iPlayer == null || iBoardLocator == null || iParent == null ){ return; }
		mBoardLocator = iBoardLocator;
		mRotationTarget = iParent;
		// This builds the hierarchy menu, then iParent, then the board locator and the player.
		// Update rotates iParent, which turns the board and the player together.
		iParent.parent = transform;
		iBoardLocator.parent = iParent;
		iPlayer.parent = iParent;
		iPlayer.localPosition = Vector3.zero;
		iPlayer.localRotation = Quaternion.identity;
		// The preview uses a separate Player built from the current one, so browsing items does
		// not alter the real equipment.
		mPlayerBack = new Player( Player.GetMyself() );
		mPlayer = iPlayer.GetComponent<PlayerController>();
		mPlayer.GetBuilder().SetBoard( 0 );
		mPlayer.GetBuilder().SetPlayer( mPlayerBack );
		// The board model is separate from the player model; it is loaded under mBoardLocator by
		// CreateBoard.
		CreateBoard( mPlayerBack.GetBoardID() );
	}
	public void	RemovePlayer()
	{
		// After this call mPlayerBack is null, so BringIn or ChangeTab would fail until
		// SetUpPlayer runs again.
		if( mPlayer != null ){ UnityEngine.Object.Destroy( mPlayer.gameObject ); mPlayer = null; }
		mPlayerBack = null;
	}

	public override void	SetEnable( bool iIs )
	{
		base.SetEnable( iIs );
		ItemList.SetEnabled( iIs );
	}
	/// <summary>
	/// ボタンを押したハンドラ.
	///	@param	iButton	押されたボタン
	///	@retval	true	eventを消費した
	///	@retval	false	keep eventを消費していない
	/// </summary>
	public override bool	OnButtonPressed( GARRILIX_ButtonAction iButton )
	{
		// While a dialog is pending, every button is left unconsumed and the base handler is not
		// called.
		if( mUnLockTarget != null || mEquipTarget != null ){ return( false ); }
		if( SceneManager.IsChangeScene() ){ return( false ); }
		if( IsTerminate() ){ return( false ); }
		if( IsEnable() == false ){ return( false ); }
		// 単発ボタン対策
		if( mIsPressed ){ return( false ); }

		// Tab buttons consume the press even when ChangeTab finds that tab already selected and
		// does nothing.
		if( iButton.name == "Boad" )
		{
			ChangeTab( TAB_TYPE.BOARDS );
			mIsPressed = true;
			return( true );
		}
		if( iButton.name == "Wear" )
		{
			ChangeTab( TAB_TYPE.WEARS );
			mIsPressed = true;
			return( true );
		}
		if( iButton.name == "Collar" )
		{
			ChangeTab( TAB_TYPE.COLLARS );
			mIsPressed = true;
			return( true );
		}
		if( iButton.name == "Back" )
		{
			SceneManager.RequestScene( Game.Scene.STAGE_SELECT, true );
			mIsPressed = true;
			return( true );
		}

		if( iButton.name == "Equip" )
		{
			int	page = ItemList.GetCurrentPage();
			// The page is checked against ItemList's count and then used to index mItems; this
			// works because the two are filled in step.
			if( page >= 0 && page < ItemList.GetItemCount() )
			{
				Equipped( mItems[ ItemList.GetCurrentPage() ] );
			}
			mIsPressed = true;
			return( true );
		}
		if( iButton.name == "Buy" )
		{
			// With no selection, or with an item already owned, Buy is not consumed.
			if( mSelectedItem == null ){ return( false ); }
			if( mSelectedItem.GetPossessCount() > 0 ){ return( false ); }
			// With enough coins, only a confirmation is asked here. The coins are deducted in
			// OnDialogFinish when mUnLockTarget is set and the answer is yes.
			if( Player.GetMyself().GetCoin() >= mSelectedItem.GetPrice() )
			{
				string	meesage = GameStrings.GetString( "Item_Buy_Question", mSelectedItem.GetName() );
				UI_Manager.BootCommonDialogYesNo( gameObject, meesage );
				mUnLockTarget = mSelectedItem;
			}
			else
			{
				// With too few coins an OK dialog is shown, but no target is set, so
				// OnDialogFinish ignores its result.
				UI_Manager.BootCommonDialogOK( gameObject, GameStrings.GetString( "Fail_UnLock_Format" ) );
			}
			mIsPressed = true;
			return( true );
		}
		if( iButton.name == "CoinBG" )
		{
			UI_Manager.BootChildMenu( this, MENU_NAME_STORE );
			mIsPressed = true;
			return( true );
		}

		return( base.OnButtonPressed( iButton ) );
	}
	/// <summary>
	/// 装備する
	/// @param	iItem	装備する対象
	/// </summary>
	private void Equipped( BuildItem iItem )
	{
		// Items that are not owned (possess count 0) are silently not equipped.
		if( iItem.GetPossessCount() == 0 ){ return; }
		iItem.Equipped();
		Player.GetMyself().UpdateStatus();
		// After the real player's status is updated, the preview copy and its builder are reset so
		// that the model shows the gear actually worn.
		mPlayerBack.CopyFrom( Player.GetMyself() );
		mPlayer.GetBuilder().Revert();
		SoundManager.Play( SE.EQUIP );
		UpdateStatus();
		mPlayer.GetBuilder().SetBoard( 0 );
		float	maxSpeed = 0.0f;
		float	turnSpeed = 0.0f;
		maxSpeed += mPlayerBack.GetBoard().MaxSpeed * mPlayerBack.GetBoard().MaxSpeedRate;
		maxSpeed += mPlayerBack.GetWear().MaxSpeed * mPlayerBack.GetWear().MaxSpeedRate;
		maxSpeed += mPlayerBack.GetCollar().MaxSpeed * mPlayerBack.GetCollar().MaxSpeedRate;
		turnSpeed += mPlayerBack.GetBoard().TurnSpeed * mPlayerBack.GetBoard().TurnSpeedRate;
		turnSpeed += mPlayerBack.GetWear().TurnSpeed * mPlayerBack.GetWear().TurnSpeedRate;
		turnSpeed += mPlayerBack.GetCollar().TurnSpeed * mPlayerBack.GetCollar().TurnSpeedRate;
		// Both gauge values are the same because, right after equipping, no candidate differs from
		// the current gear. Example: board 10 × 1.2, wear 3 × 1 and collar 3 × 1 give 18 / 36 =
		// 0.5 for both.
		SpeedParam.SetParameter( maxSpeed / MAX_SPEED, maxSpeed / MAX_SPEED );
		RollParam.SetParameter( turnSpeed / MAX_ROLL, turnSpeed / MAX_ROLL );
	}
	/// <summary>
	/// 初期化ハンドラ.
	/// 各インスタンスのStart直前に呼び出される．
	/// </summary>
	protected override void	Awake()
	{
		// スーパークラスを呼び出し
		base.Awake();
		mPlayer = null;
		mItems = new List<BuildItem>();
		// MAX serves as the "no tab yet" value.
		m_SelectedTab = TAB_TYPE.MAX;
		mSelectedItem = null;
		mUnLockTarget = null;
		mEquipTarget = null;
		mBoardLocator = null;
		mRotationTarget = null;
		mIsPressed = false;
	}
	/// <summary>
	/// 戻るボタンを押されたハンドラ.
	/// </summary>
	protected override void	OnBack()
	{
		if( mUnLockTarget != null || mEquipTarget != null ){ return; }
		if( SceneManager.IsChangeScene() ){ return; }
		if( IsTerminate() ){ return; }
		if( IsEnable() == false ){ return; }
		// 単発ボタン対策
		if( mIsPressed ){ return; }
		// チュートリアル中は「戻る」無効
		if( mTutorialPlaying == false )
		{
			// The back key passes false to RequestScene, while the Back button passes true.
			SceneManager.RequestScene( Game.Scene.STAGE_SELECT, false );
			mIsPressed = true;
		}
	}
	/// <summary>
	/// メニュー突入開始処理.
	/// （メニューがEnableになったタイミングで呼び出される).
	/// </summary>
	protected override void	BringIn( GameObject iResumeObject )
	{
		// スーパークラス呼び出し
		base.BringIn( iResumeObject );
		// ボードを選択
		ChangeTab( TAB_TYPE.BOARDS );
		// ユーザの所持状態を表示
		UpdateStatus();
	}

	/// <summary>
	/// タブを変更する
	/// @param	iType	変更先タブ
	/// @retval	true	変更した
	/// @retval	false	変更していない
	/// </summary>
	private bool ChangeTab( TAB_TYPE iType )
	{
		// When the tab is already selected, nothing is rebuilt and the current selection is kept.
		if( m_SelectedTab == iType ){ return( false ); }
		// 選択状態を表示・非表示
		m_SelectedTab = iType;
		// ボード、ウェア、カラーリストを作る
		mPlayerBack.CopyFrom( Player.GetMyself() );
		mPlayer.GetBuilder().Revert();
		mItems.Clear();
		ItemList.ClearItems( true );
		// The list opens on the page of the equipped item. If none is equipped it stays at page 0,
		// and if several report equipped, the last one wins.
		int	currentPage = 0;
		switch( m_SelectedTab )
		{
		case TAB_TYPE.BOARDS:
			{
				int	cnt = 0;
				Boards	boards = EL_Singleton<Boards>.GetInstance();
				foreach( Board board in boards.GetBoards() )
				{
					// Each catalogue entry gets one list widget, and its BuildItem goes into
					// mItems at the same index.
					UI_EquipListItem item = UI_Manager.CreateUI<UI_EquipListItem>( "UI_EquipListItem" );
					ItemList.AddItem( item.GetComponent<UI_ScrollListItem>() );
					item.SetUp( BuildItem.Create( board ) );
					item.SetParameter<Board>( board );
					item.UpdateStatus();
					mItems.Add( item.GetItem() );
					if( item.GetItem().IsEquipped() )
					{
						currentPage = cnt;
					}
					++cnt;
				}
			}
			break;
		case TAB_TYPE.WEARS:
			{
				int	cnt = 0;
				Wears	wears = EL_Singleton<Wears>.GetInstance();
				foreach( Wear wear in wears.GetWears() )
				{
					UI_EquipListItem item = UI_Manager.CreateUI<UI_EquipListItem>( "UI_EquipListItem" );
					ItemList.AddItem( item.GetComponent<UI_ScrollListItem>() );
					item.SetUp( BuildItem.Create( wear ) );
					item.SetParameter<Wear>( wear );
					item.UpdateStatus();
					mItems.Add( item.GetItem() );
					if( item.GetItem().IsEquipped() )
					{
						currentPage = cnt;
					}
					++cnt;
				}
			}
			break;
		case TAB_TYPE.COLLARS:
			{
				int	cnt = 0;
				Collars	collars = EL_Singleton<Collars>.GetInstance();
				foreach( Collar collar in collars.GetCollars() )
				{
					UI_EquipListItem item = UI_Manager.CreateUI<UI_EquipListItem>( "UI_EquipListItem" );
					ItemList.AddItem( item.GetComponent<UI_ScrollListItem>() );
					item.SetUp( BuildItem.Create( collar ) );
					item.SetParameter<Collar>( collar );
					item.UpdateStatus();
					mItems.Add( item.GetItem() );
					if( item.GetItem().IsEquipped() )
					{
						currentPage = cnt;
					}
					++cnt;
				}
			}
			break;
		}
		ItemList.SetCurrentPage( currentPage );
		// SelectableTab and SelectedTab need at least three entries, indexed by TAB_TYPE; only the
		// chosen tab shows its selected graphic.
		for( int i = 0 ; i < (int)TAB_TYPE.MAX ; ++i )
		{
			SelectableTab[i].SetActive( ( i != (int)iType ) );
			SelectedTab[i].SetActive( ( i == (int)iType ) );
		}
		// 装備品を選択しなおす
		SelectItem( null );
		UpdateStatus();
		mPlayerBack.UpdateStatus();
		// This restores the real board model, because the BOARDS tab may have left a candidate
		// board displayed.
		CreateBoard( mPlayerBack.GetBoardID() );
		return( true );
	}
	/// <summary>
	/// 装備品を選択する
	/// @param	iID		選択する装備品
	/// @retval	true	選択した
	/// @retval	false	選択していない
	/// </summary>
	private bool SelectItem( BuildItem iItem )
	{
		// Update calls this every frame, so the preview work below runs only when the page's item
		// changes.
		if( mSelectedItem == iItem ){ return( false ); }
		// 選択状態を表示・非表示
		mSelectedItem = iItem;

		// Totals for the currently worn gear; they become the first, "before" value of each gauge.
		float	maxSpeed = 0.0f;
		float	turnSpeed = 0.0f;
		maxSpeed += mPlayerBack.GetBoard().MaxSpeed * mPlayerBack.GetBoard().MaxSpeedRate;
		maxSpeed += mPlayerBack.GetWear().MaxSpeed * mPlayerBack.GetWear().MaxSpeedRate;
		maxSpeed += mPlayerBack.GetCollar().MaxSpeed * mPlayerBack.GetCollar().MaxSpeedRate;
		turnSpeed += mPlayerBack.GetBoard().TurnSpeed * mPlayerBack.GetBoard().TurnSpeedRate;
		turnSpeed += mPlayerBack.GetWear().TurnSpeed * mPlayerBack.GetWear().TurnSpeedRate;
		turnSpeed += mPlayerBack.GetCollar().TurnSpeed * mPlayerBack.GetCollar().TurnSpeedRate;

		// プレイヤーを設定
		Board	board = mPlayerBack.GetBoard();
		Wear	wear = mPlayerBack.GetWear();
		Collar	collar = mPlayerBack.GetCollar();
		PlayerBuilder	builder = mPlayer.GetBuilder();
		// An id of 0 means there is no candidate; each case then falls back to the ID currently
		// worn in that slot.
		int	id = ( iItem != null ) ? iItem.GetID() : 0;
		switch( m_SelectedTab )
		{
		case TAB_TYPE.BOARDS:
			CreateBoard( id != 0 ? id : mPlayerBack.GetBoardID() );
			board = EL_Singleton<Boards>.GetInstance().GetBoard( id != 0 ? id : mPlayerBack.GetBoardID() );
			// The speed label is the item's own speed × rate × 10, and roll is shown unscaled. For
			// example, MaxSpeed 2 with rate 1.5 shows "30".
			Speed.Text = Convert.ToString( ( board.MaxSpeed * board.MaxSpeedRate ) * 10f );
			Roll.Text = Convert.ToString( ( board.TurnSpeed * board.TurnSpeedRate ) );
			break;
		case TAB_TYPE.WEARS:
			builder.SetWear( id != 0 ? id : mPlayerBack.GetWearID() );
			wear = EL_Singleton<Wears>.GetInstance().GetWear( id != 0 ? id : mPlayerBack.GetWearID() );
			Speed.Text = Convert.ToString( ( wear.MaxSpeed * wear.MaxSpeedRate ) * 10f );
			Roll.Text = Convert.ToString( ( wear.TurnSpeed * wear.TurnSpeedRate ) );
			break;
		case TAB_TYPE.COLLARS:
			builder.SetCollar( id != 0 ? id : mPlayerBack.GetCollarID() );
			collar = EL_Singleton<Collars>.GetInstance().GetCollar( id != 0 ? id : mPlayerBack.GetCollarID() );
			Speed.Text = Convert.ToString( ( collar.MaxSpeed * collar.MaxSpeedRate ) * 10f );
			Roll.Text = Convert.ToString( ( collar.TurnSpeed * collar.TurnSpeedRate ) );
			break;
		}
		// Totals with the candidate replacing only the current tab's slot; the other two slots
		// keep the current gear.
		float	maxSpeed2 = 0.0f;
		float	turnSpeed2 = 0.0f;
		maxSpeed2 += board.MaxSpeed * board.MaxSpeedRate;
		maxSpeed2 += wear.MaxSpeed * wear.MaxSpeedRate;
		maxSpeed2 += collar.MaxSpeed * collar.MaxSpeedRate;
		turnSpeed2 += board.TurnSpeed * board.TurnSpeedRate;
		turnSpeed2 += wear.TurnSpeed * wear.TurnSpeedRate;
		turnSpeed2 += collar.TurnSpeed * collar.TurnSpeedRate;

		// Each gauge gets the current fraction and the candidate fraction. For example, current 18
		// and candidate 21 give 0.5 and about 0.583.
		SpeedParam.SetParameter( maxSpeed / MAX_SPEED, maxSpeed2 / MAX_SPEED );
		RollParam.SetParameter( turnSpeed / MAX_ROLL, turnSpeed2 / MAX_ROLL );

		builder.SetBoard( 0 );
		builder.GetMotion().Play( "IdleShop_001" );

		UpdateStatus();

		return( true );
	}
	/// <summary>
	/// Update.
	/// </summary>
	private void Update()
	{
		// プレイヤー操作
		EL_InputManager.Touch	touch;
		// A rotation drag starts only on a touch that begins inside SwipeArea. A frame with no
		// touch, or with the menu disabled, stops it, and a continuing touch leaves it as it is.
		if( IsEnable() && EL_Singleton<EL_InputManager>.GetInstance().GetTouch( out touch ) )
		{
			if( touch.Phase == TouchPhase.Began )
			{
				if(  SwipeArea.IsArea( touch.Position ) )
				{
					PlayerRotation.Enable = true;
				}
			}
		}
		else
		{
			PlayerRotation.Enable = false;
		}
		// The model root copies the flick controller's rotation each frame rather than being
		// rotated directly.
		if( mRotationTarget != null ){ mRotationTarget.rotation = PlayerRotation.gameObject.transform.rotation; }

		// 項目選択状態を更新
		int	currentPage = ItemList.GetCurrentPage();
		if( currentPage >= 0 && currentPage < mItems.Count )
		{
			if( SelectItem( mItems[ currentPage ] ) )
			{
				SoundManager.Play( SE.SELECT_2 );
				UpdateStatus();
			}
		}

		// The equip question is opened in an else branch, so it appears on a later frame, only
		// after the unlock animation has stopped and the effect has been destroyed.
		if( mUnlockEffect != null )
		{
			if( mUnlockEffect.GetComponent<Animation>().isPlaying == false )
			{
				UnityEngine.Object.Destroy( mUnlockEffect.gameObject );
				mUnlockEffect = null;
			}
		}
		else if( mEquipTarget != null && mDialogRequest == true )
		{
			string	meesage = GameStrings.GetString( "Item_Buy_Result_Question", mEquipTarget.GetName() );
			UI_Manager.BootCommonDialogYesNo( gameObject, meesage );
			UI_Manager.UpdateStatusAll();
			mDialogRequest = false;
		}

		if( Player.GetMyself() != null )
		{
			PocketCoin.Text = Convert.ToString( Player.GetMyself().GetCoin() );
		}

		// Cleared every frame, so the one-press guard lasts a single frame.
		mIsPressed = false;
	}
	/// <summary>
	/// ステータスを更新する
	/// </summary>
	private void UpdateStatus()
	{
		// 項目名を更新
		if( mSelectedItem == null )
		{
			// With no selection only the name is cleared; the buttons, price and titles keep their
			// previous state.
			Name.Text = string.Empty;
			return;
		}
		bool	isUnlocked = ( mSelectedItem.GetPossessCount() > 0 );
		bool	isEquipped = mSelectedItem.IsEquipped();
		Name.Text = mSelectedItem.GetName();
		Coin.GetComponent<SpriteText>().Text = Convert.ToString( mSelectedItem.GetPrice() );
		// Exactly one of UnLock, Equip and EquippedButton is active; owned items show dashes
		// instead of a price.
		UnLock.SetActive( !isUnlocked );
		Equip.SetActive( isUnlocked && !isEquipped );
		EquippedButton.SetActive( isUnlocked && isEquipped );
		if( isUnlocked ){ Coin.GetComponent<SpriteText>().Text = "---------"; }

		// ステータスを更新
		Title_Board.SetActive( m_SelectedTab == TAB_TYPE.BOARDS );
		Title_Wear.SetActive( m_SelectedTab == TAB_TYPE.WEARS );
		Title_Collar.SetActive( m_SelectedTab == TAB_TYPE.COLLARS );
		foreach( UI_ScrollListItem item in ItemList.GetItems() )
		{
			UI_EquipListItem	listItem = item.GetComponent<UI_EquipListItem>();
			if( listItem != null ){ listItem.UpdateStatus(); }
		}

		mPlayerBack.UpdateStatus();
	}
	/// <summary>
	/// ボード作成.
	/// </summary>
	private void CreateBoard( int iID )
	{
		// すでに目的のボードを作ってあるなら何もしない.
		if( mBoard != null )
		{
			// If the same ID is requested, the existing model is kept; otherwise the old model is
			// destroyed before the new one is loaded.
			if( mBoard.GetID() == iID ){ return; }
			UnityEngine.Object.Destroy( mBoardObject );
		}

		// ボードビルダ作成
		Board	board = EL_Singleton<Boards>.GetInstance().GetBoard( iID );
		if( board == null ){ return; }
		mBoard = BuildItem.Create( board );
		string	path = string.Format( FORMAT_BOARD_MODEL, mBoard.GetID() );
		// Loads the prefab from Resources at the formatted path and places it at the locator with
		// a reset local transform.
		mBoardObject = (GameObject)UnityEngine.Object.Instantiate( Resources.Load( path ) );
		mBoardObject.transform.parent = mBoardLocator;
		mBoardObject.transform.localPosition = Vector3.zero;
		mBoardObject.transform.localScale = Vector3.one;
		mBoardObject.transform.localRotation = Quaternion.identity;
	}
	/// <summary>
	/// ダイアログ選択終了のハンドラ.
	///	@param	iDialog	終了したダイアログ.
	/// </summary>
	private void	OnDialogFinish( GARRILIX_Dialog iDialog )
	{
		if( mUnLockTarget != null )
		{
			// On yes, the price is deducted and the possession count is raised by one; on no,
			// nothing is charged.
			if( iDialog.GetResult() == UI_Manager.DIALOG_YES )
			{
				Player.GetMyself().SetCoin( Player.GetMyself().GetCoin() - mSelectedItem.GetPrice() );
				mUnLockTarget.AddPossessCount( 1 );
				UpdateStatus();
				// Instead of equipping at once, this queues the equip question, which Update opens
				// after the unlock effect ends.
				mDialogRequest = true;
				mEquipTarget = mUnLockTarget;
				SoundManager.Play( SE.EQUIPLOCK );
				mUnlockEffect = SceneManager.InstantiateOnScene<Transform>( UI_UnlockEffect, transform );
				Vector3	position = ItemList.gameObject.transform.position;
				// Places the effect at the list's position, moved 10 units along negative z.
				position.z -= 10.0f;
				mUnlockEffect.position = position;
			}
			// Cleared either way, so a "no" answer ends the purchase and unblocks input.
			mUnLockTarget = null;
		}
		else if( mEquipTarget != null )
		{
			if( iDialog.GetResult() == UI_Manager.DIALOG_YES )
			{
				Equipped( mEquipTarget );
				UnLock.GetComponent<BoxCollider>().enabled = true;
			}
			mEquipTarget = null;
		}
	}
}
