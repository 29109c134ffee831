// Stand-in for MNAndroidDialogTheme (Stan's Assets Mobile Native Popups): the Android theme of native popups (the type of MNP_PlatformSettings.AndroidDialogTheme).
public enum MNAndroidDialogTheme
{
    ThemeDeviceDefaultDark
}
