/// <summary>
/// Holds a string array of sources that starts as an empty array rather than null.
/// </summary>
public class SourceList
{
	private string[] sources = new string[0];

	public string[] Sources
	{
		get
		{
			return sources;
		}
	}

	public string[] GetSources()
	{
		return sources;
	}
}
