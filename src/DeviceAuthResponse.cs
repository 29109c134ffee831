/// <summary>
/// Read-only holder for a device-authorization reply with the device code, user code, verification
/// URL, lifetime, polling interval and error text. Every property and getter returns its private
/// field directly, so several members give the same value.
/// </summary>
public class DeviceAuthResponse
{
	private string m_deviceCode;

	private string m_userCode;

	private string m_verificationUrl;

	private long m_expiresIn;

	/// <summary>
	/// Interval, GetInterval, ReadInterval and ReadIntervalValue all return this long, which stays
	/// 0 until it is assigned.
	/// </summary>
	private long m_interval;

	private string m_error;

	public string VerificationUrl { get { return m_verificationUrl; } }

	public string GetUserCode()
	{
		return m_userCode;
	}

	public long ExpiresIn { get { return m_expiresIn; } }
	public string UserCode { get { return m_userCode; } }
	public long Interval { get { return m_interval; } }
	public string DeviceCode { get { return m_deviceCode; } }

	public string GetDeviceCode()
	{
		return m_deviceCode;
	}

	public string Error { get { return m_error; } }

	public long GetExpiresIn()
	{
		return m_expiresIn;
	}

	public string GetVerificationUrl()
	{
		return m_verificationUrl;
	}

	public long GetInterval()
	{
		return m_interval;
	}

	public string GetErrorText()
	{
		return m_error;
	}

	public long ReadInterval()
	{
		return m_interval;
	}

	public long ReadIntervalValue()
	{
		return m_interval;
	}
}
