/*
 * Keeps the in-app purchase state. SetEnable turns it on, and RegisterProductBegin through
 * RegisterProductEnd fill the list of product IDs. Only after both can RequestPurchase or
 * RestoreTransactions start a coroutine, which waits a frame, asks BillingStore, clears
 * mIsProcessing and raises one of the static events. mIsProcessing lets just one purchase or
 * restore run at a time.
 */
using System.Collections;
using System.Collections.Generic;
using Billing;

/*
	@brief アプリ内課金の管理クラス
	@note 購入と復元はストアに問い合わせ、次のフレーム以降に結果をイベントで知らせる
*/
public class EL_PurchaseManager : EL_Singleton<EL_PurchaseManager>
{
	/// <summary>
	/// Each event starts as an empty lambda, so raising it with no subscriber needs no null check.
	/// </summary>
	public static EL_Event<string>	PurchaseSucceededEvent				= new EL_Event<string>( ( string iProductID ) => {} );
	public static EL_Event<string>	PurchaseCancelledEvent				= new EL_Event<string>( ( string iProductID ) => {} );
	public static EL_Event<string>	PurchaseRefundedEvent				= new EL_Event<string>( ( string iProductID ) => {} );
	public static EL_Event<string>	PurchaseFailedEvent					= new EL_Event<string>( ( string iProductID ) => {} );
	public static EL_Event			RestoreTransactionSucceededEvent	= new EL_Event( () => {} );
	public static EL_Event			RestoreTransactionFailedEvent		= new EL_Event( () => {} );

	//! @brief 有効か
	bool mIsEnable;

	//! @brief 商品の登録を終えたか
	bool mIsRegistered;

	//! @brief 処理中か
	bool mIsProcessing;

	//! @brief 登録された商品ID
	List<string> mProductIDs;

	//! @brief 有効にするか設定
	public void SetEnable(bool iIsEnable) //{{{
	{
		mIsEnable = iIsEnable;
	} //}}}

	//! @brief 購入できるか
	public bool IsPurchase() //{{{
	{
		// Turning off with SetEnable blocks purchases without clearing the registration.
		return mIsEnable && mIsRegistered;
	} //}}}

	//! @brief 購入または復元の処理中か
	public bool IsPurchasingProcess() //{{{
	{
		return mIsProcessing;
	} //}}}

	//! @brief 商品の登録開始
	public bool RegisterProductBegin() //{{{
	{
		if (!mIsEnable) {
			return false;
		}

		// Purchases stay refused from here until RegisterProductEnd.
		mIsRegistered = false;
		mProductIDs.Clear();
		return true;
	} //}}}

	//! @brief 消費型の商品を登録
	public void RegisterProduct_Consumable(string iProductID) //{{{
	{
		// Consumable and non-consumable IDs go into the same list, and the kind is not kept.
		mProductIDs.Add(iProductID);
	} //}}}

	//! @brief 非消費型の商品を登録
	public void RegisterProduct_NonConsumable(string iProductID) //{{{
	{
		mProductIDs.Add(iProductID);
	} //}}}

	//! @brief 商品の登録終了
	public void RegisterProductEnd() //{{{
	{
		mIsRegistered = true;
	} //}}}

	//! @brief 購入をリクエスト
	//! @return リクエストできたか
	public bool RequestPurchase(string iProductID) //{{{
	{
		// For example, an ID that was never registered returns false and raises no event.
		if (!IsPurchase() || mIsProcessing || !mProductIDs.Contains(iProductID)) {
			return false;
		}

		// Set before the coroutine starts, so a second request in the same frame is refused.
		mIsProcessing = true;
		StartCoroutine(PurchaseProcess(iProductID));
		return true;
	} //}}}

	//! @brief 購入履歴の復元
	public void RestoreTransactions() //{{{
	{
		if (!IsPurchase() || mIsProcessing) {
			return;
		}

		mIsProcessing = true;
		StartCoroutine(RestoreProcess());
	} //}}}

	protected override void Initialize() //{{{
	{
		mIsEnable = false;
		mIsRegistered = false;
		mIsProcessing = false;
		mProductIDs = new List<string>();
	} //}}}

	IEnumerator PurchaseProcess(string iProductID) //{{{
	{
		yield return null;

		bool isPaid = BillingStore.Purchase(iProductID);
		// Cleared before the event is raised, so a handler can start the next request.
		mIsProcessing = false;

		if (isPaid) {
			PurchaseSucceededEvent(iProductID);
		}
		else {
			PurchaseCancelledEvent(iProductID);
		}
	} //}}}

	IEnumerator RestoreProcess() //{{{
	{
		yield return null;

		bool isSucceeded = BillingStore.RestoreTransactions();
		mIsProcessing = false;

		if (isSucceeded) {
			RestoreTransactionSucceededEvent();
		}
		else {
			RestoreTransactionFailedEvent();
		}
	} //}}}
	// ----
}
