/*
 * Carries one consume outcome: a WP8ConsumeCodes value, a product id and a transaction id. The
 * code and product id are read-only here. The transaction id can be set through the property,
 * SetTransactionIdentifier or WriteTransactionIdentifier, and all three write one field.
 */
using UnityEngine.Purchasing.Security;

public class PurchaseResult
{
	private WP8ConsumeCodes _code;
	private string _productId;
	private string _transactionId;

    public string GetProductIdentifier()
	{
		return _productId;
	}

	public string ProductID
	{
		get
		{
			return _productId;
		}
	}

	public WP8ConsumeCodes Code
	{
		get
		{
			return _code;
		}
	}

	/// <summary>
	/// Changing the transaction id leaves the code untouched, so the success checks give the same
	/// answer before and after.
	/// </summary>
	public string TransactionId
	{
		get
		{
			return _transactionId;
		}
		set
		{
			_transactionId = value;
		}
	}

	/// <summary>
	/// Returns the raw code, which tells failure kinds apart where the success checks only give
	/// true or false.
	/// </summary>
	public WP8ConsumeCodes GetConsumeCode()
	{
		return _code;
	}

    /// <summary>
    /// Success means exactly WP8ConsumeCodes.SUCCEED. Every other code makes this and both success
    /// properties false.
    /// </summary>
    public bool CheckSucceeded()
	{
		return _code == WP8ConsumeCodes.SUCCEED;
	}

	public bool IsSucceeded
	{
		get
		{
			return _code == WP8ConsumeCodes.SUCCEED;
		}
	}

	public string GetTransactionIdentifier()
	{
		return _transactionId;
	}

	public void SetTransactionIdentifier(string value)
	{
		_transactionId = value;
	}

	public WP8ConsumeCodes FetchConsumeCode()
	{
		return _code;
	}

	public bool CheckIsSucceeded()
	{
		return _code == WP8ConsumeCodes.SUCCEED;
	}

	public void WriteTransactionIdentifier(string value)
	{
		_transactionId = value;
	}
}
