/// <summary>
/// Identifies in-app purchases; its single member takes implicit int value 0.
/// </summary>
public enum InAppPurchaseId
{
    RemoveAds
}
