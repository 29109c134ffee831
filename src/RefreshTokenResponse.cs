/// <summary>
/// Read-only holder for a token-refresh reply with the access token, refresh token, token type,
/// lifetime and error text. Each property and getter returns its private field directly.
/// </summary>
public class RefreshTokenResponse
{
	private string m_accessToken;

	private string m_refreshToken;

	private string m_tokenType;

	/// <summary>
	/// Lifetime stored as a long, which reads 0 when it has not been assigned.
	/// </summary>
	private long m_expiresIn;

	private string m_error;

	public string AccessToken { get { return m_accessToken; } }
	public string RefreshToken { get { return m_refreshToken; } }
	public string TokenType { get { return m_tokenType; } }
	public long ExpiresIn { get { return m_expiresIn; } }
	public string Error { get { return m_error; } }

	public string GetAccessToken()
	{
		return m_accessToken;
	}

	public string GetRefreshToken()
	{
		return m_refreshToken;
	}

	public string GetTokenType()
	{
		return m_tokenType;
	}

	public long GetExpiresIn()
	{
		return m_expiresIn;
	}

	public string GetError()
	{
		return m_error;
	}

	public string ReadError()
	{
		return m_error;
	}

	public string ReadTokenType()
	{
		return m_tokenType;
	}
}
