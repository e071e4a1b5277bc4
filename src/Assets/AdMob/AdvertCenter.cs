/*
 * Shows and hides ads by calling static ShowAds and HideAds methods on the current Android
 * activity through the Unity player class. Start keeps this object across scene loads and hides
 * any ad at launch, and Show does nothing once the remove-ads purchase is owned.
 */
using UnityEngine;

public class AdvertCenter : MonoBehaviour
{
	public PurchaseManager PurchaseScript;

	public void Load()
	{
	}
	
	protected void ShowAd()
	{
		AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		
		obj_Activity.CallStatic("ShowAds");
	}
	
	public void HideAd()
	{
		AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		
		obj_Activity.CallStatic("HideAds");
	}
	
	void Start ()
	{
		DontDestroyOnLoad(gameObject);
		Load();
		HideAd();
	}
	
	public void Show()
	{
		// Only Show checks ownership, so Hide can still be called after purchase.
		if (!PurchaseScript.HasBoughtProduct(InAppPurchaseId.RemoveAds))
		{
			ShowAd();
		}
	}
	
	public void Hide()
	{
		HideAd();
	}
}
