/*
 * Pairs a Unity Texture2D with a path string. Image, image and the four texture getters all return
 * the same texture reference, and ImagePath and GetImagePathValue return the path.
 */
using UnityEngine;

public class ImageAsset
{
	private Texture2D m_image;

	private string m_imagePath;

	public Texture2D Image { get { return m_image; } }
	public Texture2D image { get { return m_image; } }

	public Texture2D GetImageTexture()
	{
		return m_image;
	}

	public Texture2D ReadImageTexture()
	{
		return m_image;
	}

	public string GetImagePathValue()
	{
		return m_imagePath;
	}

	public string ImagePath { get { return m_imagePath; } }

	public Texture2D FetchImageTexture()
	{
		return m_image;
	}

	public Texture2D LoadImageTexture()
	{
		return m_image;
	}
}
