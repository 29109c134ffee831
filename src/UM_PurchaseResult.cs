/*
 * Collects a store purchase outcome: a shared product and success flag, one response field per
 * store, and an integer response code. The transaction id is read from whichever store field
 * matches the running platform. On Android, the configured platform engine decides between Amazon
 * and Google.
 */
using UnityEngine;

public class UM_PurchaseResult  {

	//Shared
	public UM_InAppProduct Product = new UM_InAppProduct();
	public bool isSuccess;


	//Android
	public GooglePurchaseTemplate GooglePurchase;

	//iOS
	public IOSStoreKitResult IosResult;


	//WP8
	public WP8PurchseResponce Wp8Response;

	//Amazon
	public AMN_PurchaseResponse AmazonResponse;


	/// <summary>
	/// Stays -1 until a caller assigns a code; AssignResponseCode and SetResponceCode both write
	/// this same field.
	/// </summary>
	private int responseCode = -1;
	public void AssignResponseCode(int code) {
		responseCode = code;
	}

	public int GetResponseCode() {
		return responseCode;
	}

	public int ResponceCode {
		get {
			return responseCode;
		}
	}






	public void SetResponceCode(int code) {
		responseCode = code;
	}



	/// <summary>
	/// Android returns the Amazon receipt id when settings select Amazon, otherwise the Google
	/// order id; iOS returns the StoreKit transaction id; WSAPlayerX86 returns the WP8 id; any
	/// other platform gets an empty string.
	/// </summary>
	public string GetTransactionId() {


		switch(UnityEngine.Application.platform) {
		case RuntimePlatform.Android:
			if(UltimateMobileSettings.Instance.PlatformEngine == UM_PlatformDependencies.Amazon) {
				return AmazonResponse.ReceiptId;
			} else {
				return GooglePurchase.OrderId;
			}
		case RuntimePlatform.IPhonePlayer:
			return IosResult.TransactionIdentifier;
		case RuntimePlatform.WSAPlayerX86:
			return Wp8Response.TransactionId;
				
		}

		return string.Empty;

	}

	/// <summary>
	/// Same selection as GetTransactionId, except the Windows branch matches WP8Player instead of
	/// WSAPlayerX86, so the two can return different values on those players.
	/// </summary>
	public string TransactionId {
		get {
		
		
			switch(UnityEngine.Application.platform) {
			case RuntimePlatform.Android:
				if(UltimateMobileSettings.Instance.PlatformEngine == UM_PlatformDependencies.Amazon) {
					return AmazonResponse.ReceiptId;
				} else {
					return GooglePurchase.OrderId;
				}
			case RuntimePlatform.IPhonePlayer:
				return IosResult.TransactionIdentifier;
			case RuntimePlatform.WP8Player:
				return Wp8Response.TransactionId;
			
			}
			
			return string.Empty; 
		}
	}




}
