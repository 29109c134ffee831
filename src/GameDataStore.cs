/*
 * Holds the game's definition tables as public dictionaries keyed by id, plus a volatile
 * initialization flag that other threads can poll. The lookup helpers walk difficulty → chapter →
 * stage: a difficulty's chapter array names chapters, and each chapter's stage array names stages.
 * The "current" helpers start from Global.Instance.difficultyId. Every lookup indexes dictionaries
 * and arrays directly, so an unknown id throws KeyNotFoundException and an empty array throws
 * IndexOutOfRangeException.
 */
using System.Collections.Generic;
using UnityEngine;

// Data들 객체화해서 가지고 있는 파일

public class GameDataStore
{
    private static GameDataStore instance;
    public static GameDataStore Instance
    {
        get
        {
            while (instance == null)
            {
            }

            return instance;
        }
    }

    public Dictionary<string, string> localizedStrings;
    public Dictionary<string, string> fallbackStrings;
    public Dictionary<string, BonusStageInfo> bonusStages;
    public Dictionary<string, ChapterInfo> chapters;
    public Dictionary<string, DifficultyInfo> difficulties;
    public Dictionary<string, StageInfo> stages;
    public Dictionary<string, GameModeInfo> gameModes;
    public Dictionary<string, BossRushInfo> bossRushes;
    public Dictionary<string, DialogueInfo> dialogues;
    public Dictionary<string, WeaponInfo> weapons;
    public Dictionary<string, ShopWeaponInfo> shopWeapons;
    public Dictionary<string, HelmetInfo> helmets;
    public Dictionary<string, MissionInfo> missions;
    public Dictionary<string, AchievementInfo> achievements;
    public Dictionary<string, ItemInfo> items;
    public Dictionary<string, ItemDropInfo> itemDrops;
    /// <summary>
    /// Levels are keyed by int, unlike the string-keyed tables above.
    /// </summary>
    public Dictionary<int, LevelInfo> levels;
    /// <summary>
    /// Each key maps to a whole array of entries rather than a single info object.
    /// </summary>
    public Dictionary<string, MenuDialogueInfo[]> menuDialogues;
    public Dictionary<string, RadioDialogueInfo[]> radioDialogues;
    public Dictionary<string, RadioDialogueInfo[]> radioDialogueSets;
    public string[] difficultyIds;
    public string[] gameModeIds;
    public TutorialInfo tutorial;
    public EtcInfo etcInfo;

    public static readonly SystemLanguage[] supportedLanguages;

    public static readonly string[] languageNames;

    /// <summary>
    /// This property and GetIsInitialized, SetIsInitialized, ApplyInitialized and
    /// SetInitializedFlag all read or write the same field, so any of them can be used
    /// interchangeably.
    /// </summary>
    public bool isInitialized
    {
        get
        {
            return initialized;
        }
        set
        {
            initialized = value;
        }
    }

    /// <summary>
    /// volatile makes each read in WaitForInitialization see a write made on another thread instead
    /// of a cached value.
    /// </summary>
    private volatile bool initialized;

    public void Init()
    {
        while (!initialized)
        {
        }
    }

    /// <summary>
    /// An index outside supportedLanguages throws IndexOutOfRangeException.
    /// </summary>
    public static SystemLanguage GetGameLanguage(int index)
    {
        return supportedLanguages[index];
    }

    /// <summary>
    /// Yields the thread's time slice on each pass until some thread sets the flag. It has no
    /// timeout, so calling it on the thread that is supposed to set the flag never returns.
    /// </summary>
    public void WaitForInitialization()
    {
        while (!initialized)
        {
            System.Threading.Thread.Yield();
        }
    }

    public bool GetIsInitialized()
    {
        return initialized;
    }

    public void SetIsInitialized(bool value)
    {
        initialized = value;
    }

    public void ApplyInitialized(bool value)
    {
        initialized = value;
    }

    public void SetInitializedFlag(bool value)
    {
        initialized = value;
    }

    /// <summary>
    /// Takes whichever key the dictionary's enumerator yields first. GetFirstDifficultyId below
    /// does the same.
    /// </summary>
    public string GetFirstDifficulty()
    {
        var enumerator = difficulties.GetEnumerator();
        enumerator.MoveNext();

        return enumerator.Current.Key;
    }

