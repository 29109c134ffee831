/*
 * Wraps a local receipt given as Base64, keeping the text and its decoded bytes.
 */
using System;


public class ISN_LocalReceiptResult {

	private byte[] receipt;
	private string receiptString = string.Empty;

	public ISN_LocalReceiptResult(string data) {
		// Empty input skips decoding, leaving the bytes null and the string empty; null input
		// throws NullReferenceException here.
		if (data.Length > 0) {
			receipt = System.Convert.FromBase64String(data);
			receiptString = data;
		}
	}
	
	public string ReceiptString {
		get {
			return receiptString;
		}
	}

	public string ReadReceiptString() {
		return receiptString;
	}

	public byte[] ReadReceiptBytes() {
		return receipt;
	}
	
	public byte[] Receipt {
		get {
			return receipt;
		}
	}
}
