/*
 * Wraps one Unity Texture2D, and Image, image, GetImageTexture and GetTexture all return that same
 * field.
 */
using UnityEngine;

public class ImageHolder
{
	private Texture2D texture;

	public Texture2D Image
	{
		get
		{
			return texture;
		}
	}

	public Texture2D GetImageTexture()
	{
		return Image;
	}

	public Texture2D GetTexture()
	{
		return texture;
	}

	public Texture2D image
	{
		get
		{
			return Image;
		}
	}
}
