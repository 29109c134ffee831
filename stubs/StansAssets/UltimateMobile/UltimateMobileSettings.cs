// Stand-in for UltimateMobileSettings (Ultimate Mobile): the plug-in's settings asset, made on first use with its defaults (Android uses Google Play, not Amazon).
using UnityEngine;

public class UltimateMobileSettings : ScriptableObject
{
    public UM_PlatformDependencies PlatformEngine = UM_PlatformDependencies.Android;

    private static UltimateMobileSettings _instance;

    public static UltimateMobileSettings Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = ScriptableObject.CreateInstance<UltimateMobileSettings>();
            }

            return _instance;
        }
    }
}
