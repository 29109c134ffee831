// Stand-in for WP8InAppPurchasesManager (Stan's Assets WP8 Native): the Windows Phone store; not available, so its product list stays empty.
using System.Collections.Generic;

public class WP8InAppPurchasesManager
{
    private static WP8InAppPurchasesManager _instance;

    private List<WP8ProductTemplate> _products = new List<WP8ProductTemplate>();

    public static WP8InAppPurchasesManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new WP8InAppPurchasesManager();
            }

            return _instance;
        }
    }

    public List<WP8ProductTemplate> Products
    {
        get
        {
            return _products;
        }
    }
}
