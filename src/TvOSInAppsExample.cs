/*
 * Hooks that forward to PaymentManagerExample: two initialise it, and the others request a
 * purchase of a fixed product id.
 */
using UnityEngine;

public class TvOSInAppsExample : MonoBehaviour {
	public void Init() {
		Debug.Log ("Init");
		PaymentManagerExample.init();
	}
	public void Buy() {
		PaymentManagerExample.buyItem("your.product.id1.here");
	}
	public void BuyFourthItem() {
		PaymentManagerExample.buyItem("your.product.id4.here");
	}
	public void InitPaymentManager() {
		Debug.Log ("Init");
		PaymentManagerExample.init();
	}
}
