/// <summary>
/// Shows and hides the native Android preloader, passing the dialog theme from
/// MNP_PlatformSettings.Instance when showing it.
/// </summary>
public class AndroidPreloader {
    public static void ShowPreloader(string title, string message) {
        MNAndroidNative.ShowPreloader(title, message, MNP_PlatformSettings.Instance.AndroidDialogTheme);
    }

    public static void HidePreloader() {
        MNAndroidNative.HidePreloader();
    }
}
