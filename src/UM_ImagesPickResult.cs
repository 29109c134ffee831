/*
 * Carries the textures from a multi-image pick, keyed by string, together with a success flag the
 * caller passes in.
 */
using UnityEngine;
using System.Collections.Generic;

public class UM_ImagesPickResult : UM_BaseResult {


	/// <summary>
	/// The caller's dictionary is kept by reference, so both getters return that same instance and
	/// later changes to it show through.
	/// </summary>
	private Dictionary<string, Texture2D> _images;



	public UM_ImagesPickResult(bool isSuccess, Dictionary<string, 
	                           Texture2D> images) {
		Succeeded = isSuccess;
		_images = images;
	}


	public Dictionary<string, Texture2D> Images {
		get {
			return _images;
		}
	}

	public Dictionary<string, Texture2D> GetImages() {
		return _images;
	}
}
