// Stand-in for the app store's billing on Android: its catalogue lists what the host says the store sells;
// a purchase asked for stays unpaid; only a test's own call marks a product bought.
using System.Collections.Generic;

public static class AndroidPurchases
{
	static readonly List<string> Bought = new List<string>();

	public static List<string> PurchasableItems { get; } = new List<string>();

	// The store's listing, given by the host
	public static void AddProduct(string sku)
	{
		if (!PurchasableItems.Contains(sku))
			PurchasableItems.Add(sku);
	}

	// For tests only: the store confirms a purchase
	public static void MarkPurchased(string sku)
	{
		Bought.Add(sku);
	}

	public static bool HasPurchased(string sku) { return Bought.Contains(sku); }

	public static void PurchaseItem(string sku)
	{
		UnityEngine.Debug.Log("Store: purchase of " + sku + " asked for, not paid");
	}

	public static void Load() { }

	public static void RestoreTransactions() { }

	internal static void Reset()
	{
		PurchasableItems.Clear();
		Bought.Clear();
	}
}
