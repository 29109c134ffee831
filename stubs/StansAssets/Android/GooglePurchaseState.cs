// Stand-in for GooglePurchaseState (Stan's Assets Android Native, global namespace): Google Play purchase states, with Google's numbers. Not UnityEngine.Purchasing.Security.GooglePurchaseState.
public enum GooglePurchaseState
{
    PURCHASED = 0,
    CANCELED = 1,
    REFUNDED = 2
}
