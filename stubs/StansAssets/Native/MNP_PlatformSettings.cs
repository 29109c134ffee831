// Stand-in for MNP_PlatformSettings (Stan's Assets Mobile Native Popups): the plug-in's settings asset, made on first use with its defaults.
using UnityEngine;

public class MNP_PlatformSettings : ScriptableObject
{
    public MNAndroidDialogTheme AndroidDialogTheme = MNAndroidDialogTheme.ThemeDeviceDefaultDark;

    private static MNP_PlatformSettings _instance;

    public static MNP_PlatformSettings Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = ScriptableObject.CreateInstance<MNP_PlatformSettings>();
            }

            return _instance;
        }
    }
}
