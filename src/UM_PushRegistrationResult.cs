/*
 * Holds the device id returned by push registration together with a success flag the caller passes
 * in.
 */
using UnityEngine;

public class UM_PushRegistrationResult : UM_BaseResult  {


	private string _deviceId;
	public UM_PushRegistrationResult (string id, bool res) {
		_deviceId = id;
		Succeeded = res;
	}

	public string deviceId {
		get {
			return _deviceId;
		}
	}

	public string GetDeviceId() {
		return _deviceId;
	}
}
