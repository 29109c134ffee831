// Stand-in for IOSNotificationController (Stan's Assets iOS Native): local notifications; a scheduled one is logged and never delivered.
using UnityEngine;

public class IOSNotificationController : ISN_Singleton<IOSNotificationController>
{
    // The game passes its own LocalNotification class (declared in the game, which this library cannot name), so it is taken as object.
    public void ScheduleNotification(object notification)
    {
        Debug.Log("[iOS Native] local notification scheduled (not delivered): " + notification);
    }
}
