/*
 * Runs the store menu: product and restore buttons go through shared guards and then open a yes/no
 * confirmation, and the answer comes back to OnDialogFinish. Which request is waiting on that
 * dialog is held in two fields, mRequestProductID for a purchase and mRestoreRequest for a
 * restore. OnDialogFinish clears these fields, and so does BringIn. BringIn fills each UI_Product
 * from Products.GetProducts() and fades the menu in through OnUpdateAlpha. Terminate fades it back
 * out the same way.
 */
using System.Collections;
using UnityEngine;

public class Menu_Store : GARRILIX_Menu
{
	/*==============================================================================================*/
	/* Define Field																					*/
	/*==============================================================================================*/
	/* Name																							*/
	private const string PRODUCT_PREFIX = "Product_";

	/* Object																						*/
	public GameObject RestoreUI;

	/// <summary>
	/// Paired by index with Products.GetProducts() in BringIn, so the product list must hold at
	/// least this many entries.
	/// </summary>
	public UI_Product[] ProductArray;
	/// <summary>
	/// Non-null means a purchase confirmation is waiting on the dialog; while set, further product
	/// presses are ignored.
	/// </summary>
	private string mRequestProductID;
	/// <summary>
	/// True while the restore confirmation dialog is waiting; OnDialogFinish checks it before the
	/// product request.
	/// </summary>
	private bool mRestoreRequest;



	/*==============================================================================================*/
	/* Define Event																					*/
	/*==============================================================================================*/

