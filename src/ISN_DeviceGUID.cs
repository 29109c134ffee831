/*
 * Holds a device identifier as Base64 text and as its decoded bytes, decoding once at construction
 * so every accessor returns stored values.
 */
using System;
using System.Security.Cryptography;

public class ISN_DeviceGUID {
	
	private byte[] bytes;
	private string base64String;
	
	public ISN_DeviceGUID(string data) {
		base64String = data;
		// Null input throws ArgumentNullException and malformed Base64 throws FormatException, so
		// no instance is created.
		bytes = System.Convert.FromBase64String(data);
	}
	
	public string Base64String {
		get {
			return base64String;
		}
	}
	
	public byte[] Bytes {
		get {
			return bytes;
		}
	}

	public string ReadBase64String() {
		return base64String;
	}

	public byte[] ReadBytes() {
		return bytes;
	}
}
