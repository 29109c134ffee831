// Stand-in for AMN_PurchaseResponse (Stan's Assets Amazon Native): the Amazon store's answer to a purchase; plain data (no purchase is ever made: the store is not available).
public class AMN_PurchaseResponse
{
    private string _receiptId;

    public string ReceiptId
    {
        get
        {
            return _receiptId;
        }
    }
}
