/// <summary>
/// Plain data holders filled by the parser. None of these fields are validated here.
/// </summary>
public class BonusStageInfo
{
	public string id;
	public string name;
	public string background;
	public string icon;
	public string fileId;
	public float time;
}

public class ChapterInfo
{
	public string id;
	public string difficultyId;
	public string name;
	public string description;
	public string imageId;
	public string fileId;
	/// <summary>
	/// Must be non-empty, because GetFirstStageId and GetLastStageId index it directly.
	/// </summary>
	public string[] stage;
}

public class DifficultyInfo
{
	public string id;
	public string name;
	public string description;
	public int unlockMission;
	public string playerId;
	public string currencyId;
	public string fileId;
	/// <summary>
	/// Must be non-empty, because GetFirstChapterId and GetLastChapterId index it directly.
	/// </summary>
	public string[] chapter;
}

public class StageInfo
{
	public string dungeonId;
	/// <summary>
	/// Null or empty marks the start of a chain for FindStartStageId, and nextStageID likewise
	/// marks the end for FindEndStageId. Any other value must be a key in m_dicStage.
	/// </summary>
	public string previousStageID;
	/// <summary>
	/// previewBeforeId and previewNextId form a second chain walked only through m_dicGameMode.
	/// Null or empty ends that chain.
	/// </summary>
	public string previewBeforeId;
	public string chapterId;
	public string stageType;
	public string nextStageID;
	public string previewNextId;
	public string connecterId;
	public string connecterIdHighlight;
	public string background;
	public bool playerReset;
	public string languageId;
	public int stageLevel;
	public int energyCost;
	public string imageId;
	public int tutorialType;
	public int tutorialIndex;
	public string bossDialogue;
	public int coin;
	public int exp;
	public int gem;
	public int schematic;
	public int sachikaCoupon;
	public string fileId;
	public bool repeatable;
	public bool canUpgrade;
	public string[] monster;
	public string[] monsterTypes;
	public string[] achievement;
	public string[] missionId;
	public string[] craftPart;
	public string[] bonusStage;
	public string[] dropItem;
	public string[] rewardItem;
	public string[] recommendWeapon;
	public string dungeonType;
	public string dungeonSize;
}

/// <summary>
/// Game-mode entries reuse every stage field, so both the previousStageID and the preview chains
/// apply to them.
/// </summary>
public class GameModeInfo : StageInfo
{
	public int unlockStageLevel;
	public bool isMainQuest;
}

public class BossRushInfo
{
	public string bossRushIcon;
	public string mapId;
	public string imageId;
	public string textId;
	public int unlockDungeonLevel;
	public string viewMonsterId;
	public string fileId;
}

public class WeaponInfo
{
	public string id;
	public string name;
	public string viewWeaponId;
	public int maxLevel;
	public UpgradeInfo[] upgradeList;
	public bool canMerge;

	public WeaponInfo()
	{
	}
}

public class UpgradeInfo
{
	public string textId;
	public string nameTextId;
	public int schematicCount;
	public int cost;
	public int time;
	
	/// <summary>
	/// The first parameter is stored as textId.
	/// </summary>
	public UpgradeInfo(string upgradeTextId, string nameTextId, int schematicCount, int cost, int time)
	{
		this.textId = upgradeTextId;
		this.nameTextId = nameTextId;
		this.schematicCount = schematicCount;
		this.cost = cost;
		this.time = time;
	}
}

public class HelmetInfo
{
	public string id;
	public string textId;
	public string iconAtlas;
	public string icon;
	public string emoticonAtlas;
	public string emoticon;
	public string prefab;
	public string hud;
	public string descriptionTextId;
	public string effect;
}

public class MenuDialogueInfo
{
	public string characterName;
	public string characterExpression;
	public string messageTextId;
	public string tutorialButton;
	public string shakeType;
	public string function;
	public string difficulty;

	public MenuDialogueInfo()
	{
	}

	public MenuDialogueInfo(string characterName, string characterExpression, string messageTextId, string tutorialButton, string shakeType, string function, string difficulty)
	{
		this.characterName = characterName;
		this.characterExpression = characterExpression;
		this.messageTextId = messageTextId;
		this.tutorialButton = tutorialButton;
		this.shakeType = shakeType;
		this.function = function;
		this.difficulty = difficulty;
	}
}

/// <summary>
/// This type has both difficulty (from the base) and difficultyId, and this constructor sets only
/// difficultyId.
/// </summary>
public class RadioDialogueInfo : MenuDialogueInfo
{
	public string stageId;
	public string difficultyId;

