using System;
using System.Collections;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// A clock that changing the device time cannot fool: the device clock plus the offset the game's
/// time server gave in its last answer. Made on first use and kept across scenes; it asks the
/// server once when made, and again on ConnectTimeServer or GetTimeAndVersion.
/// </summary>
public class UnbiasedTime : MonoBehaviour
{
    /// <summary>
    /// The time server's address is this one setting: the environment variable below, or the
    /// default, which points at this machine. The server answers a GET with JSON whose "time" is
    /// its clock in milliseconds since 1970-01-01 UTC.
    /// </summary>
    private const string k_TimeServerUrlSetting = "GAME_TIME_SERVER_URL";
    private const string k_DefaultTimeServerUrl = "http://127.0.0.1:47800/time";

    private static readonly DateTime k_Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    private static UnbiasedTime instance;

    public static UnbiasedTime Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject timeObject = new GameObject("UnbiasedTime");
                instance = timeObject.AddComponent<UnbiasedTime>();
                DontDestroyOnLoad(timeObject);
            }
            return instance;
        }
    }

    /// <summary>
    /// Server time minus device time, in milliseconds, from the last answer. Null until the
    /// server has answered once, which callers take as "no network".
    /// </summary>
    public long? ntpTimeOffset;

    void Awake()
    {
        GetTimeAndVersion();
    }

    public DateTime UtcNow()
    {
        return DateTime.UtcNow.AddMilliseconds(ntpTimeOffset ?? 0L);
    }

    public DateTime Now()
    {
        return UtcNow().ToLocalTime();
    }

    /// <summary>
    /// Asks the server again in the background, with no one waiting for the answer.
    /// </summary>
    public void GetTimeAndVersion()
    {
        StartCoroutine(ConnectTimeServer(null));
    }

    /// <summary>
    /// Asks the time server and passes true to onResult when it answered with a time; the offset
    /// is then set from the answer, taking the server's clock as read halfway through the
    /// request. With no answer, or an answer without a time, onResult gets false and the offset
    /// stays as it was.
    /// </summary>
    public IEnumerator ConnectTimeServer(Action<bool> onResult)
    {
        DateTime requestedAt = DateTime.UtcNow;
        WWW www = new WWW(GetTimeServerUrl());
        yield return www;

        bool succeed = false;
        long serverMilliseconds;
        if (string.IsNullOrEmpty(www.error) && TryReadServerTime(www.text, out serverMilliseconds))
        {
            DateTime answeredAt = DateTime.UtcNow;
            DateTime deviceTimeAtServer = requestedAt.AddTicks((answeredAt - requestedAt).Ticks / 2);
            ntpTimeOffset = serverMilliseconds - (long)(deviceTimeAtServer - k_Epoch).TotalMilliseconds;
            succeed = true;
        }
        else
        {
            Debug.Log("[UnbiasedTime] No time from the server: " + (string.IsNullOrEmpty(www.error) ? www.text : www.error));
        }
        www.Dispose();

        if (onResult != null)
        {
            onResult(succeed);
        }
    }

    private static string GetTimeServerUrl()
    {
        string url = Environment.GetEnvironmentVariable(k_TimeServerUrlSetting);
        return string.IsNullOrEmpty(url) ? k_DefaultTimeServerUrl : url;
    }

    private static bool TryReadServerTime(string answer, out long serverMilliseconds)
    {
        serverMilliseconds = 0L;
        if (string.IsNullOrEmpty(answer))
        {
            return false;
        }
        try
        {
            JToken time = JObject.Parse(answer)["time"];
            if (time == null || time.Type != JTokenType.Integer)
            {
                return false;
            }
            serverMilliseconds = time.Value<long>();
            return true;
        }
        catch (Newtonsoft.Json.JsonException)
        {
            return false;
        }
    }
}
