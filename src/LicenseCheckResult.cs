/// <summary>
/// Holds a license status code and an error code. Until they are assigned, each reads as its enum's
/// zero value.
/// </summary>
public class LicenseCheckResult
{
	private AN_LicenseStatusCode m_status;

	private AN_LicenseErrorCode m_error;

	public AN_LicenseErrorCode Error { get { return m_error; } }
	public AN_LicenseStatusCode Status { get { return m_status; } }

	public AN_LicenseStatusCode GetStatusCode()
	{
		return m_status;
	}

	public AN_LicenseErrorCode GetErrorCode()
	{
		return m_error;
	}
}
