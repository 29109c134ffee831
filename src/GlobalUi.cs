/*
 * Provides a lazily created singleton that persists across scene loads and gives access to shared
 * services and UI. It also resets localized text components once after a language change.
 */
using UnityEngine;

public class GlobalUi : MonoBehaviour
{
    private static GlobalUi instanceField;
    /// <summary>
    /// On first access, loads the Singletons/GlobalUi prefab from Resources, instantiates it, keeps
    /// it across scene loads and renames it. Later calls return the cached component.
    /// </summary>
    public static GlobalUi Instance
    {
        get
        {
            if (instanceField != null)
                return instanceField;

            var prefab = Resources.Load<GameObject>("Singletons/GlobalUi");
            instanceField = Instantiate(prefab).GetComponent<GlobalUi>();
            DontDestroyOnLoad(instanceField.gameObject);
            instanceField.gameObject.name = "(self singleton)" + instanceField.gameObject.name;

            return instanceField;
        }
    }

    public SceneLoader sceneLoader;
    public GlobalPopup globalPopup;
    public GoogleSheetConnector googleSheetConnector;
    public AchievementAlarmPanel achievementAlarmPanel;
    public Spectrum spectrum;
    public AdjustSDK adjustSdk;
    public FyberSDK fyberSdk;
    public UnityInAppPurchasing unityInAppPurchasing;
    public Sprite[] cashProductIconArray;

    bool isLanguageChange;

    public void LanguageChanged()
    {
        isLanguageChange = true;
    }

    /// <summary>
    /// Resets every UiTextConverter and TextFontChanger under this object, inactive ones included,
    /// but only if LanguageChanged was called since the last reset. It then clears the flag.
    /// </summary>
    public void TitleSceneLoaded()
    {
        if (!isLanguageChange)
            return;

        foreach (var textFontChanger in gameObject.GetComponentsInChildren<UiTextConverter>(true))
            textFontChanger.Reset();

        foreach (var textFontChanger in gameObject.GetComponentsInChildren<TextFontChanger>(true))
            textFontChanger.Reset();

        isLanguageChange = false;
    }
}