	/*----------------------------------------------------------------------------------------------*/
	/* Call when button presed																		*/
	/*----------------------------------------------------------------------------------------------*/
	public override bool OnButtonPressed(GARRILIX_ButtonAction iButton)
	{
		// Presses during a scene change or while the menu is disabled are refused, and the button
		// is reported as unhandled.
		if(SceneManager.IsChangeScene() == true) return(false);
		if(IsEnable() == false) return(false);

		/* Press product button */
		if(iButton.IsParameter<Product>() == true)
		{
			// A product button carries its Product as a parameter; a null parameter is still
			// treated as handled below.
			Product myProduct = iButton.GetParameter<Product>();
			if(myProduct != null)
			{
				/* Check enabled purchase */
				if(Products.IsPurchase() == false)
				{
					UI_Manager.BootCommonDialogOK(gameObject, GameStrings.GetString("Store_PurchaseLimited"));
				}
				/* Check process purchase */
				else if(Products.IsPurchaseProcess() == true)
				{
					UI_Manager.BootCommonDialogOK(gameObject, GameStrings.GetString("Store_PurchaseProcess"));
				}
				/* Check purchase process */
				else if(mRequestProductID == null)
				{
					/* Check coin */
					if(myProduct.Type == ProductType.COIN && 999999999 - Player.GetMyself().GetCoin() < myProduct.Count)
					{
						UI_Manager.BootCommonDialogOK(gameObject, GameStrings.GetString("Store_TooManyPocket"));
					}
					/* Check release ad already purchased */
					else if(myProduct.Type == ProductType.RELEASE_AD && Game.IsReleaseAd() == true)
					{
						UI_Manager.BootCommonDialogOK(gameObject, GameStrings.GetString("Store_AlreadyPurchased"));
					}
					/* Request purchase */
					else
					{
						UI_Manager.BootCommonDialogYesNo(gameObject, GameStrings.GetString("Store_PurchaseQuestion", myProduct.Name));
						// Stored only after the dialog is booted, so OnDialogFinish knows which
						// product the answer applies to.
						mRequestProductID = myProduct.ID;
					}
				}
			}
			// Returned for every product button, even when a check stopped the purchase or a
			// request was already pending.
			return(true);
		}
		else if(iButton.name == "Restore")
		{
			/* Check enabled purchase */
			if(Products.IsPurchase() == false)
			{
				UI_Manager.BootCommonDialogOK(gameObject, GameStrings.GetString("Store_PurchaseLimited"));
			}
			/* Check process purchase */
			else if(Products.IsPurchaseProcess() == true)
			{
				UI_Manager.BootCommonDialogOK(gameObject, GameStrings.GetString("Store_PurchaseProcess"));
			}
			/* Restore transactions */
			else
			{
				UI_Manager.BootCommonDialogYesNo(gameObject, GameStrings.GetString("Store_RestoreQuestion"));
				// Marks the dialog as a restore question; OnDialogFinish clears the flag whatever
				// the answer is.
				mRestoreRequest = true;
			}
			return(true);
		}

		return(base.OnButtonPressed(iButton));
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Call when back																				*/
	/*----------------------------------------------------------------------------------------------*/
	protected override void OnBack()
	{
		// Stops a second back press from calling Terminate again and restarting the fade-out.
		if(IsTerminate() == true) return;
		Terminate();
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Call when terminate																			*/
	/*----------------------------------------------------------------------------------------------*/
	public override void Terminate()
	{
		base.Terminate();

		/* Execute terminate */
		Hashtable myTween = iTween.Hash();
		// Fades from opaque to transparent over 0.3 seconds, linearly. iTween passes each value to
		// OnUpdateAlpha by name.
		myTween.Add("from", 1.0f);
		myTween.Add("to", 0.0f);
		myTween.Add("time", 0.3f);
		myTween.Add("easetype", iTween.EaseType.linear);
		myTween.Add("onupdate", "OnUpdateAlpha");
		iTween.ValueTo(gameObject, myTween);
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Call when come back																			*/
	/*----------------------------------------------------------------------------------------------*/
	protected override void BringIn(GameObject iResumeObject)
	{
		base.BringIn(iResumeObject);
		// Drops any request left over from an earlier visit, so a stale ID can't be bought by a
		// later dialog answer.
		mRequestProductID = null;
		mRestoreRequest = false;

		/* Set up products */
		Product[] myProducts = Products.GetProducts();
		for(int i = 0; i < ProductArray.Length; i++)
		{
			// Each UI_Product takes the Product at the same index; extra products beyond
			// ProductArray.Length are not shown.
			ProductArray[i].SetUp(myProducts[i]);
		}

		/* Update status */
		UpdateStatus();

		/* Show at transparent */
		OnUpdateAlpha(0.0f);

		/* Execute come back */
		Hashtable myTween = iTween.Hash();
		myTween.Add("from", 0.0f);
		myTween.Add("to", 1.0f);
		myTween.Add("time", 0.3f);
		myTween.Add("easetype", iTween.EaseType.linear);
		myTween.Add("onupdate", "OnUpdateAlpha");
		iTween.ValueTo(gameObject, myTween);
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Call when initialized																		*/
	/*----------------------------------------------------------------------------------------------*/
	protected override void Awake()
	{
		base.Awake();

		mRequestProductID = null;
	}

	protected override void Start()
	{
		base.Start();
		// Starts invisible, so the menu does not flash at full alpha before BringIn fades it in.
		OnUpdateAlpha(0.0f);
	}



	/*==============================================================================================*/
	/* Define Method																				*/
	/*==============================================================================================*/

	/*----------------------------------------------------------------------------------------------*/
	/* Update status																				*/
	/*----------------------------------------------------------------------------------------------*/
	private void UpdateStatus()
	{
		/* Restore disable */
		RestoreUI.SetActive(false);

		/* Update all products */
		foreach(UI_Product myProduct in ProductArray)
		{
			myProduct.UpdateStatus();
		}
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Call when finish dialog																		*/
	/*----------------------------------------------------------------------------------------------*/
	private void OnDialogFinish(GARRILIX_Dialog iDialog)
	{
		/*------------------------------------------------------------------------------------------*/
		/* Restore Transactions																		*/
		/*------------------------------------------------------------------------------------------*/
		if(mRestoreRequest == true)
		{
			// Restore is tested first. Only one of the two fields is set at a time, because each
			// button path sets just its own.
			if(iDialog.GetResult() == UI_Manager.DIALOG_YES)
			{
				EL_Singleton<EL_PurchaseManager>.GetInstance().RestoreTransactions();
			}

			mRestoreRequest = false;
		}

		/*------------------------------------------------------------------------------------------*/
		/* Purchase a Product																		*/
		/*------------------------------------------------------------------------------------------*/
		else if(mRequestProductID != null)
		{
			if(iDialog.GetResult() == UI_Manager.DIALOG_YES)
			{
				Products.RequestPurchase(mRequestProductID);
			}

			// Cleared on both yes and no, so the next product press can open a new confirmation.
			mRequestProductID = null;
		}
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Update Alpha																					*/
	/*----------------------------------------------------------------------------------------------*/
	private void OnUpdateAlpha(float iAlpha)
	{
		// Needs a UI_Color on the same GameObject; it is looked up again on every tween update.
		UI_Color myColor = GetComponent<UI_Color>();
		myColor.SetAlpha(iAlpha);
	}
}
