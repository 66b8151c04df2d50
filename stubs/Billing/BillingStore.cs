// Stands in for the phone's billing service (the in-app store that EL_PurchaseManager talks to).
// Nothing is ever sold here: every purchase comes back unpaid, and a restore finds no past purchase.
namespace Billing
{
	public static class BillingStore
	{
		// Asks the store to buy a product; answers whether it was paid (never: the user cancels).
		public static bool Purchase(string productID)
		{
			return false;
		}

		// Asks the store for past purchases; the lookup succeeds and finds nothing to restore.
		public static bool RestoreTransactions()
		{
			return true;
		}
	}
}