	/// <summary>
	/// The parameter order differs from the base constructor: shakeType comes before the stage id,
	/// and the function and difficulty fields are left null. difficultyId defaults to an empty
	/// string, not null.
	/// </summary>
	public RadioDialogueInfo(string characterName, string characterExpression, string messageTextId, string shakeType, string openStageId, string tutorialButton, string difficultyId = "")
	{
		this.characterName = characterName;
		this.characterExpression = characterExpression;
		this.messageTextId = messageTextId;
		this.shakeType = shakeType;
		this.stageId = openStageId;
		this.tutorialButton = tutorialButton;
		this.difficultyId = difficultyId;
	}
}

public class MissionInfo
{
	public string id;
	public string detailTextId;
	public int repeationCount;
	public int reward;
	public string nextMissionId;
	public string category;
	public string stageId;
}

public class AchievementInfo
{
	public string achievementId;
	public string achievementTextId;
	/// <summary>
	/// When this id is not a key in m_dicAchievement, FindStartAchievementId stops here. It must
	/// not be null, because the walk passes it to ContainsKey.
	/// </summary>
	public string preAchievementId;
	public string nextAchievementId;
	public int nextCount;
	public int maxCount;
	public string category;
	public int reward;
	public string iconFileName;
	public bool isAchievementGeneral;
	public string missionCategoryType;
	public string counType;
	public string titleTextId;
	public string descriptionTextId;
	public string rewardItemId;
}

public class ItemDropInfo
{
	public string id;
	public string stageId;
	public string item;
	public int minCount;
	public int maxCount;
	public int maxDropCount;
	public bool isFixed;
	public bool inGameDrop;
}

public class ItemInfo
{
	public string id;
	public string name;
	public string icon;
	public int rank;
	public int currency;
}

/// <summary>
/// m_dicLevel stores these under integer keys, so they are looked up by number rather than by
/// string id.
/// </summary>
public class LevelInfo
{
	public int currExp;
	public int nextExp;
	public int maxSnowStorm;
	public int requiredSeedChip;
}

public class TutorialInfo
{
	public string[] stage_1;
	public string[] stage_2;
	public string[] stage_3;
	public string[] stage_4;
	public string[] stage_5;
	public string[] stage_6;
	public string[] stage_7;
	public string[] stage_8;
}

public class EtcInfo
{
	// Fields
	public bool emailInfoOverwritable;
	public string apkDownloadUrl;
	public int fuelAmount;
	public int fuelChargeAmount;
	public int fuelChargeTime;
	public int fuelChargePerCoin;
	public int fuelChargePerCoinAmount;
	public int fuelMax;
	public int fuelUpgradeMaxCount;
	public int fuelUpgradeCost;
	public int dailyBoxChargeTime;
	public int changInitialAmount;
	public int changMax;
	public int changeUpgradeCost;
	public int changeUpgradeAmount;
	public int changeUpgradeMaxCount;
	public int expDef;
	public int changePrice;
	public int blackMarketPrice;
	public int tributeValue;
	public int emblemValue;
	public int boosterPrice;
	public int changeStage;
	public int eligiblePhotoCount;
	public int pickupPhoto;
	public int playerFrameBoostInitialAmount;
	public int playerFrameBoostUpgradeCost;
	public int playerFrameBoostMaxCount;
	public int playerFrameBoostUpgradeAmount;
	public int spectatorFrameBoostInitialAmount;
	public int spectatorFrameBoostUpgradeCost;
	public float dropRateChange;
	public int dropRateChangeInitialLevel;
	public int weaponSlotUpgradeCost;
	public int weaponSlotMaxCount;
	public string cspForObjectDangerous;
	public string userAgreementUrlDataKey;
	public string userAgreementUrlDataKr;
	public string userAgreementUrlDataUs;
	public string userAgreementUrlVersionKey;
	public string userAgreementUrlVersion;
	public string privacyPolicyUrlVersionKey;
	public string privacyPolicyUrlVersion;
	public string eventCurrency1Id;
	public string eventCurrency2Id;
	public string eventCurrency3Id;
	public string eventCurrency4Id;
	public string privacyPolicyUrlDataKey;
	public string privacyPolicyUrlDataKr;
	public string privacyPolicyUrlDataUs;
	public string noticeUrlDataKey;
	public string noticeUrlDataKr;
	public string noticeUrlDataUs;
	public string communityUrlDataKey;
	public string communityUrlDataKr;
	public string communityUrlDataUs;
	public string storeUrlAndroid;
	public string storeUrlIos;
	public string defaultWeaponId;
	public string defaultHelmetId;
	public string defaultPlayerId;
	public string tutorialStageId;
	public string firstStageId;
	public string eventStageId;
	public int userAgreementsUpdateVersion;
}
