/// <summary>
/// Static pass-through that hands the text and duration unchanged to
/// AN_NotificationProxy.ShowToastNotification.
/// </summary>
public class ToastNotifier
{
	public static void ShowToastNotification(string text, int duration)
	{
		AN_NotificationProxy.ShowToastNotification(text, duration);
	}
}
