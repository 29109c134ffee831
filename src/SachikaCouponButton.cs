/*
 * Locks the coupon tab button until the normal-area stage named below has been cleared at least
 * once. While locked, a click shows a popup instead of running the base click.
 */
using UnityEngine;

public class SachikaCouponButton : HorizontalButton
{
    public GameObject    lockImage;
    private bool         lockThisButton;
    private const string normalAreaStageName = "ElectricSoldiers_V2";

    #region MonoBehaviourFunc
    void OnEnable()
    {
        // Rechecked on every enable, so the lock lifts the next time the button becomes active
        // after a clear.
        lockThisButton = (Global.Instance.GetStageTotalClearCount(normalAreaStageName) <= 0);
        lockImage.SetActive(lockThisButton);
    }
    #endregion

    #region EventFunc
    public override void OnButtonClick()
    {
        if(lockThisButton == true)
        {
            SceneSingleton<MainMenuPopupManager>.Instance.ShowUpperNormalPopup(GameData.Instance.texts["Popup_CanOpenAfterNormalMode"]);
            return;
        }

        base.OnButtonClick();
    }
    #endregion
}
