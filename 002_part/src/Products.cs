/*
 * Product is a catalogue entry keyed by ID. Products takes its List as the shared catalogue,
 * registers every entry with EL_PurchaseManager and listens for purchase results. Each result is
 * queued, saved to PlayerPrefs and handled one at a time outside the MAIN scene. Handling applies
 * the reward (or reverses it on refund) and shows a message dialog, so results survive a restart
 * until shown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class Product : EL_IDMapValue< string >
{
	public string		ID;				// 識別ＩＤ
	public Localize.String	Name;		// 商品名
	public ProductType	Type;			// 商品の種類
	public int			Count;			// 個数
	public Localize.String	Description;// 記述
	public bool			IsConsumable;	// 消費型

	public string GetID()
	{
		return ID;
	}
}

public class Products : EL_XMLImportSingleton< Products >
{
	/// <summary>
	/// Per-entry key prefix with a 3-digit index: index 7 gives "Products_Purchase_007_ID" and
	/// "Products_Purchase_007_State".
	/// </summary>
	private const string	FORMAT_PURCHASE_PREFIX	= "Products_Purchase_{0:000}_";
	private const string	KEY_PURCHASE_COUNT		= "Products_PurchaseCount";
	private const string	KEY_PRODUCT_ID			= "ID";
	private const string	KEY_STATE				= "State";
		
	private const string	PURCHASE_STATE_SUCCEEDED	= "Succeeded";
	private const string	PURCHASE_STATE_CANCELLED	= "Cancelled";
	private const string	PURCHASE_STATE_REFUNDED		= "Refunded";
	private const string	PURCHASE_STATE_FAILED		= "Failed";
	
	/// <summary>
	/// One queued purchase result; State holds one of the PURCHASE_STATE strings.
	/// </summary>
	private class Purchase
	{
		public	string	ProductID;
		public	string	State;
	}
	
	public	Product[]	List;

	/// <summary>
	/// Static so the getters and the queue are shared by all callers; they are set in Initialize.
	/// </summary>
	private static Product[]				sProducts = null;
	private static EL_IDMap< string, Product >	sProductMap;
	private static Queue< Purchase >		sPurchases;
	private static bool						sIsOpenDialog;

	public static Product[] GetProducts(){ return sProducts; }

	/// <summary>
	/// Returns null for an unknown ID.
	/// </summary>
	public static Product GetProduct( string iID )
	{
		return sProductMap.ContainsKey( iID ) ? sProductMap[ iID ] : null;
	}
	
	public static bool IsPurchase()
	{
		return EL_PurchaseManager.GetInstance().IsPurchase();
	}
	
	public static bool IsPurchaseProcess()
	{
		return EL_PurchaseManager.GetInstance().IsPurchasingProcess();
	}
	
	public static bool RequestPurchase( string iProductID )
	{
		return EL_PurchaseManager.GetInstance().RequestPurchase( iProductID );
	}
	
	/// <summary>
	/// Saved results from an earlier session are loaded before the event handlers are hooked up, so
	/// they sit ahead of new ones in the queue.
	/// </summary>
	protected override void Initialize()
	{
		sProducts = List;
		sProductMap = new EL_IDMap< string, Product >( sProducts, "" );
		sPurchases = new Queue< Purchase >();
		sIsOpenDialog = true;

		Load();

		EL_PurchaseManager.PurchaseSucceededEvent		+= OnPurchaseSucceeded;
		EL_PurchaseManager.PurchaseCancelledEvent		+= OnPurchaseCancelled;
		EL_PurchaseManager.PurchaseRefundedEvent		+= OnPurchaseRefunded;
		EL_PurchaseManager.PurchaseFailedEvent			+= OnPurchaseFailed;
		EL_PurchaseManager.RestoreTransactionSucceededEvent += OnRestoreTransactionSucceeded;
		EL_PurchaseManager.RestoreTransactionFailedEvent	+= OnRestoreTransactionFailed;
		
		EL_PurchaseManager.GetInstance().SetEnable( true );
	}
	
	/// <summary>
	/// Every product is registered as consumable or non-consumable between Begin and End; nothing
	/// is registered if Begin returns false.
	/// </summary>
	private void Start()
	{
		EL_PurchaseManager	tManager = EL_PurchaseManager.GetInstance();
		if ( tManager.RegisterProductBegin() )
		{
			foreach ( Product tProduct in GetProducts() )
			{
				if ( tProduct.IsConsumable )
				{
					tManager.RegisterProduct_Consumable( tProduct.ID );
				}
				else
				{
					tManager.RegisterProduct_NonConsumable( tProduct.ID );
				}
			}
			tManager.RegisterProductEnd();
		}
	}
	
	private void OnDestroy()
	{
		// Only the live singleton unhooks the events and disables the manager.
		if ( EL_Singleton< Products >.GetInstance() != this )
		{
			return;
		}
		
		if ( EL_PurchaseManager.GetInstance() != null )
		{
			EL_PurchaseManager.GetInstance().SetEnable( false );
		}
		
		EL_PurchaseManager.PurchaseSucceededEvent		-= OnPurchaseSucceeded;
		EL_PurchaseManager.PurchaseCancelledEvent		-= OnPurchaseCancelled;
		EL_PurchaseManager.PurchaseRefundedEvent		-= OnPurchaseRefunded;
		EL_PurchaseManager.PurchaseFailedEvent			-= OnPurchaseFailed;
		EL_PurchaseManager.RestoreTransactionSucceededEvent -= OnRestoreTransactionSucceeded;
		EL_PurchaseManager.RestoreTransactionFailedEvent	-= OnRestoreTransactionFailed;
	}
	
	/// <summary>
	/// The reward is not granted here. The result is queued and saved, and the coins or ad release
	/// are applied only when its dialog opens.
	/// </summary>
	private void OnPurchaseSucceeded( string iProductID )
	{
		EnqueuePurchase( iProductID, PURCHASE_STATE_SUCCEEDED );
		Save();
		
		OpenPurchaseDialog();
	}
	
	private void OnPurchaseCancelled( string iProductID )
	{
		EnqueuePurchase( iProductID, PURCHASE_STATE_CANCELLED );
		Save();

		OpenPurchaseDialog();
	}
	
	private void OnPurchaseRefunded( string iProductID )
	{
		EnqueuePurchase( iProductID, PURCHASE_STATE_REFUNDED );
		Save();

		OpenPurchaseDialog();
	}
	
	private void OnPurchaseFailed( string iProductID )
	{
		EnqueuePurchase( iProductID, PURCHASE_STATE_FAILED );
		Save();
		
		OpenPurchaseDialog();
	}
	
	private void OnPurchaseRestored( string iProductID )
	{
		PurchaseComplete( iProductID );
		Save();
	}
	
	private void OnRestoreTransactionSucceeded()
	{
		
	}
	
	private void OnRestoreTransactionFailed()
	{
		
	}
	
	/// <summary>
	/// Drops entries with a null ID or state, such as missing keys read by Load.
	/// </summary>
	private void EnqueuePurchase( string iProductID, string iState )
	{
		if ( iProductID == null ||
			 iState == null )
		{
			return;
		}
		
		Purchase tPurchase = new Purchase();
		tPurchase.ProductID = iProductID;
		tPurchase.State = iState;
		sPurchases.Enqueue( tPurchase );
	}
	
	/// <summary>
	/// Shows at most one result per call. It waits while the dialog is open, dialogs are disabled
	/// or the MAIN scene is active. A result whose ID is not in the catalogue is dequeued and
	/// dropped.
	/// </summary>
	private void OpenPurchaseDialog()
	{
		if ( !sIsOpenDialog )
		{
			return;
		}
		if ( sPurchases.Count == 0 )
		{
			return;
		}
		if ( UI_Manager.IsBootPurchaseDialog() )
		{
			return;
		}
		if ( SceneManager.GetCurrentScene() == Game.Scene.MAIN )
		{
			return;
		}
		
		Purchase tPurchase = sPurchases.Dequeue();
		Product tProduct = GetProduct( tPurchase.ProductID );
		if ( tProduct == null )
		{
			return;
		}

		if ( tPurchase.State == PURCHASE_STATE_SUCCEEDED )
		{
			PurchaseComplete( tPurchase.ProductID );
		}
		else if ( tPurchase.State == PURCHASE_STATE_REFUNDED )
		{
			if ( tProduct.Type == ProductType.COIN )
			{
				Player.GetMyself().AddCoin( -tProduct.Count );
			}
			else if ( tProduct.Type == ProductType.RELEASE_AD )
			{
				Game.SetReleaseAd( false );
			}
		}
		
		Save();
		GameData.Save( true );
		
		UI_Manager.UpdateStatusAll();

		// The message key comes from the state, such as "Products_PurchaseMessage_Refunded", and
		// the product name fills {0}.
		string tMessage = GameStrings.GetString( "Products_PurchaseMessage_" + tPurchase.State );
		string tFinal = string.Format( tMessage, tProduct.Name );
		UI_Manager.BootPurchaseDialog( gameObject, tFinal );
	}
	
	private void PurchaseComplete( string iProductID )
	{
		Product tProduct = GetProduct( iProductID );
		if ( tProduct == null )
		{
			return;
		}
		
		if ( tProduct.Type == ProductType.COIN )
		{
			Player.GetMyself().AddCoin( tProduct.Count );
		}
		else if ( tProduct.Type == ProductType.RELEASE_AD )
		{
			Game.SetReleaseAd( true );
		}
	}

	/// <summary>
	/// Reads the saved count, then one ID and state pair per index from 0 to count minus 1.
	/// </summary>
	private void Load()
	{
		int tPurchaseCount = PlayerPrefs.GetInt( KEY_PURCHASE_COUNT, 0 );
		for ( int tIndex = 0; tIndex < tPurchaseCount; tIndex++ )
		{
			string tPrefix = string.Format( FORMAT_PURCHASE_PREFIX, tIndex );
			string tProductKey = tPrefix + KEY_PRODUCT_ID;
			string tStateKey = tPrefix + KEY_STATE;
			
			EnqueuePurchase(
				PlayerPrefs.GetString( tProductKey, null ),
				PlayerPrefs.GetString( tStateKey, null ) );
		}
	}
	
	/// <summary>
	/// Writes the count and then the entries in queue order from index 0; entries at or beyond the
	/// count are not read back by Load.
	/// </summary>
	private void Save()
	{
		PlayerPrefs.SetInt( KEY_PURCHASE_COUNT, sPurchases.Count );
		
		int tIndex = 0;
		foreach ( Purchase tPurchase in sPurchases )
		{
			string tPrefix = string.Format( FORMAT_PURCHASE_PREFIX, tIndex );
			string tProductKey = tPrefix + KEY_PRODUCT_ID;
			string tStateKey = tPrefix + KEY_STATE;
			
			PlayerPrefs.SetString( tProductKey,	tPurchase.ProductID );
			PlayerPrefs.SetString( tStateKey,	tPurchase.State );
			
			++tIndex;
		}
		
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Retries every frame outside MAIN, so queued results wait until that scene is left and each
	/// previous dialog has closed.
	/// </summary>
	private void Update()
	{
		if ( SceneManager.GetCurrentScene() == Game.Scene.MAIN )
		{
			return;
		}
		
		if ( sPurchases.Count > 0 )
		{
			OpenPurchaseDialog();
		}
	}
}
