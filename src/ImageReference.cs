/// <summary>
/// Holds one image path string, which imagePath, GetImagePath and ReadImagePath return unchanged.
/// </summary>
public class ImageReference
{
	private string m_imagePath;

	public string imagePath { get { return m_imagePath; } }

	public string GetImagePath()
	{
		return m_imagePath;
	}

	public string ReadImagePath()
	{
		return m_imagePath;
	}
}
