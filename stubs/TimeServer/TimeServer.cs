// Stand-in for the game's time server: answers a GET on this machine with this machine's clock.
using System;
using System.Globalization;
using System.Net;
using System.Threading;

/// <summary>
/// Listens at the address of the setting GAME_TIME_SERVER_URL (default
/// http://127.0.0.1:47800/time, the default UnbiasedTime asks) and answers a GET of that path with
/// {"time":N}, N being this machine's clock in milliseconds since 1970-01-01 UTC, plus Skew.
/// Other paths get 404. The player and the tests call Start and Stop.
/// </summary>
public static class TimeServer
{
    public const string UrlSetting = "GAME_TIME_SERVER_URL";
    public const string DefaultUrl = "http://127.0.0.1:47800/time";

    private static readonly LoopbackServer s_Server = new LoopbackServer("TimeServer", UrlSetting, DefaultUrl, Answer);
    private static long s_SkewTicks;

    /// <summary>
    /// The address asked for the time, from the setting.
    /// </summary>
    public static string Url
    {
        get { return s_Server.Url; }
    }

    /// <summary>
    /// Added to the machine's clock in each answer, so a test can play a server whose clock
    /// differs from the device's. Zero until set, and again after Stop.
    /// </summary>
    public static TimeSpan Skew
    {
        get { return new TimeSpan(Interlocked.Read(ref s_SkewTicks)); }
        set { Interlocked.Exchange(ref s_SkewTicks, value.Ticks); }
    }

    public static bool IsRunning
    {
        get { return s_Server.IsRunning; }
    }

    /// <summary>
    /// Starts listening (see LoopbackServer.Start).
    /// </summary>
    public static void Start()
    {
        s_Server.Start();
    }

    /// <summary>
    /// Stops listening and sets Skew back to zero.
    /// </summary>
    public static void Stop()
    {
        s_Server.Stop();
        Skew = TimeSpan.Zero;
    }

    private static string Answer(HttpListenerRequest request, string path, out int status)
    {
        if (request.HttpMethod == "GET" && request.Url.AbsolutePath == path)
        {
            status = 200;
            long milliseconds = DateTimeOffset.UtcNow.Add(Skew).ToUnixTimeMilliseconds();
            return "{\"time\":" + milliseconds.ToString(CultureInfo.InvariantCulture) + "}";
        }
        status = 404;
        return "{\"error\":\"not found\"}";
    }
}
