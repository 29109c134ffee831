// Stand-in for IOSStoreKitResult (Stan's Assets iOS Native): the App Store's answer to a purchase; plain data (no purchase is ever made: the store is not available).
public class IOSStoreKitResult
{
    private string _transactionIdentifier;

    public string TransactionIdentifier
    {
        get
        {
            return _transactionIdentifier;
        }
    }
}
