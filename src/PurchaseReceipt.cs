/// <summary>
/// Carries a purchase receipt as raw bytes and as a string; the getters return the stored fields,
/// handing out the byte array itself rather than a copy.
/// </summary>
public class PurchaseReceipt
{
	private byte[] receipt;

	private string receiptString;

	public string ReceiptString
	{
		get
		{
			return receiptString;
		}
	}

	public string GetReceiptString()
	{
		return receiptString;
	}

	public byte[] GetReceiptBytes()
	{
		return receipt;
	}

	public byte[] Receipt
	{
		get
		{
			return receipt;
		}
	}

	public string GetReceiptStringValue()
	{
		return receiptString;
	}
}
