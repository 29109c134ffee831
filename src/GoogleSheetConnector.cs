/*
 * Sends one row of gameplay statistics to a spreadsheet web service as an HTTP GET whose query
 * string carries the values. Log checks the settings, the device type and whether the object is
 * active. It then reads the device id, model and version string. For StageFirstClear it also reads
 * stage and counter values from Global.Instance. It hands all sixteen strings to the SendData
 * coroutine, which builds the URL, polls the request each frame until it finishes or maxWaitTime
 * passes, and then reads the reply text.
 */
using UnityEngine;
using System.Collections;

public class GoogleSheetConnector : MonoBehaviour {
    public string webServiceUrl = string.Empty;
    public string spreadsheetId = string.Empty;
    public string password = string.Empty;
    /// <summary>
    /// Seconds SendData waits before giving up; it counts unscaled time, so a paused game with
    /// timeScale 0 still times out.
    /// </summary>
    public float maxWaitTime = 10f;
    public string statisticsWorksheetName = "Statistics";
    public bool saveToGS = true;
    /// <summary>
    /// Returns without sending when saveToGS is off, when the URL or spreadsheet id is empty, or on
    /// any device that is not Handheld, so desktop and editor runs never send.
    /// </summary>
    public void Log(LogType logType, string param1 = "")
    {
        if (!this.saveToGS) return;

        if (this.webServiceUrl == string.Empty || this.spreadsheetId == string.Empty) return;

        if (SystemInfo.deviceType != DeviceType.Handheld) return;

        // Sending happens only while this object is active; an inactive object returns here before
        // any data is read.
        if (!this.gameObject.activeInHierarchy) return;
        
        string val1 = SystemInfo.deviceUniqueIdentifier;
        string val2 = SystemInfo.deviceModel;
        string val3 = Utils.GetVersionInfoString(false);
        // Fields val4 to val16 start empty, so any LogType other than StageFirstClear sends blank
        // values for them.
        string val4 = string.Empty;
        string val5 = string.Empty;
        string val6 = string.Empty;
        string val7 = string.Empty;
        string val8 = string.Empty;
        string val9 = string.Empty;
        string val10 = string.Empty;
        string val11 = string.Empty;
        string val12 = string.Empty;
        string val13 = string.Empty;
        string val14 = string.Empty;
        string val15 = string.Empty;
        string val16 = string.Empty;

        if (logType == LogType.StageFirstClear)
        {
            string stageName = Utils.GetChapterAndFloorName(Global.Instance.stageId);
            // Integer division truncates, so a total of 125999 becomes 125.
            long playTimeSec = Global.Instance.totalPlayTime / 1000;
            // Each counter is looked up by its exact key string.
            int reviveCount = Global.Instance.GetLogCount("Revive");
            int retryCount = Global.Instance.GetLogCount("Retry");
            int useFuelCount = Global.Instance.GetLogCount("UseFuel");
            int useGoldCount = Global.Instance.GetLogCount("UseGold");
            int buySchematicCount = Global.Instance.GetLogCount("BuytSchematic");
            int buyWeaponCount = Global.Instance.GetLogCount("BuyWeapon");
            int upgradeWeaponCount = Global.Instance.GetLogCount("UpgradeWeapon");
            int haveWeaponCount = Global.Instance.GetLogCount("HaveWeapon");
            int haveHelmetCount = Global.Instance.GetLogCount("HaveHelmet");
            
            int acadeGameCount = Global.Instance.GetLogCount("AcadeGame");
            int achievementCount = Global.Instance.GetLogCount("Achievement");


            val4 = stageName;
            val5 = playTimeSec.ToString();
            val6 = reviveCount.ToString();
            val7 = retryCount.ToString();
            val8 = useFuelCount.ToString();
            val9 = useGoldCount.ToString();
            val10 = buySchematicCount.ToString();
            val11 = buyWeaponCount.ToString();
            val12 = upgradeWeaponCount.ToString();
            val13 = haveWeaponCount.ToString();
            val14 = haveHelmetCount.ToString();

            val15 = acadeGameCount.ToString();
            val16 = achievementCount.ToString();
        }

        // The argument order fixes which query parameter, val1 to val16, each value is sent under.
        StartCoroutine(SendData(val1, val2, val3, val4, val5, val6, val7, val8, val9, val10, val11, val12, val13, val14, val15, val16));
    }

    private IEnumerator SendData(string val1, string val2, string val3, string val4 = "", string val5 = "",
    string val6 = "", string val7 = "", string val8 = "", string val9 = "", string val10 = "",
    string val11 = "", string val12 = "", string val13 = "", string val14 = "", string val15 = "", string val16 = "")
    {
        if (!saveToGS) yield break;

        string connectionUrl = webServiceUrl + "?ssid=" + spreadsheetId + "&sheet=" + statisticsWorksheetName + "&pass=" + password +
            "&val1=" + WWW.EscapeURL(val1) + "&val2=" + WWW.EscapeURL(val2) + "&val3=" + WWW.EscapeURL(val3)
            + "&val4=" + val4 + "&val5=" + val5 + "&val6=" + val6
            + "&val7=" + val7 + "&val8=" + val8 + "&val9=" + val9
            + "&val10=" + val10 + "&val11=" + val11 + "&val12=" + val12
            + "&val13=" + val13 + "&val14=" + val14 + "&val15=" + val15 + "&val16=" + val16 + "&action=SetData";

        // Masks the password in the logged URL so the console output does not show it.
        print("connection URL: " + connectionUrl.Replace("&pass=" + password, "&pass=***"));

        WWW www = new WWW(connectionUrl);
        // Despite its name, this holds elapsed time; with maxWaitTime 10 at 60 frames per second,
        // the loop ends after about 600 frames.
        float startTime = 0f;
        while (!www.isDone)
        {
            startTime += Time.unscaledDeltaTime;
            if (startTime >= maxWaitTime)
            {
                break;
            }

            yield return null;
        }

        // A timed-out request is not done, so it skips this block; both recognized replies end the
        // coroutine just as any other reply does, and nothing is reported back to Log.
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            string ret = www.text;
            if (ret.Contains("Incorrect Password"))
            {
                yield break;
            }

            if (ret.Contains("RCVD OK"))
            {
                // 성공
                yield break;
            }
        }
    }

    /// <summary>
    /// Selects which values Log gathers; StageFirstClear is the only member.
    /// </summary>
    public enum LogType
    {
        StageFirstClear,
    }
}
