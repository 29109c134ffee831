using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// The game's analytics events (funnel, economy, progression, challenge, activity, purchase),
/// held by GlobalUi. Each one goes out as an analytics custom event named "nx_" plus its kind,
/// with its values as parameters. Events raised before Init are kept and sent by Init, in order.
/// </summary>
public class Spectrum : MonoBehaviour
{
    private bool m_IsInitialized;
    private readonly List<KeyValuePair<string, Dictionary<string, object>>> m_PendingEvents = new List<KeyValuePair<string, Dictionary<string, object>>>();

    public void Init()
    {
        if (m_IsInitialized)
        {
            return;
        }
        m_IsInitialized = true;
        foreach (KeyValuePair<string, Dictionary<string, object>> pending in m_PendingEvents)
        {
            Analytics.CustomEvent(pending.Key, pending.Value);
        }
        m_PendingEvents.Clear();
    }

    /// <summary>
    /// A step of the first-time user flow, such as "nx_ftue_start" or "tutorial_end".
    /// </summary>
    public void FunnelEvent(string step)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("step", step);
        Send("nx_funnel", parameters);
    }

    /// <summary>
    /// Currency gained: amount of currency, and the balance after it.
    /// </summary>
    public void EconomySourceEvent(string context, string action, string itemId, string currency, int amount, int balance)
    {
        Dictionary<string, object> parameters = NewEconomyParameters(context, action, itemId, currency, amount);
        parameters.Add("balance", balance);
        Send("nx_economy_source", parameters);
    }

    /// <summary>
    /// Currency spent.
    /// </summary>
    public void EconomySinkEvent(string context, string action, string itemId, string currency, int amount)
    {
        Send("nx_economy_sink", NewEconomyParameters(context, action, itemId, currency, amount));
    }

    /// <summary>
    /// Platinum coins spent, paidAmount of them bought ones (what Global.DecreasePlatinumCoin
    /// returns) and the rest free ones: one sink per kind that was spent.
    /// </summary>
    public void EconomySinkEvent_FreeAndPaidCoin(string context, string action, string itemId, int amount, int paidAmount)
    {
        int freeAmount = amount - paidAmount;
        if (freeAmount > 0)
        {
            EconomySinkEvent(context, action, itemId, "blue_coin_free", freeAmount);
        }
        if (paidAmount > 0)
        {
            EconomySinkEvent(context, action, itemId, "blue_coin_paid", paidAmount);
        }
    }

    /// <summary>
    /// Progress in a track ("nx_core" for the account level, "campaign" for cleared stages): the
    /// experience gained and held, and the levels gained and reached.
    /// </summary>
    public void ProgressionEvent(string track, int gainedExp, int exp, int gainedLevel, int level)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("track", track);
        parameters.Add("gained_exp", gainedExp);
        parameters.Add("exp", exp);
        parameters.Add("gained_level", gainedLevel);
        parameters.Add("level", level);
        Send("nx_progression", parameters);
    }

    /// <summary>
    /// The end of a stage or boss rush: its value (missions newly cleared, or the boss rush level)
    /// and whether it was won (1) or lost (0).
    /// </summary>
    public void ChallengeEvent(string context, string action, string challengeId, int value, int success)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("context", context);
        parameters.Add("action", action);
        parameters.Add("challenge_id", challengeId);
        parameters.Add("value", value);
        parameters.Add("success", success);
        Send("nx_challenge", parameters);
    }

    public void ActivityEvent(string context, string action, string detail)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("context", context);
        parameters.Add("action", action);
        parameters.Add("detail", detail);
        Send("nx_activity", parameters);
    }

    public void PurchaseEvent(string transactionId, string productId)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("transaction_id", transactionId);
        parameters.Add("product_id", productId);
        Send("nx_purchase", parameters);
    }

    private static Dictionary<string, object> NewEconomyParameters(string context, string action, string itemId, string currency, int amount)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("context", context);
        parameters.Add("action", action);
        parameters.Add("item_id", itemId);
        parameters.Add("currency", currency);
        parameters.Add("amount", amount);
        return parameters;
    }

    private void Send(string eventName, Dictionary<string, object> parameters)
    {
        if (!m_IsInitialized)
        {
            m_PendingEvents.Add(new KeyValuePair<string, Dictionary<string, object>>(eventName, parameters));
            return;
        }
        Analytics.CustomEvent(eventName, parameters);
    }
}
