/// <summary>
/// Holds a byte array and a string; each property and its Get method return the same stored field,
/// and the array is handed out directly rather than copied.
/// </summary>
public class EncodedData
{
	private byte[] bytes;

	private string base64String;

	public string Base64String
	{
		get
		{
			return base64String;
		}
	}

	public byte[] Bytes
	{
		get
		{
			return bytes;
		}
	}

	public string GetBase64String()
	{
		return base64String;
	}

	public byte[] GetBytes()
	{
		return bytes;
	}
}
