/*
 * Reports where an image was saved and whether the save succeeded, both exactly as the caller
 * supplies them.
 */
using UnityEngine;

public class UM_ImageSaveResult : UM_BaseResult {
	
	private string _imagePath;
	
	public UM_ImageSaveResult(string path, bool res) {
		_imagePath = path;
		Succeeded = res;
	}
	
	public string imagePath {
		get {
			return _imagePath;
		}	
	}
	
	public string GetImagePath() {
		return _imagePath;
	}
}
