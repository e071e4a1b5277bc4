using UnityEngine;
using System;

public class PurchaseManager : MonoBehaviour
{
	// Returns false if the productID provided is not recognised/available to purchase
	public bool ProductIsAvailable(InAppPurchaseId id)
	{
		// Get the platform-specific SKU
		string ID = GetSKUFromId(id);
			
		// Searches the list of purchasable SKUs for an exact match.
		foreach(string String in AndroidPurchases.PurchasableItems)
		{
			if(String == ID)
				return true;
		}

		return false;
	}
	
	// Outputs the SKU for each platform
	string GetSKUFromId(InAppPurchaseId id)
	{
		switch(id)
		{
			case InAppPurchaseId.RemoveAds:
			{
				return "com.example.jackvsninjas.removeadds";
			}
		}
		return string.Empty;
	}
	
	// Returns true if the purchase has been validated as previously made
	public bool HasBoughtProduct(InAppPurchaseId id)
	{
		return AndroidPurchases.HasPurchased(GetSKUFromId(id));
	}
	
	// Starts a buy operation
	public void BuyProduct(InAppPurchaseId id)
	{
		AndroidPurchases.PurchaseItem(GetSKUFromId(id));
	}
	
	// Initialise this asset
	void Initialise()
	{
		// Load asset
		AndroidPurchases.Load();
		// Restores earlier purchases so that HasBoughtProduct can report them.
		AndroidPurchases.RestoreTransactions();
	}
	
	/// <summary>
	/// Kept across level loads so later scenes can still reach it.
	/// </summary>
	void Start()
	{
		// Flag to protect over levels
		DontDestroyOnLoad(gameObject);
		
		Initialise();
	}
}
