using UnityEngine;

public class KillerPackPanel : PurchaseCoinPanel
{
    private void OnCancelEvent()
    {
        GlobalUi.Instance.globalPopup.ShowCashShopPopupPanel();
    }

    /// <summary>
    /// Confirms (closes) the parent cash shop popup first, then opens the pack popup with cancel
    /// wired back to the cash shop.
    /// </summary>
    protected override void OnPurchaseEvent()
    {
        m_CashShopPopupPanel.OnConfirmEvent();
        GlobalUi.Instance.globalPopup.ShowKillerPackPopupPanel(false, null, OnCancelEvent);
    }
}