    /// <summary>
    /// With difficulty chapters ["c1","c2"] and chapter c2 stages ["s1","s2","s3"],
    /// GetLastChapterId gives c2 and GetLastStageId gives s3. GetLastStageOfDifficulty and
    /// GetLastStageIdInCurrentDifficulty return the same result.
    /// </summary>
    public string GetCurrentLastStageId()
    {
        return GetLastStageId(GetLastChapterId(Global.Instance.difficultyId));
    }

    /// <summary>
    /// Takes the first chapter of the current difficulty, then that chapter's first stage.
    /// GetFirstStageIdInCurrentDifficulty and GetCurrentFirstStage return the same result.
    /// </summary>
    public string GetCurrentFirstStageId()
    {
        return GetFirstStageId(GetFirstChapterId(Global.Instance.difficultyId));
    }

    public string GetLastStageOfDifficulty()
    {
        return GetLastStageId(GetLastChapterId(Global.Instance.difficultyId));
    }

    public string GetLastStageIdInCurrentDifficulty()
    {
        return GetLastStageId(GetLastChapterId(Global.Instance.difficultyId));
    }

    public string GetFirstStageIdInCurrentDifficulty()
    {
        return GetFirstStageId(GetFirstChapterId(Global.Instance.difficultyId));
    }

    public string GetCurrentFirstStage()
    {
        return GetFirstStageId(GetFirstChapterId(Global.Instance.difficultyId));
    }

    /// <summary>
    /// An unknown id throws KeyNotFoundException; the chapter array must be
    /// non-empty.
    /// </summary>
    public string GetFirstChapterId(string difficultyId)
    {
        return difficulties[difficultyId].chapter[0];
    }

    /// <summary>
    /// Same lookup as GetFirstChapterId, as is GetDifficultyFirstChapterId.
    /// </summary>
    public string GetDifficultyFirstChapter(string difficultyId)
    {
        return difficulties[difficultyId].chapter[0];
    }

    /// <summary>
    /// Same lookup as GetLastChapterId, as is GetDifficultyLastChapterId.
    /// </summary>
    public string GetDifficultyLastChapter(string difficultyId)
    {
        var chapterInfo = difficulties[difficultyId];
        return chapterInfo.chapter[chapterInfo.chapter.Length - 1];
    }

    public string GetDifficultyLastChapterId(string difficultyId)
    {
        var chapterInfo = difficulties[difficultyId];
        return chapterInfo.chapter[chapterInfo.chapter.Length - 1];
    }

    public string GetFirstDifficultyId()
    {
        var enumerator = difficulties.GetEnumerator();
        enumerator.MoveNext();

        return enumerator.Current.Key;
    }

    /// <summary>
    /// Same lookup as GetLastStageId, as is GetChapterLastStageId.
    /// </summary>
    public string GetChapterLastStage(string chapterId)
    {
        var chapterInfo = chapters[chapterId];
        return chapterInfo.stage[chapterInfo.stage.Length - 1];
    }

    public string GetChapterLastStageId(string chapterId)
    {
        var chapterInfo = chapters[chapterId];
        return chapterInfo.stage[chapterInfo.stage.Length - 1];
    }

    public string GetDifficultyFirstChapterId(string difficultyId)
    {
        var chapterInfo = difficulties[difficultyId];
        return chapterInfo.chapter[0];
    }

    /// <summary>
    /// Takes the last entry of the difficulty's chapter array; an empty array
    /// throws IndexOutOfRangeException.
    /// </summary>
    public string GetLastChapterId(string difficultyId)
    {
        var chapterInfo = difficulties[difficultyId];
        return chapterInfo.chapter[chapterInfo.chapter.Length - 1];
    }

    /// <summary>
    /// chapterId must be a key of chapters, and its stage array must be non-empty.
    /// </summary>
    public string GetFirstStageId(string chapterId)
    {
        return chapters[chapterId].stage[0];
    }

    /// <summary>
    /// Same lookup as GetFirstStageId.
    /// </summary>
    public string GetChapterFirstStage(string chapterId)
    {
        return chapters[chapterId].stage[0];
    }

    /// <summary>
    /// For a stage array of length 3 this reads index 2. An empty array throws
    /// IndexOutOfRangeException, and an unknown chapterId throws KeyNotFoundException.
    /// </summary>
    public string GetLastStageId(string chapterId)
    {
        var stageInfo = chapters[chapterId];
        return stageInfo.stage[stageInfo.stage.Length - 1];
    }
}
