/// <summary>
/// Stores one URL string that starts as an empty string rather than null; url and GetUrl both
/// return it.
/// </summary>
public class LinkInfo
{
	private string linkUrl = "";

	public string url
	{
		get
		{
			return linkUrl;
		}
	}

	public string GetUrl()
	{
		return linkUrl;
	}
}
