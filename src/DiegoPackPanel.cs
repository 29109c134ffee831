/*
 * Countdown panel for the diego pack built on PurchaseCoinPanel. While enabled it refreshes the
 * remaining time every half second, and buying swaps the cash shop for the diego pack popup, whose
 * cancel returns to the shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiegoPackPanel : PurchaseCoinPanel {
    public Text         timerText;

    private void RefreshTimerText() {
        System.TimeSpan diff = Utils.GetRemainTime(Global.Instance.diegoPackStartTime, GameData.Instance.m_etcInfo.diegoPackPeriod);

        // Once the period has passed the timer stays at zeros rather than showing a negative time.
        if ((int)diff.TotalSeconds <= 0) {
            timerText.text = "00:00:00";
        } else {
            timerText.text = Utils.TimeSpanToStringHHMMSS(diff);
        }
    }

    private void OnCancelEvent() {
        GlobalUi.Instance.globalPopup.ShowCashShopPopupPanel(null, null);
    }

    protected override void OnDisable() {
        CancelInvoke();
    }

    protected override void OnPurchaseEvent() {
        m_CashShopPopupPanel.OnConfirmEvent();
        GlobalUi.Instance.globalPopup.ShowDiegoPackPopupPanel(false, null, OnCancelEvent);
    }

    protected override void OnEnable() {
        base.OnEnable();

        RefreshTimerText();
        // Invoked by method name, so renaming RefreshTimerText silently stops updates;
        // CancelInvoke in OnDisable stops them.
        InvokeRepeating("RefreshTimerText", 0.5F, 0.5F);
    }
}
