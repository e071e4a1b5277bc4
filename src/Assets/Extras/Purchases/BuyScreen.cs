/*
 * Finds the purchase manager by tag on Start, then forwards Buy to it for remove-ads and Close to
 * the stats screen.
 */
using UnityEngine;

public class BuyScreenScript : MonoBehaviour
{
	
	public StatsScreenControl StatsScreen;
	
	protected PurchaseManager PurchaseScript;
	
	public void Close()
	{
		StatsScreen.CloseBuyScreen();
	}
	
	public void Buy()
	{
		PurchaseScript.BuyProduct(InAppPurchaseId.RemoveAds);
	}
	
	void Start ()
	{
		GameObject Obj = GameObject.FindWithTag("PurchaseManager");
		// Buy relies on this lookup, so it fails if pressed before Start runs.
		PurchaseScript = Obj.GetComponent<PurchaseManager>();
	}
}
