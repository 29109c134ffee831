// Stand-in for WP8PurchseResponce (Stan's Assets WP8 Native, spelt as the plug-in spells it): the Windows Phone store's answer to a purchase; plain data (no purchase is ever made: the store is not available).
public class WP8PurchseResponce
{
    private string _transactionId;

    public string TransactionId
    {
        get
        {
            return _transactionId;
        }
    }
}
