/*
 * A mutable record of one purchase whose fields are assigned directly; SetState turns a numeric
 * string into a purchase state.
 */
using UnityEngine;

public class GooglePurchaseTemplate  {
	public string PurchaseToken;
	public string OrderId;
	public string PackageName;
	public long Time;
	public string DeveloperPayload;
	public GooglePurchaseState State;
	public string Signature;
	public string ProductId;
	public string RawData;

	public GooglePurchaseTemplate() {
		
	}
	
	public void SetState(string code) {
		// Convert.ToInt32 throws on non-numeric text and turns null into 0, which maps to
		// purchased. Numbers other than 0, 1 and 2 leave State unchanged.
		int stateNum = System.Convert.ToInt32(code);
		switch(stateNum) {
		case 0:
			State = GooglePurchaseState.PURCHASED;
			break;
		case 1:
			State = GooglePurchaseState.CANCELED;
			break;
		case 2:
			State = GooglePurchaseState.REFUNDED;
			break;
		}
	}

	public void SetPurchaseState(string code) {
		SetState(code);
	}
}
