/*
 * Drives a cloud save popup. Its buttons run a manual cloud save or load, and its auto-save toggle
 * mirrors Global.Instance.isAutoCloudSave. The auto-save area is dimmed and ignores clicks while
 * the platform service is not ready. While enabled, the popup listens for connect and disconnect
 * events to recompute that state. Turning auto-save off needs confirmation first, and
 * blockToggleEvent stops code-driven toggle changes from re-entering the handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class SavePopupPanel : BasePopup
{
    public Toggle autoSaveToggle;
    public CanvasGroup autoSaveCanvasGroup;

    bool blockToggleEvent;

    public void OnCloudLoad()
    {
        NativeManager.Instance.LoadDataFromCloud_InMenu();
    }

    void OnEnable()
    {
        NativeManager.ActionGameServiceConnected += ActionGameServiceConnected;
        NativeManager.ActionGameServiceDisconnected += ActionGameServiceDisconnected;
    }

    void OnDisable()
    {
        // Unsubscribes only while a NativeManager instance exists, so disabling never reaches for
        // a missing Instance.
        if (NativeManager.hasIntance)
        {
            NativeManager.ActionGameServiceConnected -= ActionGameServiceConnected;
            NativeManager.ActionGameServiceDisconnected -= ActionGameServiceDisconnected;
        }
    }

    public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
    {
        base.Init(confirmCallbackFunction, cancelCallbackFunction, values);
        ResetAutoSaveMenuActive();
        SetToggle();
    }

    void ActionGameServiceConnected()
    {
        ResetAutoSaveMenuActive();
    }

    void ResetAutoSaveMenuActive()
    {
        // On Android, the area dims when the game service is not connected. On iPhone, it dims
        // when iCloud is not initialized or the user ID equals the device ID. On any other
        // platform, it is never dimmed.
        if ((Application.platform == RuntimePlatform.Android && !NativeManager.Instance.IsGameServiceConnected()) ||
           (Application.platform == RuntimePlatform.IPhonePlayer && (!NativeManager.Instance.iCloudInitialized || NativeManager.Instance.IsUserIdSameDeviceId())))
        {
            autoSaveCanvasGroup.alpha = 0.15f;
            autoSaveCanvasGroup.blocksRaycasts = false;
        }
        else
        {
            autoSaveCanvasGroup.alpha = 1f;
            autoSaveCanvasGroup.blocksRaycasts = true;
        }
    }

    void OnAutoSaveOffSelected()
    {
        Global.Instance.isAutoCloudSave = autoSaveToggle.isOn;
        Global.Instance.SaveOptions();
    }

    void SetToggle()
    {
        // Setting isOn fires the toggle's value-changed event. The flag makes OnToggleAutoSave
        // return early, so syncing the toggle is not treated as a user choice.
        blockToggleEvent = true;

        if (autoSaveToggle != null)
        {
            if (autoSaveToggle.isOn != Global.Instance.isAutoCloudSave)
            {
                autoSaveToggle.isOn = Global.Instance.isAutoCloudSave;
            }
        }

        blockToggleEvent = false;
    }

    public void OnCloudSave()
    {
        NativeManager.Instance.SaveDataToCloud_Manual();
    }

    void ActionGameServiceDisconnected()
    {
        ResetAutoSaveMenuActive();
    }

    public void OnToggleAutoSave()
    {
        if (blockToggleEvent)
        {
            return;
        }

        // Switching off only takes effect after the user accepts, through OnAutoSaveOffSelected.
        // Switching on is stored at once.
        if (autoSaveToggle.isOn == false)
        {    
            //0. Show accept popup
            SceneSingleton<MainMenuPopupManager>.Instance.ShowUpperNormalPopup(
                GameData.Instance.texts["MainUI_CloudPopup"],
                false,
                OnAutoSaveOffSelected,
                OnAutoSaveOffCancel);
        }
        else
        {
            Global.Instance.isAutoCloudSave = autoSaveToggle.isOn;
            Global.Instance.SaveOptions();
        }
    }

    void OnAutoSaveOffCancel()
    {
        // Turns the toggle back on with the handler blocked, so no save runs. The stored option
        // was never changed.
        blockToggleEvent = true;
        autoSaveToggle.isOn = true;
        blockToggleEvent = false;
    }
}
