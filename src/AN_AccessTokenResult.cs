/*
 * Holds the outcome of an access-token request on top of the base result flag. One constructor
 * fills the token, its type and its lifetime, and the other fills only an error message. Each
 * value can be read both as a property and through a Get method.
 */
using System;

public class AN_AccessTokenResult :  AN_Result {

	private long _ExpiresIn = 0;
	private string _AccessToken =  String.Empty;
	private string _TokenType =  String.Empty;
	private string _Error =  String.Empty;
	
	public AN_AccessTokenResult(bool result, string accessToken, string tokenType, long expiresIn):base(result) {
		_AccessToken = accessToken;
		_TokenType = tokenType;
		_ExpiresIn = expiresIn;
	}
	
	public string TokenType { 
		get {
			return _TokenType;
		}
	}
	
	public string AccessToken { 
		get {
			return _AccessToken;
		}
	}
	
	public string Error { 
		get {
			return _Error;
		}
	}
	
	public long ExpiresIn { 
		get {
			return _ExpiresIn;
		}
	}
	
	/// <summary>
	/// On this path the token, token type and lifetime keep their defaults of empty strings and
	/// zero. A caller tells this case apart by the base flag or a non-empty Error.
	/// </summary>
	public AN_AccessTokenResult(bool result, string error):base(result) {
		_Error = error;
	}

	public string GetAccessTokenValue() {
		return _AccessToken;
	}

	public long GetExpiresIn() {
		return _ExpiresIn;
	}

	public string GetTokenType() {
		return _TokenType;
	}

	public string GetError() {
		return _Error;
	}
}
