/// <summary>
/// Read-only holder for an access-token reply with the token, its type, its lifetime and an error
/// text. Each value is exposed through a property and one or more getter methods, all of which
/// return the same private field.
/// </summary>
public class AccessTokenResponse
{
	private string m_accessToken;

	private string m_tokenType;

	private long m_expiresIn;

	/// <summary>
	/// Null until assigned. Error, GetError, ReadError and FetchError all read this one field.
	/// </summary>
	private string m_error;

	public string GetAccessToken()
	{
		return m_accessToken;
	}

	public long GetExpiresIn()
	{
		return m_expiresIn;
	}

	public string TokenType { get { return m_tokenType; } }
	public string AccessToken { get { return m_accessToken; } }
	public string Error { get { return m_error; } }
	public long ExpiresIn { get { return m_expiresIn; } }

	public string GetTokenType()
	{
		return m_tokenType;
	}

	public string GetError()
	{
		return m_error;
	}

	public string ReadAccessToken()
	{
		return m_accessToken;
	}

	public string ReadError()
	{
		return m_error;
	}

	public string FetchError()
	{
		return m_error;
	}
}
