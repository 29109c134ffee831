// Stand-in for MNAndroidNative (Stan's Assets Mobile Native Popups): the Java bridge that shows native Android popups and the preloader; nothing is shown, each call is logged with its title and message.
using UnityEngine;

public static class MNAndroidNative
{
    public static void showDialog(string title, string message, string yes, string no, MNAndroidDialogTheme theme)
    {
        Debug.Log("[Native popup] dialog \"" + title + "\": " + message + " [" + yes + "] [" + no + "]");
    }

    public static void showMessage(string title, string message, string ok, MNAndroidDialogTheme theme)
    {
        Debug.Log("[Native popup] message \"" + title + "\": " + message + " [" + ok + "]");
    }

    public static void ShowPreloader(string title, string message, MNAndroidDialogTheme theme)
    {
        Debug.Log("[Native popup] preloader shown \"" + title + "\": " + message);
    }

    public static void HidePreloader()
    {
        Debug.Log("[Native popup] preloader hidden");
    }
}
