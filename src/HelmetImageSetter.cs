/*
 * Sets the attached Image to the player's idle down-left helmet sprite, taken from the gameplay or
 * main-menu loader depending on the current scene name.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class HelmetImageSetter : MonoBehaviour
{
    private Image image_;

    private void Awake()
    {
        image_ = GetComponent<Image>();
    }

    public void Init()
    {
        if (GlobalUi.Instance.sceneLoader.currentSceneName == "GamePlay")
        {
            image_.sprite =
                SceneSingleton<StageLoadManager>.Instance.playerHelmetLateUpdater.GetSprite("Idle_DownLeft");
        }
        else if (GlobalUi.Instance.sceneLoader.currentSceneName == "MainMenu")
        {
            image_.sprite =
                SceneSingleton<MainMenuLoadManager>.Instance.GetSprite("Player/Helmets/", "Idle_DownLeft");
        }

        // Runs in every case, even when neither scene name matched and the sprite was left
        // unchanged.
        GetComponent<AtlasPivotToPositionOnce>().Init();
    }
}
