/*
 * Carries one purchase outcome: a WP8PurchaseCodes value, a product id and a transaction id. Only
 * the transaction id is writable, through the property and two setter methods. Success means the
 * code equals WP8PurchaseCodes.OK, which IsSuccses and CheckPurchaseSucceeded both test.
 */
using UnityEngine.Purchasing.Security;

public class PurchaseResponse
{
	private WP8PurchaseCodes _code;
	private string _transactionId;
	private string _productId;

	public string ProductId
	{
		get
		{
			return _productId;
		}
	}

	public bool IsSuccses
	{
		get
		{
			return _code == WP8PurchaseCodes.OK;
		}
	}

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

    public string GetTransactionKey()
	{
		return _transactionId;
	}

	public bool CheckPurchaseSucceeded()
	{
		return _code == WP8PurchaseCodes.OK;
	}

	public string GetProductKey()
	{
		return _productId;
	}

	public void SetTransactionKey(string value)
	{
		_transactionId = value;
	}

    public void AssignTransactionKey(string value)
	{
		_transactionId = value;
	}

	public string FetchProductKey()
	{
		return _productId;
	}
}
