/*
 * Declares two static Texture2D callbacks; PickImageFromGallery has an empty body.
 */
using System;

public class GalleryPicker
{
	private static Action<UnityEngine.Texture2D> imagePickedCallback;
	private static Action<UnityEngine.Texture2D> secondaryImagePickedCallback;

	public static void PickImageFromGallery()
	{
	}
}
