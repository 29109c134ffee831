/*
 * A coin panel for a time-limited pack. While enabled, it shows a countdown refreshed every half
 * second. A click confirms the parent shop popup and opens the rookie-pack popup instead of buying
 * directly.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RookiePackPanel : PurchaseCoinPanel
{
    public Text timerText;

    protected override void OnDisable()
    {
        // This stops the repeating refresh started in OnEnable, so re-enabling does not stack
        // timers.
        CancelInvoke();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        RefreshTimerText();
        InvokeRepeating("RefreshTimerText", 0.5f, 0.5f);
    }

    private void OnCancelEvent()
    {
        // This is the rookie-pack popup's cancel handler, and it reopens the cash shop popup.
        GlobalUi.Instance.globalPopup.ShowCashShopPopupPanel(null, null);
    }

    private void RefreshTimerText()
    {
        TimeSpan remainTime = Utils.GetRemainTime(Global.Instance.rookiePackStartTime, GameData.Instance.m_etcInfo.rookiePackPeriod);
        // The cast truncates the time, so 0.7 seconds left counts as 0 and shows "00:00:00".
        if ((int)remainTime.TotalSeconds <= 0)
        {
            timerText.text = "00:00:00";
        }
        else
        {
            timerText.text = Utils.TimeSpanToStringHHMMSS(remainTime);
        }
    }

    protected override void OnPurchaseEvent()
    {
        m_CashShopPopupPanel.OnConfirmEvent();
        GlobalUi.Instance.globalPopup.ShowRookiePackPopupPanel(false, null, this.OnCancelEvent);
    }
}
