/*
 * Coin-shop panel for the cobra pack that shows a countdown, refreshed every half second while
 * enabled. Buying closes the cash shop and opens the cobra pack popup, and cancelling that popup
 * reopens the cash shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class CobraPackPanel : PurchaseCoinPanel {
    public Text             timerText;

    protected override void OnPurchaseEvent() {
        m_CashShopPopupPanel.OnConfirmEvent();

        GlobalUi.Instance.globalPopup.ShowCobraPackPopupPanel(false, null, OnCancelEvent);
    }

    protected override void OnDisable() {
        CancelInvoke();
    }

    private void OnCancelEvent() {
        GlobalUi.Instance.globalPopup.ShowCashShopPopupPanel(null, null);
    }

    protected override void OnEnable() {
        base.OnEnable();

        RefreshTimerText();
        // Invoked by method name, so renaming RefreshTimerText silently stops the repeats;
        // OnDisable cancels them.
        InvokeRepeating("RefreshTimerText", 0.5F, 0.5F);
    }

    private void RefreshTimerText() {
        System.TimeSpan diff = Utils.GetRemainTime(Global.Instance.cobraPackStartTime, GameData.Instance.m_etcInfo.cobraPackPeriod);

        // Expired or negative time is shown as zeros rather than as a negative span.
        if ((int)diff.TotalSeconds <= 0) {
            timerText.text = "00:00:00";
        } else {
            timerText.text = Utils.TimeSpanToStringHHMMSS(diff);
        }
    }
}
