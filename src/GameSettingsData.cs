/*
 * Holds the player's settings (difficulty, control layout, recording, sound and music, the rating
 * prompt state, cloud save, notifications, language and joystick options) and writes them into a
 * SerializationInfo under string keys.
 */
using System.Runtime.Serialization;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class GameSettingsData
{
    /// <summary>
    /// ObscuredString is an anti-cheat type that keeps the value obscured in memory. GetObjectData
    /// stores its ToString() form, so the save holds a plain string.
    /// </summary>
    public ObscuredString difficultyId;

    public bool isLeftControl;
    public bool isOneHand;

    public bool useRecording;
    public bool useRecordingFaceCam;

    public bool soundOn;
    public bool musicOn;

    public Global.RateUs rateUs;

    // ********** for retention dialog
    public bool isDeclinedLogin;

    // cloud save
    public bool isAutoCloudSave;

    // local notification (이것 하나로 iOS, Android)
    public bool isLocalNotification;

    // language
    public SystemLanguage language;

    public bool forceTouchOn;
    public bool joystickFixedPosition; // 조이스틱 위치 고정 여부
    public bool joystickHideDPad; // joystick UP, down 숨김 여부

    /// <summary>
    /// Values are read back by exact key string, so editing a key here, even its spelling or
    /// spacing, stops it from finding data saved under the old form. Keys do not have to equal the
    /// field names.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("difficultyId", difficultyId.ToString());
        info.AddValue("isLeftControl", isLeftControl);
        info.AddValue("isOneHand", isOneHand);

        info.AddValue("useRecording", useRecording);
        info.AddValue("useRecordingFaceCam", useRecordingFaceCam);

        info.AddValue("soundOn", soundOn);
        info.AddValue("musicOn", musicOn);
        info.AddValue("rateUs", rateUs);

        // ********** for retention dialog
        info.AddValue("isDeclinedLogin", isDeclinedLogin);

        // cloud save
        info.AddValue("isAutoCloudSave", isAutoCloudSave);

        // local notification
        info.AddValue("isLocalNotification", isLocalNotification);

        // SystemLanguage is a Unity enum and is added boxed through the object overload.
        info.AddValue("language", language);
        info.AddValue("foreceTouchOn", forceTouchOn);
        info.AddValue("joystickFixedPosition", joystickFixedPosition);
        info.AddValue("joystickHideDPad ", joystickHideDPad);
    }
}
