/*
 * Holds a popup controller and popup panels. It shows a normal popup by wrapping one line of text
 * and optional confirm and cancel callbacks in a PopupInfo and queuing it on the controller.
 */
using UnityEngine;

public class BonusGamePopupManager : MonoBehaviour
{
    [Header("Popup Controllers")]
    [Space]
    public PopupController popupController;

    [Header("Popups")]
    [Space]
    public GameResultHelmetPopupPanel gameResultHelmetPopup;
    public GameResultLevelUpPopupPanel gameResultLevelUpPopup;
    public NormalPopupPanel normalPopup;

    public void Init()
    {
        this.popupController.Init();
    }

    public void ShowUpperNormalPopup(string text, BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null, BasePopup.OnCancelCallbackEvent cancelCallbackFunction = null)
    {
        // The text goes in as a one-element array, and callbacks left at null are passed on to
        // PopupInfo as null.
        PopupInfo popupInfo = new PopupInfo(this.normalPopup, new string[] { text }, confirmCallbackFunction, cancelCallbackFunction);
        this.popupController.AddPopup(popupInfo);
    }
}
