// Stand-in for the phone's platform services behind the game's NativeManager (Google Play Games
// sign-in, achievements, leaderboards and saved games; the Play licensing service; local
// notifications): a device with no signed-in account. Sign-in answers not connected, the licence
// check always refuses, and scheduled notifications are only recorded and logged.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PlatformServices
{
    public struct Notification
    {
        public string title;
        public string message;
        public int secondsFromNow;
    }

    public static readonly List<Notification> ScheduledNotifications = new List<Notification>();

    static PlatformServices()
    {
        EngineLoop.ResetAll += () => ScheduledNotifications.Clear();
    }

    public static void SignIn(Action<bool> onResult)
    {
        Debug.Log("[Platform] game service sign-in: not connected");
        onResult(false);
    }

    public static void CheckLicense(Action<AN_LicenseStatusCode, AN_LicenseErrorCode> onResult)
    {
        Debug.Log("[Platform] licence check: " + AN_LicenseStatusCode.NOT_LICENSED);
        onResult(AN_LicenseStatusCode.NOT_LICENSED, AN_LicenseErrorCode.ERROR_NONE);
    }

    public static void ScheduleNotification(string title, string message, int secondsFromNow)
    {
        Debug.Log("[Platform] notification in " + secondsFromNow + " s: " + title + ": " + message);
        ScheduledNotifications.Add(new Notification { title = title, message = message, secondsFromNow = secondsFromNow });
    }

    public static void CancelAllNotifications()
    {
        ScheduledNotifications.Clear();
    }
}
