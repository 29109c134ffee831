/// <summary>
/// Static calls for dismissing an alert and for showing rate, message and yes/no dialogs with
/// caller-supplied texts; every body here is empty, so the calls have no effect.
/// </summary>
public class NativeDialogs
{
	public static void dismissCurrentAlert()
	{
	}

	public static void showRateUsPopUp(string title, string message, string rate, string remind, string declined)
	{
	}

	public static void showMessage(string title, string message, string ok)
	{
	}

	public static void showDialog(string title, string message, string yes, string no)
	{
	}
}
