/*
 * Keeps the player's settings: control layout, recording, sound and music toggles, rate-us state,
 * login and cloud-save choices, notifications, language, joystick behaviour and a difficulty id.
 * GetObjectData writes each field under a string key, and the private constructor reads each key
 * back, so both methods must use identical key strings. Only difficultyId is an Obscured type;
 * every other field goes to the stream as it is.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
public class OptionSaveData : ISerializable
{
	public bool isLeftControl;

	public bool isOneHand;

	public bool useRecording;

	public bool useRecordingFaceCam;

	public bool soundOn;

	public bool musicOn;

	public Global.RateUs rateUs;

	public bool isDeclinedLogin;

	public bool isAutoCloudSave;

	public bool isLocalNotification;

	public SystemLanguage language;

	public bool forceTouchOn;

	public bool joystickFixedPosition;

	public bool joystickHideDPad;

	public ObscuredString difficultyId = string.Empty;

	public OptionSaveData()
	{
	}

	private OptionSaveData(SerializationInfo info, StreamingContext context)
	{
		// difficultyId is read as a plain string and becomes an ObscuredString on assignment.
		this.difficultyId = Global.TryGetValue_Class<string>(info, "difficultyId");
		this.isLeftControl = Global.TryGetValue_Struct<bool>(info, "isLeftControl");
		this.isOneHand = Global.TryGetValue_Struct<bool>(info, "isOneHand");
		this.useRecording = Global.TryGetValue_Struct<bool>(info, "useRecording");
		this.useRecordingFaceCam = Global.TryGetValue_Struct<bool>(info, "useRecordingFaceCam");
		this.soundOn = Global.TryGetValue_Struct<bool>(info, "soundOn");
		this.musicOn = Global.TryGetValue_Struct<bool>(info, "musicOn");
		this.rateUs = Global.TryGetValue_Struct<Global.RateUs>(info, "rateUs");
		this.isDeclinedLogin = Global.TryGetValue_Struct<bool>(info, "isDeclinedLogin");
		this.isAutoCloudSave = Global.TryGetValue_Struct<bool>(info, "isAutoCloudSave");
		this.isLocalNotification = Global.TryGetValue_Struct<bool>(info, "isLocalNotification");
		this.language = Global.TryGetValue_Struct<SystemLanguage>(info, "language");
		// The key "foreceTouchOn" differs from the field name, but it is the same string
		// GetObjectData writes. Renaming it on one side alone would stop the saved value from
		// being found.
		this.forceTouchOn = Global.TryGetValue_Struct<bool>(info, "foreceTouchOn");
		this.joystickFixedPosition = Global.TryGetValue_Struct<bool>(info, "joystickFixedPosition");
		// This key ends with a space, and it equals the key GetObjectData writes character for
		// character, so both must change together.
		this.joystickHideDPad = Global.TryGetValue_Struct<bool>(info, "joystickHideDPad ");
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("difficultyId", this.difficultyId.ToString());
		info.AddValue("isLeftControl", this.isLeftControl);
		info.AddValue("isOneHand", this.isOneHand);
		info.AddValue("useRecording", this.useRecording);
		info.AddValue("useRecordingFaceCam", this.useRecordingFaceCam);
		info.AddValue("soundOn", this.soundOn);
		info.AddValue("musicOn", this.musicOn);
		info.AddValue("rateUs", this.rateUs);
		info.AddValue("isDeclinedLogin", this.isDeclinedLogin);
		info.AddValue("isAutoCloudSave", this.isAutoCloudSave);
		info.AddValue("isLocalNotification", this.isLocalNotification);
		info.AddValue("language", this.language);
		info.AddValue("foreceTouchOn", this.forceTouchOn);
		info.AddValue("joystickFixedPosition", this.joystickFixedPosition);
		info.AddValue("joystickHideDPad ", this.joystickHideDPad);
	}
}
