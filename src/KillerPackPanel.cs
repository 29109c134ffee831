using UnityEngine;

public class KillerPackPanel : PurchaseCoinPanel
{
    private void OnCancelEvent()
    {
        GlobalUi.Instance.globalPopup.ShowCashShopPopupPanel();
    }

    /// <summary>
    /// Runs the base confirm step first, then opens the pack popup with cancel wired back to the
    /// cash shop.
    /// </summary>
    protected override void OnPurchaseEvent()
    {
        base.OnConfirmEvent();
        GlobalUi.Instance.globalPopup.ShowKillerPackPopupPanel(false, null, OnCancelEvent);
    }
}
