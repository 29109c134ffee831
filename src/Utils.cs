using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Static helpers shared by the whole game: 2D geometry and directions (degrees unless the name
/// says Radian), animator direction parameters, shuffles, child helpers, timers over
/// UnbiasedTime, the once-a-day popup gate, text helpers, locale, storage, web pages and the
/// receipt packet cipher.
/// </summary>
public static class Utils
{
    /// <summary>
    /// Used by IsArrived when no threshold is given; most callers pass this same value.
    /// </summary>
    private const float k_DefaultArrivedThreshold = 0.01f;

    /// <summary>
    /// The eight unit directions, counter-clockwise from right in 45 degree steps. Written out so
    /// that axis directions carry exact zeros.
    /// </summary>
    private static readonly Vector3[] k_EightDirections = new Vector3[]
    {
        new Vector3(1f, 0f, 0f),
        new Vector3(0.70710678f, 0.70710678f, 0f),
        new Vector3(0f, 1f, 0f),
        new Vector3(-0.70710678f, 0.70710678f, 0f),
        new Vector3(-1f, 0f, 0f),
        new Vector3(-0.70710678f, -0.70710678f, 0f),
        new Vector3(0f, -1f, 0f),
        new Vector3(0.70710678f, -0.70710678f, 0f),
    };

    /// <summary>
    /// PlayerPrefs key of the language the texts are loaded in, stored as the SystemLanguage value.
    /// </summary>
    private const string k_LanguagePrefsKey = "Language";

    /// <summary>
    /// Prefix of the PlayerPrefs key that holds, per popup, the day (yyyyMMdd, local) on which
    /// "do not show today" was chosen.
    /// </summary>
    private const string k_DoNotShowTodayPrefsKeyPrefix = "DoNotShowToday_";

    /// <summary>
    /// Text id prefix of the floor label; the current difficulty id completes it, as in
    /// "DifficultyFloorPrefix_Normal".
    /// </summary>
    private const string k_FloorPrefixTextId = "DifficultyFloorPrefix_";

    /// <summary>
    /// A stage id ends in "_V" and a number for each later version of the same stage, as in
    /// "Sachika_V2".
    /// </summary>
    private const string k_StageVersionMark = "_V";

    /// <summary>
    /// The receipt packet key and IV are the SHA-256 of this text: bytes 0-15 are the AES-128 key
    /// and bytes 16-31 the IV. The game names no key; the receipt server derives the same pair.
    /// </summary>
    private const string k_PacketKeySource = "receipt packet";

    #region Geometry

    public static bool IsArrived(Vector3 position, Vector3 targetPosition)
    {
        return IsArrived(position, targetPosition, k_DefaultArrivedThreshold);
    }

    /// <summary>
    /// True when the two points lie within threshold of each other in the xy plane; z is ignored,
    /// because depth only orders sprites in this game.
    /// </summary>
    public static bool IsArrived(Vector3 position, Vector3 targetPosition, float threshold)
    {
        float x = targetPosition.x - position.x;
        float y = targetPosition.y - position.y;
        return x * x + y * y <= threshold * threshold;
    }

    public static bool IsArrived(float value, float targetValue, float threshold)
    {
        return Mathf.Abs(targetValue - value) <= threshold;
    }

    public static Vector3 AngleToDirection(float degree)
    {
        return AngleRadianToDirectionVector3(degree * Mathf.Deg2Rad);
    }

    public static Vector3 AngleToDirectionVector3(float degree)
    {
        return AngleRadianToDirectionVector3(degree * Mathf.Deg2Rad);
    }

    public static Vector3 AngleRadianToDirectionVector3(float radian)
    {
        return new Vector3(Mathf.Cos(radian), Mathf.Sin(radian), 0f);
    }

    /// <summary>
    /// The angle of the direction in degrees, from -180 to 180, counter-clockwise from right.
    /// </summary>
    public static float DirectionToAngle(Vector3 direction)
    {
        return Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
    }

    public static float CalAngleDegree(Vector3 from, Vector3 to)
    {
        return DirectionToAngle(to - from);
    }

    /// <summary>
    /// A rotation about z that turns a sprite drawn facing right towards the target, plus
    /// offsetDegree.
    /// </summary>
    public static Quaternion CalAngle(Vector3 from, Vector3 to, int offsetDegree)
    {
        return Quaternion.AngleAxis(CalAngleDegree(from, to) + offsetDegree, Vector3.forward);
    }

    /// <summary>
    /// Snaps the direction to the nearest of the eight unit directions (axes and diagonals). A
    /// zero direction gives right.
    /// </summary>
    public static Vector3 FreeTo8Direction(Vector3 direction)
    {
        return k_EightDirections[GetDirectionIndex(DirectionToAngle(direction), 8)];
    }

    /// <summary>
    /// Rounds to the nearest multiple of step, halves away from zero: 337.5 with step 45 gives 360.
    /// </summary>
    public static float GetRoundToSpeicalFloat(float value, int step)
    {
        return (float)(Math.Round(value / (double)step, MidpointRounding.AwayFromZero) * step);
    }

    public static Vector3 NormalizeXY(Vector3 vector)
    {
        float length = Mathf.Sqrt(SqrMagnitudeXY(vector));
        if (length <= 0f)
        {
            return Vector3.zero;
        }
        return new Vector3(vector.x / length, vector.y / length, 0f);
    }

    public static float SqrMagnitudeXY(Vector3 vector)
    {
        return vector.x * vector.x + vector.y * vector.y;
    }

    /// <summary>
    /// Whether the point lies inside the bounds in the xy plane, edges included.
    /// </summary>
    public static bool IsInnerBounds(Bounds bounds, Vector3 position)
    {
        Vector3 min = bounds.min;
        Vector3 max = bounds.max;
        return position.x >= min.x && position.x <= max.x && position.y >= min.y && position.y <= max.y;
    }

    public static Vector3 MoveTowardsX(Vector3 position, float targetX, float maxDistanceDelta)
    {
        return new Vector3(Mathf.MoveTowards(position.x, targetX, maxDistanceDelta), position.y, position.z);
    }

    public static Vector2 RandomOnUnitCircle()
    {
        float radian = UnityEngine.Random.Range(0f, 360f) * Mathf.Deg2Rad;
        return new Vector2(Mathf.Cos(radian), Mathf.Sin(radian));
    }

    /// <summary>
    /// Maps value from the source interval onto the destination interval, clamped to it: a value
    /// at or below sourceMin gives destinationMin, at or above sourceMax gives destinationMax.
    /// The destination may run downwards. An empty source interval gives destinationMin.
    /// </summary>
    public static float MapInterval(float value, float sourceMin, float sourceMax, float destinationMin, float destinationMax)
    {
        if (sourceMax == sourceMin)
        {
            return destinationMin;
        }
        float t = (value - sourceMin) / (sourceMax - sourceMin);
        if (t < 0f)
        {
            t = 0f;
        }
        else if (t > 1f)
        {
            t = 1f;
        }
        return destinationMin + (destinationMax - destinationMin) * t;
    }

    /// <summary>
    /// Index of the nearest of count directions spaced evenly counter-clockwise from right.
    /// </summary>
    private static int GetDirectionIndex(float degree, int count)
    {
        float step = 360f / count;
        int index = (int)Math.Round(degree / step, MidpointRounding.AwayFromZero) % count;
        return index < 0 ? index + count : index;
    }

    #endregion

    #region Animator

    /// <summary>
    /// Sets the move-X/move-Y floats (MetaData.X and MetaData.Y, "MoveX" and "MoveY") to the unit
    /// direction nearest to the angle among eight.
    /// </summary>
    public static void SetAnimatorMoveXYByDegree8Direction(Animator animator, float degree)
    {
        SetAnimatorMoveXY(animator, k_EightDirections[GetDirectionIndex(degree, 8)]);
    }

    /// <summary>
    /// The same with the four axis directions only.
    /// </summary>
    public static void SetAnimatorMoveXYByDegree4Direction(Animator animator, float degree)
    {
        SetAnimatorMoveXY(animator, k_EightDirections[GetDirectionIndex(degree, 4) * 2]);
    }

    /// <summary>
    /// For a body that moves in eight directions but is drawn in four: the angle is snapped to
    /// eight directions first, and a diagonal then faces left or right, so only the straight up
    /// and down sectors face up or down.
    /// </summary>
    public static void SetAnimatorMoveXYByDegree8To4Direction(Animator animator, float degree)
    {
        Vector3 direction = k_EightDirections[GetDirectionIndex(degree, 8)];
        if (direction.x != 0f && direction.y != 0f)
        {
            direction = new Vector3(Mathf.Sign(direction.x), 0f, 0f);
        }
        SetAnimatorMoveXY(animator, direction);
    }

    private static void SetAnimatorMoveXY(Animator animator, Vector3 direction)
    {
        animator.SetFloat(MetaData.X, direction.x);
        animator.SetFloat(MetaData.Y, direction.y);
    }

    #endregion

    #region Collections

    /// <summary>
    /// Shuffles a list or an array in place (Fisher-Yates over UnityEngine.Random).
    /// </summary>
    public static void Shuffle<T>(IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    public static void ShuffleArray<T>(T[] array)
    {
        Shuffle(array);
    }

    #endregion

    #region Transform

    public static void DeactiveChildrens(Transform parent)
    {
        foreach (Transform child in parent)
        {
            child.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Destroys every child; as with any Destroy, they disappear at the end of the frame.
    /// </summary>
    public static void DestoryChildrens(Transform parent)
    {
        foreach (Transform child in parent)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Lower sprites draw in front, as SortingOrder does: y = 1.234 gives order -123.
    /// </summary>
    public static void SetSortingOrder(SpriteRenderer spriteRenderer)
    {
        spriteRenderer.sortingOrder = (int)(spriteRenderer.transform.position.y * -100f);
    }

    #endregion

    #region Time

    /// <summary>
    /// Time from startUtc to now on the unbiased clock; negative while startUtc lies ahead.
    /// </summary>
    public static TimeSpan GetElapsedTime(DateTime startUtc)
    {
        return UnbiasedTime.Instance.UtcNow() - startUtc;
    }

    /// <summary>
    /// Time left of a period of durationSeconds that began at startUtc; zero or negative once over.
    /// The period is a double so that any numeric setting of the game data can be passed.
    /// </summary>
    public static TimeSpan GetRemainTime(DateTime startUtc, double durationSeconds)
    {
        return startUtc.AddSeconds(durationSeconds) - UnbiasedTime.Instance.UtcNow();
    }

    public static string GetRemainTimeText(DateTime startUtc, double durationSeconds)
    {
        return TimeSpanToStringHHMMSS(GetRemainTime(startUtc, durationSeconds));
    }

    /// <summary>
    /// "HH:MM:SS" with the hours counted past a day (4 days 14 hours gives "110:00:00"). A
    /// negative span shows as "00:00:00".
    /// </summary>
    public static string TimeSpanToStringHHMMSS(TimeSpan timeSpan)
    {
        return TimeToStringHHMMSS((int)timeSpan.TotalSeconds, false);
    }

    /// <summary>
    /// "HH:MM:SS" of a count of seconds; with spaced the parts are joined by " : " instead, as
    /// the timers on the menu buttons show them. Negative counts show as zero.
    /// </summary>
    public static string TimeToStringHHMMSS(int seconds, bool spaced)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        string separator = spaced ? " : " : ":";
        return (seconds / 3600).ToString("00") + separator + (seconds / 60 % 60).ToString("00") + separator + (seconds % 60).ToString("00");
    }

    /// <summary>
    /// "MM:SS" with the minutes counted past an hour. Negative counts show as "00:00".
    /// </summary>
    public static string TimeToStringMMSS(int seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        return (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
    }

    /// <summary>
    /// Seconds from now (local time) to the next dayOfWeek at hour:00. On that day before the
    /// hour it is today; at or after the hour it is a week later.
    /// </summary>
    public static int RemainTimeNext(DayOfWeek dayOfWeek, int hour)
    {
        DateTime now = UnbiasedTime.Instance.Now();
        int days = ((int)dayOfWeek - (int)now.DayOfWeek + 7) % 7;
        DateTime next = now.Date.AddDays(days).AddHours(hour);
        if (next <= now)
        {
            next = next.AddDays(7);
        }
        return (int)(next - now).TotalSeconds;
    }

    /// <summary>
    /// The weekly game-mode event is open on Saturday and Sunday, local time; it closes at
    /// Monday 00:00, where GameModePanel's countdown ends.
    /// </summary>
    public static bool IsGameModeDay()
    {
        DayOfWeek day = UnbiasedTime.Instance.Now().DayOfWeek;
        return day == DayOfWeek.Saturday || day == DayOfWeek.Sunday;
    }

    /// <summary>
    /// Full years from the birth date to today.
    /// </summary>
    public static int GetAge(DateTime birth)
    {
        DateTime today = UnbiasedTime.Instance.Now().Date;
        int age = today.Year - birth.Year;
        if (birth.Date > today.AddYears(-age))
        {
            age--;
        }
        return age;
    }

    #endregion

    #region Daily popup

    /// <summary>
    /// False only when "do not show today" was chosen for this popup on the current local day.
    /// </summary>
    public static bool CanShowPopupToday(string popupKey)
    {
        return PlayerPrefs.GetInt(k_DoNotShowTodayPrefsKeyPrefix + popupKey, 0) != GetTodayNumber();
    }

    public static void SetDoNotShowPopupToday(string popupKey, bool doNotShow)
    {
        PlayerPrefs.SetInt(k_DoNotShowTodayPrefsKeyPrefix + popupKey, doNotShow ? GetTodayNumber() : 0);
    }

    /// <summary>
    /// Today's local date as the number yyyyMMdd.
    /// </summary>
    private static int GetTodayNumber()
    {
        DateTime today = UnbiasedTime.Instance.Now();
        return today.Year * 10000 + today.Month * 100 + today.Day;
    }

    #endregion

    #region Text

    /// <summary>
    /// Particle pairs of Korean: the form used after a final consonant, then the form used after
    /// a vowel. Texts write both, as "을(를)" or "를(을)", where a name is put in.
    /// </summary>
    private static readonly string[][] k_PostPositionPairs = new string[][]
    {
        new string[] { "이나", "나" },
        new string[] { "이랑", "랑" },
        new string[] { "으로", "로" },
        new string[] { "은", "는" },
        new string[] { "이", "가" },
        new string[] { "을", "를" },
        new string[] { "과", "와" },
        new string[] { "아", "야" },
    };

    /// <summary>
    /// Whether the Korean reading of each digit ends in a final consonant (영, 일, 삼, 육, 칠, 팔),
    /// and whether that final is ㄹ (일, 칠, 팔).
    /// </summary>
    private static readonly bool[] k_DigitHasFinal = new bool[] { true, true, false, true, false, false, true, true, true, false };
    private static readonly bool[] k_DigitFinalIsRieul = new bool[] { false, true, false, false, false, false, false, true, true, false };

    /// <summary>
    /// Replaces each written particle pair, as in "{0}을(를)" filled with a name, by the form
    /// the syllable before it takes: 은/는, 이/가, 을/를, 과/와, 아/야, 이나/나, 이랑/랑 and
    /// 으로/로 (로 also after ㄹ), in either order and also as "(으)로", "(이)나" or "(이)랑".
    /// Rich-text tags between the word and the particle are skipped; a word that ends in a digit
    /// is read in Korean. After any other character the pair is left as written.
    /// </summary>
    public static string SelectPostPosition(string text)
    {
        if (string.IsNullOrEmpty(text) || text.IndexOf('(') < 0)
        {
            return text;
        }
        StringBuilder result = new StringBuilder(text.Length);
        int index = 0;
        while (index < text.Length)
        {
            int length;
            string afterFinal;
            string afterVowel;
            if (index > 0 && MatchPostPosition(text, index, out length, out afterFinal, out afterVowel))
            {
                bool hasFinal;
                bool finalIsRieul;
                if (ReadFinalConsonant(result.ToString(), out hasFinal, out finalIsRieul))
                {
                    bool useVowelForm = !hasFinal || (finalIsRieul && afterFinal == "으로");
                    result.Append(useVowelForm ? afterVowel : afterFinal);
                }
                else
                {
                    result.Append(text, index, length);
                }
                index += length;
                continue;
            }
            result.Append(text[index]);
            index++;
        }
        return result.ToString();
    }

    private static bool MatchPostPosition(string text, int index, out int length, out string afterFinal, out string afterVowel)
    {
        foreach (string[] pair in k_PostPositionPairs)
        {
            afterFinal = pair[0];
            afterVowel = pair[1];
            List<string> forms = new List<string>();
            forms.Add(afterFinal + "(" + afterVowel + ")");
            forms.Add(afterVowel + "(" + afterFinal + ")");
            if (afterFinal.Length > afterVowel.Length && afterFinal.EndsWith(afterVowel, StringComparison.Ordinal))
            {
                // "(으)로": the extra syllable in brackets before the short form.
                forms.Add("(" + afterFinal.Substring(0, afterFinal.Length - afterVowel.Length) + ")" + afterVowel);
            }
            foreach (string form in forms)
            {
                if (string.CompareOrdinal(text, index, form, 0, form.Length) == 0)
                {
                    length = form.Length;
                    return true;
                }
            }
        }
        length = 0;
        afterFinal = null;
        afterVowel = null;
        return false;
    }

    /// <summary>
    /// Reads the last syllable of text before any trailing rich-text tags. False when that
    /// character is neither a Hangul syllable nor a digit.
    /// </summary>
    private static bool ReadFinalConsonant(string text, out bool hasFinal, out bool finalIsRieul)
    {
        hasFinal = false;
        finalIsRieul = false;
        int index = text.Length - 1;
        while (index >= 0 && text[index] == '>')
        {
            int tagStart = text.LastIndexOf('<', index);
            if (tagStart < 0)
            {
                return false;
            }
            index = tagStart - 1;
        }
        if (index < 0)
        {
            return false;
        }
        char last = text[index];
        if (last >= '\uAC00' && last <= '\uD7A3')
        {
            int final = (last - 0xAC00) % 28;
            hasFinal = final != 0;
            finalIsRieul = final == 8;
            return true;
        }
        if (last >= '0' && last <= '9')
        {
            hasFinal = k_DigitHasFinal[last - '0'];
            finalIsRieul = k_DigitFinalIsRieul[last - '0'];
            return true;
        }
        return false;
    }

    /// <summary>
    /// The floor label of the current difficulty, as "DifficultyFloorPrefix_Normal" text + floor.
    /// </summary>
    public static string GetFloorString(int floor)
    {
        return GetText(k_FloorPrefixTextId + Global.Instance.difficultyId) + floor;
    }

    /// <summary>
    /// Analytics label of a stage: its chapter id and its floor within the chapter, as
    /// "Chapter1_3F". A stage missing from the tables gives its id.
    /// </summary>
    public static string GetChapterAndFloorName(string stageId)
    {
        StageInfo stageInfo;
        if (!GameData.Instance.m_dicStage.TryGetValue(stageId, out stageInfo))
        {
            return stageId;
        }
        int floor = 0;
        ChapterInfo chapterInfo;
        if (stageInfo.chapterId != null && GameData.Instance.m_dicChapter.TryGetValue(stageInfo.chapterId, out chapterInfo) && chapterInfo.stage != null)
        {
            floor = Array.IndexOf(chapterInfo.stage, stageId) + 1;
        }
        return stageInfo.chapterId + "_" + floor + "F";
    }

    /// <summary>
    /// A distance in metres, whole and grouped: 1234.5 gives "1,234m".
    /// </summary>
    public static string GetDistanceString(float distance)
    {
        return Mathf.FloorToInt(distance).ToString("#,##0") + "m";
    }

    /// <summary>
    /// The mission text with its target count put in. A cleared mission is greyed, under the
    /// strike line MissionInfoBox draws.
    /// </summary>
    public static string GetMissionDescription(MissionInfo missionInfo, bool cleared)
    {
        string description = SelectPostPosition(string.Format(GetText(missionInfo.detailTextId), missionInfo.improvementValue));
        return cleared ? MetaData.GrayColor + description + MetaData.ColorEnd : description;
    }

    public static string GetHelmetEffectString(HelmetInfo helmetInfo)
    {
        return SelectPostPosition(GetText(helmetInfo.descriptionTextId));
    }

    /// <summary>
    /// The upgrade badge shows "+level" from level 1 on and is hidden at level 0.
    /// </summary>
    public static void SetWeaponUpgradeLevelText(Image levelBackground, Text levelText, int level)
    {
        bool show = level > 0;
        levelBackground.gameObject.SetActive(show);
        levelText.text = show ? "+" + level : string.Empty;
    }

    /// <summary>
    /// Strips the version suffix: "Sachika_V2" gives "Sachika". Ids without one are returned as
    /// they are.
    /// </summary>
    public static string RemoveStageVersionString(string stageId)
    {
        int mark = stageId.LastIndexOf(k_StageVersionMark, StringComparison.Ordinal);
        if (mark <= 0 || mark + k_StageVersionMark.Length == stageId.Length)
        {
            return stageId;
        }
        for (int i = mark + k_StageVersionMark.Length; i < stageId.Length; i++)
        {
            if (!char.IsDigit(stageId[i]))
            {
                return stageId;
            }
        }
        return stageId.Substring(0, mark);
    }

    /// <summary>
    /// The build version. It is read from the BuildVersion resource when the build carries one
    /// ("major.minor.revision", with withBuild also ".build" and the QA tag), and otherwise is
    /// Application.version.
    /// </summary>
    public static string GetVersionInfoString(bool withBuild)
    {
        BuildVersion buildVersion = LoadBuildVersion();
        if (buildVersion == null)
        {
            return Application.version;
        }
        string version = buildVersion.major + "." + buildVersion.minor + "." + buildVersion.revision;
        if (withBuild)
        {
            version += "." + buildVersion.build;
            if (!string.IsNullOrEmpty(buildVersion.qaVersion))
            {
                version += " " + buildVersion.qaVersion;
            }
        }
        return version;
    }

    private static BuildVersion LoadBuildVersion()
    {
        TextAsset asset = Resources.Load<TextAsset>(MetaData.BuildVersionDirectory);
        if (asset == null || string.IsNullOrEmpty(asset.text))
        {
            return null;
        }
        return Newtonsoft.Json.JsonConvert.DeserializeObject<BuildVersion>(asset.text);
    }

    /// <summary>
    /// The one place the helpers above read a text: the game's text table, by text id.
    /// </summary>
    private static string GetText(string textId)
    {
        return GameData.Instance.texts[textId];
    }

    #endregion

    #region Locale and platform

    /// <summary>
    /// The language the texts are loaded in. Until SetLanguage is called it is the device
    /// language, or English when the game has no texts in it.
    /// </summary>
    public static SystemLanguage GetLanguage()
    {
        if (PlayerPrefs.HasKey(k_LanguagePrefsKey))
        {
            return (SystemLanguage)PlayerPrefs.GetInt(k_LanguagePrefsKey);
        }
        SystemLanguage language = Application.systemLanguage;
        if (language == SystemLanguage.ChineseSimplified)
        {
            language = SystemLanguage.Chinese;
        }
        return GameData.GetGameLanguageIndex(language) < 0 ? SystemLanguage.English : language;
    }

    public static void SetLanguage(SystemLanguage language)
    {
        PlayerPrefs.SetInt(k_LanguagePrefsKey, (int)language);
    }

    /// <summary>
    /// The device region as an ISO code such as "KR" or "JP" (RegionInfo.CurrentRegion). A device
    /// without a region setting gives "IV".
    /// </summary>
    public static string GetCountryCode()
    {
        return System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName;
    }

    public static bool ForceTouchSupported()
    {
        return NativeTouchPlugin.SupportsForceTouch();
    }

    /// <summary>
    /// Whether the drive that holds Application.persistentDataPath has at least megaBytes free.
    /// When the drive cannot be read the answer is yes, so a device is never stopped by the check
    /// itself.
    /// </summary>
    public static bool CheckEnoughSaveSpace(int megaBytes)
    {
        try
        {
            string path = Path.GetFullPath(Application.persistentDataPath);
            DriveInfo drive = null;
            foreach (DriveInfo candidate in DriveInfo.GetDrives())
            {
                string root = candidate.RootDirectory.FullName;
                bool holdsPath = path.StartsWith(root, StringComparison.Ordinal)
                    && (path.Length == root.Length || root.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal) || path[root.Length] == Path.DirectorySeparatorChar);
                if (holdsPath && (drive == null || root.Length > drive.RootDirectory.FullName.Length))
                {
                    drive = candidate;
                }
            }
            if (drive == null)
            {
                drive = new DriveInfo(Path.GetPathRoot(path));
            }
            bool enough = drive.AvailableFreeSpace >= megaBytes * 1024L * 1024L;
            if (!enough)
            {
                Debug.LogWarning("[Utils] Not enough save space: " + drive.AvailableFreeSpace + " bytes free on " + drive.RootDirectory.FullName);
            }
            return enough;
        }
        catch (Exception e)
        {
            Debug.LogWarning("[Utils] Save space unknown: " + e.Message);
            return true;
        }
    }

    #endregion

    #region Web pages

    /// <summary>
    /// Terms of service for the device region: the Korean page in Korea, the US page elsewhere.
    /// </summary>
    public static void GotoTermsOfService()
    {
        EtcInfo etcInfo = GameData.Instance.m_etcInfo;
        OpenUrl(GetCountryCode() == MetaData.CountryCodeKorea ? etcInfo.userAgreementUrlDataKr : etcInfo.userAgreementUrlDataUs);
    }

    /// <summary>
    /// Terms of service for the text language: the Korean page in Korean, the US page otherwise.
    /// </summary>
    public static void GotoTermsOfService_BasedOnLanguage()
    {
        EtcInfo etcInfo = GameData.Instance.m_etcInfo;
        OpenUrl(GetLanguage() == SystemLanguage.Korean ? etcInfo.userAgreementUrlDataKr : etcInfo.userAgreementUrlDataUs);
    }

    public static void GotoPrivacyPolicy()
    {
        EtcInfo etcInfo = GameData.Instance.m_etcInfo;
        OpenUrl(GetCountryCode() == MetaData.CountryCodeKorea ? etcInfo.privacyPolicyUrlDataKr : etcInfo.privacyPolicyUrlDataUs);
    }

    public static void GotoPrivacyPolicy_BasedOnLanguage()
    {
        EtcInfo etcInfo = GameData.Instance.m_etcInfo;
        OpenUrl(GetLanguage() == SystemLanguage.Korean ? etcInfo.privacyPolicyUrlDataKr : etcInfo.privacyPolicyUrlDataUs);
    }

    /// <summary>
    /// The customer-support board of the device region.
    /// </summary>
    public static void GotoCSTicket()
    {
        EtcInfo etcInfo = GameData.Instance.m_etcInfo;
        OpenUrl(GetCountryCode() == MetaData.CountryCodeKorea ? etcInfo.communityUrlDataKr : etcInfo.communityUrlDataUs);
    }

    private static void OpenUrl(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            Debug.LogWarning("[Utils] No address to open.");
            return;
        }
        Application.OpenURL(url);
    }

    #endregion

    #region Receipt packet

    /// <summary>
    /// AES-128 (CBC, PKCS7) of the UTF-8 text, as Base64.
    /// </summary>
    public static string AES128Encrypt(string plainText)
    {
        using (Aes aes = CreatePacketAes())
        using (ICryptoTransform encryptor = aes.CreateEncryptor())
        {
            byte[] plain = Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
        }
    }

    /// <summary>
    /// The reverse of AES128Encrypt. Text that is not Base64 or not sealed with the same key
    /// throws (FormatException, CryptographicException).
    /// </summary>
    public static string AES128Decrypt(string cipherText)
    {
        using (Aes aes = CreatePacketAes())
        using (ICryptoTransform decryptor = aes.CreateDecryptor())
        {
            byte[] cipher = Convert.FromBase64String(cipherText);
            return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
        }
    }

    private static Aes CreatePacketAes()
    {
        byte[] hash;
        using (SHA256 sha256 = SHA256.Create())
        {
            hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(k_PacketKeySource));
        }
        byte[] key = new byte[16];
        byte[] iv = new byte[16];
        Array.Copy(hash, 0, key, 0, 16);
        Array.Copy(hash, 16, iv, 0, 16);

        Aes aes = Aes.Create();
        aes.KeySize = 128;
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        aes.Key = key;
        aes.IV = iv;
        return aes;
    }

    #endregion
}
