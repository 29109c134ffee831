using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Process-wide store of parsed game tables, reached through Instance. The dictionaries are public
/// and filled from outside; lookups here index them directly, so a missing key throws
/// KeyNotFoundException rather than returning null.
/// </summary>
public class GameData
{
	private static GameData mInstance = null;

	private bool mIsInitialized = false;

	/// <summary>
	/// Text table: text id to the text in the game language (column languageIndex + 1 of Text).
	/// </summary>
	public Dictionary<string, string> texts = new Dictionary<string, string>();

	/// <summary>
	/// The texts shown before the game data has loaded, from Resources/Pretext.
	/// </summary>
	public Dictionary<string, string> pretexts = new Dictionary<string, string>();

	public Dictionary<string, BonusStageInfo> m_dicBonusStage = new Dictionary<string, BonusStageInfo>();

	public Dictionary<string, ChapterInfo> m_dicChapter = new Dictionary<string, ChapterInfo>();

	public Dictionary<string, DifficultyInfo> m_dicDifficulty = new Dictionary<string, DifficultyInfo>();

	/// <summary>
	/// Stages and game modes: every game mode is also added here under its own id.
	/// </summary>
	public Dictionary<string, StageInfo> m_dicStage = new Dictionary<string, StageInfo>();

	public Dictionary<string, GameModeInfo> m_dicGameMode = new Dictionary<string, GameModeInfo>();

	public Dictionary<string, BossRushInfo> m_dicBossRush = new Dictionary<string, BossRushInfo>();

	public Dictionary<string, DialogueInfo> m_dicDialogue = new Dictionary<string, DialogueInfo>();

	public Dictionary<string, WeaponInfo> m_dicWeapon = new Dictionary<string, WeaponInfo>();

	public Dictionary<string, ShopWeaponInfo> m_dicShopWeapon = new Dictionary<string, ShopWeaponInfo>();

	public Dictionary<string, HelmetInfo> m_dicHelmet = new Dictionary<string, HelmetInfo>();

	public Dictionary<string, MissionInfo> m_dicMission = new Dictionary<string, MissionInfo>();

	public Dictionary<string, AchievementInfo> m_dicAchievement = new Dictionary<string, AchievementInfo>();

	/// <summary>
	/// Text ids of the material shop greetings (column 0 of ShopDialogues).
	/// </summary>
	public string[] shopMessageCount = new string[0];

	/// <summary>
	/// Dialogue ids played the first time the player dies (telegraph FirstDie).
	/// </summary>
	public string[] dialogueForFirstDie = new string[0];

	public Dictionary<string, ItemInfo> items = new Dictionary<string, ItemInfo>();

	public Dictionary<string, ItemDropInfo> m_dicItemDrop = new Dictionary<string, ItemDropInfo>();

	public Dictionary<int, LevelInfo> m_dicLevel = new Dictionary<int, LevelInfo>();

	public Dictionary<string, MenuDialogueInfo[]> m_dicMenuDialogue = new Dictionary<string, MenuDialogueInfo[]>();

	public Dictionary<string, RadioDialogueInfo[]> radioDialogues = new Dictionary<string, RadioDialogueInfo[]>();

	public Dictionary<string, RadioDialogueInfo[]> mandatoryRadioDialogues = new Dictionary<string, RadioDialogueInfo[]>();

	public TutorialInfo m_tutorialInfo = new TutorialInfo();

	public EtcInfo m_etcInfo = new EtcInfo();

	/// <summary>
	/// MENU_SUPPORTED_LANGUAGE_NAMES is read by the same index, so both arrays must keep the same
	/// length and the same order.
	/// </summary>
	public static readonly SystemLanguage[] MENU_SUPPORTED_LANGUAGES = new SystemLanguage[]{
		SystemLanguage.English,
		SystemLanguage.Korean,
		SystemLanguage.Japanese,
		SystemLanguage.Chinese,
		SystemLanguage.ChineseTraditional,
		SystemLanguage.French,
		SystemLanguage.Italian,
		SystemLanguage.German,
		SystemLanguage.Spanish,
		SystemLanguage.Portuguese
	};

	/// <summary>
	/// The Simplified Chinese entry carries a trailing space as written.
	/// </summary>
	public static readonly string[] MENU_SUPPORTED_LANGUAGE_NAMES = new string[] { "English", "한국어", "日本語", "简体中文 ", "繁体中文", "Français", "Italiano", "Deutsch", "Español", "Português" };

