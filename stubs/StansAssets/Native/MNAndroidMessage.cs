// Stand-in for MNAndroidMessage (Stan's Assets Mobile Native Popups): a native Android message with one button; it is logged, and OnComplete runs only when someone presses the button (onPopUpCallBack, as the native side would send it).
using UnityEngine;

public class MNAndroidMessage : MNPopup
{
    public string ok;

    public static MNAndroidMessage Create(string title, string message, string ok)
    {
        MNAndroidMessage instance = new GameObject("AndroidPopUp").AddComponent<MNAndroidMessage>();

        instance.title = title;
        instance.message = message;
        instance.ok = ok;

        instance.init();

        return instance;
    }

    public void init()
    {
        MNAndroidNative.showMessage(title, message, ok, MNP_PlatformSettings.Instance.AndroidDialogTheme);
    }

    // Sent by the native side when the button is pressed (here: by the player's `send` command or a test).
    public void onPopUpCallBack(string buttonIndex)
    {
        OnComplete(MNDialogResult.YES);
        Destroy(gameObject);
    }
}
