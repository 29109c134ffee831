// Stand-in for PaymentManagerExample (Stan's Assets iOS Native sample, tvOS in-app purchases): the store is not available, so init and every purchase are only logged, and nothing is bought.
using UnityEngine;

public static class PaymentManagerExample
{
    public static void init()
    {
        Debug.Log("[iOS Native] PaymentManagerExample.init: store not available");
    }

    public static void buyItem(string productId)
    {
        Debug.Log("[iOS Native] PaymentManagerExample.buyItem(" + productId + "): purchase failed, store not available");
    }
}
