/*
 * Wraps a billing response code, a message and an optional purchase. Success is derived only from
 * the code: zero means success and any other value means failure. IsFailure is always the negation
 * of IsSuccess. The lowercase properties are obsolete aliases of the capitalized ones, and the Get
 * methods return the same values again.
 */
using UnityEngine;

public class BillingResult {

	private int _response;
	private string _message;
	private GooglePurchaseTemplate _purchase;
	
	/// <summary>
	/// Chains to the two-argument constructor first, then attaches the purchase. When the other
	/// constructor is used, Purchase stays null.
	/// </summary>
	public BillingResult (int code, string msg, GooglePurchaseTemplate p) : this(code, msg) {
		_purchase = p;
	}
	
	
	public BillingResult (int code, string msg)  {
		_response = code;
		_message = msg;
	}
	
	[System.ObsoleteAttribute("purchase is deprectaed, plase use Purchase instead")]
	public GooglePurchaseTemplate purchase {
		get {
			return Purchase;
		}
	}
	
	public GooglePurchaseTemplate Purchase {
		get {
			return _purchase;
		}
	}
	
	

	[System.ObsoleteAttribute("response is deprectaed, plase use Response instead")]
	public int response {
		get {
			return Response;
		}
	}
	
	public int Response {
		get {
			return _response;
		}
	}

	// API DEPRECATION NOTICE
	[System.ObsoleteAttribute("isFailure is deprectaed, plase use IsFailure instead")]
	public bool isFailure {
		get {
			return IsFailure;
		}
	}
	

	// API DEPRECATION NOTICE
	[System.ObsoleteAttribute("isSuccess is deprectaed, plase use IsSuccess instead")]
	public bool isSuccess {
		get {
			return IsSuccess;
		}
	}

	// API DEPRECATION NOTICE
	[System.ObsoleteAttribute("message is deprectaed, plase use Message instead")]
	public string message {
		get {
			return Message;
		}
	}
	
	public string Message {
		get {
			return _message;
		}
	}
	
	public bool IsFailure {
		get {
			return !IsSuccess;
		}
	}
	
	/// <summary>
	/// Code 0 gives true, while a code such as 7 or -1 gives false, so every nonzero code is
	/// treated as failure.
	/// </summary>
	public bool IsSuccess {
		get {
			return _response == 0;
		}
	}

	public int GetResponseCode() {
		return _response;
	}

	public GooglePurchaseTemplate GetPurchase() {
		return Purchase;
	}

	public GooglePurchaseTemplate GetPurchaseData() {
		return _purchase;
	}

	public int GetResponse() {
		return Response;
	}

	public string GetMessage() {
		return Message;
	}

	public string GetStatusMessage() {
		return _message;
	}

	public bool GetIsSuccess() {
		return IsSuccess;
	}

	public bool GetIsSuccessFlag() {
		return _response == 0;
	}

	public bool GetIsFailure() {
		return IsFailure;
	}

	public bool GetIsNotSuccess() {
		return !IsSuccess;
	}
}
