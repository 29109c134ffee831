// Stand-in for AN_NotificationProxy (Stan's Assets Android Native): the Java bridge of notifications; a toast is written to the log instead of the screen.
using UnityEngine;

public static class AN_NotificationProxy
{
    public static void ShowToastNotification(string text, int duration)
    {
        Debug.Log("[Android Native] Toast (" + duration + "): " + text);
    }
}