	/// <summary>
	/// Lazily creates the single instance on first access. There is no locking, so the first access
	/// must happen from one thread, which is Unity's main thread in normal use.
	/// </summary>
	public static GameData Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new GameData();
			}
			
			return mInstance;
		}
	}

	public bool isInitialized
	{
		get
		{
			return this.mIsInitialized;
		}

		set
		{
			this.mIsInitialized = value;
		}
	}

	/// <summary>
	/// Parsing runs only while mIsInitialized is false. This method never sets the flag itself, so
	/// whoever finishes parsing must set isInitialized, or every call parses again.
	/// </summary>
	public void Init()
	{
		if (mIsInitialized)
		{
			return;
		}

		SceneSingleton<GameDataParser>.Instance.DataParsing_Pretext();
	}

	/// <summary>
	/// Follows previousStageID (set from the GameModes nextId column) back to the head of the game
	/// mode chain. Every id along the way must be a key in m_dicGameMode, and a chain that loops back
	/// on itself never ends.
	/// </summary>
	public string GetFirstGameModeStageId(string selectedGameModeStageId)
	{
		string id = selectedGameModeStageId;
		while (!string.IsNullOrEmpty(m_dicGameMode[id].previousStageID))
		{
			id = m_dicGameMode[id].previousStageID;
		}
		
		return id;
	}

	/// <summary>
	/// Mirror of the first-stage walk, following nextStageID forward. The same rules apply: every
	/// id must be present and the links must not form a cycle.
	/// </summary>
	public string GetLastGameModeStageId(string selectedGameModeStageId)
	{
		string id = selectedGameModeStageId;
		while (!string.IsNullOrEmpty(m_dicGameMode[id].nextStageID))
		{
			id = m_dicGameMode[id].nextStageID;
		}
		
		return id;
	}

	/// <summary>
	/// Takes element 0, so the chapter's stage array must be non-empty.
	/// </summary>
	public string GetFirstStageId(string chapterId)
	{
		return m_dicChapter[chapterId].stage[0];
	}

	/// <summary>
	/// Depends on Global.Instance.difficultyId naming a loaded difficulty that has at least one
	/// chapter.
	/// </summary>
	public string GetFirstStageIdInCurrentDifficulty()
	{
		return GetFirstStageId(GetFirstChapterId(Global.Instance.difficultyId));
	}

	public string GetFirstChapterId(string difficultyId)
	{
		return m_dicDifficulty[difficultyId].chapter[0];
	}

	/// <summary>
	/// Returns the key that enumerates first. Dictionary order is not guaranteed by contract; in
	/// practice it is insertion order only while nothing has been removed. On an empty dictionary
	/// Current is default, so this returns null instead of throwing.
	/// </summary>
	public string GetFirstDifficulty()
	{
		var enumerator = this.m_dicDifficulty.GetEnumerator();
		enumerator.MoveNext();

		return enumerator.Current.Key;
	}

	/// <summary>
	/// An empty stage array gives index -1 and throws IndexOutOfRangeException.
	/// </summary>
	public string GetLastStageId(string chapterId)
	{
		string[] stageIDs = m_dicChapter[chapterId].stage;
		
		return stageIDs[stageIDs.Length - 1];
	}

	public string GetLastStageIdInCurrentDifficulty()
	{
		return GetLastStageId(GetLastChapterId(Global.Instance.difficultyId));
	}

	public string GetLastChapterId(string difficultyId)
	{
		string[] chapter = m_dicDifficulty[difficultyId].chapter;
		return chapter[chapter.Length - 1];
	}

	/// <summary>
	/// Walks previousStageID back to the first stage of the chain. A cycle in the links would loop
	/// forever.
	/// </summary>
	public string FindStartStageId(string stageId)
	{
		string id;
		id = stageId;
		while (!string.IsNullOrEmpty(m_dicStage[id].previousStageID))
		{
			id = m_dicStage[id].previousStageID;
		}

		return id;
	}

	public string FindEndStageId(string stageId)
	{
		string id;
		id = stageId;
		while (!string.IsNullOrEmpty(m_dicStage[id].nextStageID))
		{
			id = m_dicStage[id].nextStageID;
		}

		return id;
	}

	/// <summary>
	/// Stops at the first pre-id that is not a key, so a null preAchievementId throws from
	/// ContainsKey while an empty one ends the walk. A cycle in the links would loop forever.
	/// </summary>
	public string FindStartAchievementId(string achievementId)
	{
		string id;
		id = achievementId;
		while (m_dicAchievement.ContainsKey(m_dicAchievement[id].preAchievementId))
		{
			id = m_dicAchievement[id].preAchievementId;
		}
		
		return id;
	}

	/// <summary>
	/// The index is the position in enumeration order, so it holds only as long as that order stays
	/// stable (see GetFirstDifficulty). Returns -1 when the id is absent.
	/// </summary>
	public int GetDifficultyIndex(string difficultyId)
	{
		var index = 0;
		var enumerator = this.m_dicDifficulty.GetEnumerator();
		
		while (enumerator.MoveNext())
		{
			if (enumerator.Current.Key == difficultyId)
			{
				return index;
			}
			
			++index;
		}

		return -1;
	}

	/// <summary>
	/// Reverse of GetDifficultyIndex. An out-of-range or negative index returns string.Empty.
	/// </summary>
	public string GetDifficultyId(int difficultyIndex)
	{
		var index = 0;
		var enumerator = this.m_dicDifficulty.GetEnumerator();

		while (enumerator.MoveNext())
		{
			if (difficultyIndex == index)
			{
				return enumerator.Current.Key;
			}
			
			++index;
		}

		return string.Empty;
	}

	/// <summary>
	/// Returns -1 for a language not in the list, so callers must check before passing the result
	/// to GetGameLanguage.
	/// </summary>
	public static int GetGameLanguageIndex(SystemLanguage language)
	{
		for (int index = 0; index < MENU_SUPPORTED_LANGUAGES.Length; ++index)
		{
			if (GameData.MENU_SUPPORTED_LANGUAGES[index] == language)
			{
				return index;
			}
		}

		return -1;
	}

	/// <summary>
	/// Does no bounds check: -1 or a value at or past the list length throws.
	/// </summary>
	public static SystemLanguage GetGameLanguage(int index)
	{
		return GameData.MENU_SUPPORTED_LANGUAGES[index];
	}
}
