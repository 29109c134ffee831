/*
 * Forwards every product read to WP8InAppPurchasesManager.Instance.Products. All four accessors
 * return that same list object at the time of the call and hold no copy.
 */
using System.Collections.Generic;
using UnityEngine.Purchasing.Security;

public class ProductCatalog
{
	public List<WP8ProductTemplate> products
	{
		get
		{
			return Products;
		}
	}

	public List<WP8ProductTemplate> Products
	{
		get
		{
			return WP8InAppPurchasesManager.Instance.Products;
		}
	}

	public List<WP8ProductTemplate> GetProducts()
	{
		return Products;
	}

	public List<WP8ProductTemplate> GetManagerProducts()
	{
		return WP8InAppPurchasesManager.Instance.Products;
	}
}
