/*
 * Pause popup: enabling it pauses sound effects, lowers music to 0.3, resets the stage joystick
 * when a stage exists and routes the back key to resume. Disabling it undoes the sound and
 * back-key changes only when resumeTypeForEvent is true. Resume and replay set that flag, while
 * the main-menu and exit paths clear it, so leaving the stage skips the restore.
 */
using UnityEngine;

public class PausePopupPanel : MonoBehaviour
{
    void OnEnable()
    {
        SoundManager.Instance.PauseAllEffect();
        SoundManager.Instance.SetMusicVolume(0.3f);

        if (SceneSingleton<StageManager>.hasInstance)
        {
            SceneSingleton<StageManager>.Instance.floatingJoystick.Reset();
        }

        ApplicationManager.Instance.SetBackKeyEvent(OnResumeButtonClick);
    }

    /// <summary>
    /// Defaults to false, so a disable with no button handled first skips the restore.
    /// </summary>
    private bool resumeTypeForEvent;
    void OnDisable()
    {
        if (resumeTypeForEvent == false)
            return;

        SoundManager.Instance.PlayAllEffect();
        SoundManager.Instance.SetMusicVolume(1f);

        ApplicationManager.Instance.CancelBackKeyEvent(OnResumeButtonClick);
    }

    public void OnMainMenuButtonClick()
    {
        // Only opens a confirmation popup, with GotoMainMenu passed as its callback.
        SceneSingleton<StagePopupManager>.Instance.ShowNormalPopup(GameData.Instance.texts["PausePopup_MainMenuMention"], false, GotoMainMenu, null);
    }
    void GotoMainMenu()
    {
        resumeTypeForEvent = false;

        var playerObject = SceneSingleton<StageManager>.Instance.playerObject.GetComponent<Player>();
        // Makes both the player and the enemy invincible before the scene change is requested.
        playerObject.invincible = true;
        SceneSingleton<StageManager>.Instance.enemy.invincible = true;
        SceneSingleton<StageManager>.Instance.OnGotoMainMenu();
    }

    public void OnReplayButtonClick()
    {
        // Replay does nothing in boss-rush mode.
        if (Global.Instance.isBossRushMode)
            return;

        resumeTypeForEvent = true;
        SceneSingleton<StagePopupManager>.Instance.ShowNormalPopup(GameData.Instance.texts["PausePopup_ReplayMention"], false, SceneSingleton<StageManager>.Instance.OnRetry, null);
    }

    public void OnResumeButtonClick()
    {
        resumeTypeForEvent = true;
        SceneSingleton<StageManager>.Instance.OnResumeButtonClick();
    }

    public void OnExitGame()
    {
        // The flag is cleared before the native dialog opens, so the restore in OnDisable is
        // skipped.
        resumeTypeForEvent = false;
        NativeManager.Instance.ShowDialogPopup(GameData.Instance.texts["Popup_Title_ExitGame"], GameData.Instance.texts["Popup_ExitGameMessage"], QuitGame, null);
    }

    void QuitGame()
    {
        ApplicationManager.Instance.QuitGame();
    }
}
