/// <summary>
/// Pairs a consume result code with a product id; it counts as succeeded only when the code equals
/// SUCCEED.
/// </summary>
public class WP8ConsumeResponse
{
private WP8ConsumeCodes code;
private string productId = string.Empty;
/// <summary>
/// Stays empty unless set through TransactionId, since the constructor does not take it.
/// </summary>
private string transactionId = string.Empty;

public WP8ConsumeResponse(WP8ConsumeCodes code, string id)
{
    this.code = code;
    this.productId = id;
}

public string ProductID
{
    get { return this.productId; }
}

public WP8ConsumeCodes Code
{
    get { return this.code; }
}

public string TransactionId
{
    get { return this.transactionId; }
    set { this.transactionId = value; }
}

public bool IsSucceeded
{
    get
    {
        return this.code == WP8ConsumeCodes.SUCCEED;
    }
}
}
