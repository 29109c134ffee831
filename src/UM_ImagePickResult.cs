/*
 * Wraps an image picked from the device; a null texture marks the result failed, otherwise success
 * stays as the base class sets it.
 */
using UnityEngine;

public class UM_ImagePickResult : UM_BaseResult {
	private Texture2D _image;
	
	public UM_ImagePickResult(Texture2D tex) {
		_image = tex;
		if(_image == null) {
			Succeeded = false;
			return;
		}
	}
	
	public Texture2D image {
		get {
			return _image;
		}
	}
	
	public Texture2D GetImage() {
		return _image;
	}
}
