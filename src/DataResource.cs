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
	/// <summary>
	/// Minigame kind (FishingTime, IcecreamShop, WitchIdol, SetTheBomb, BombBox, ...).
	/// </summary>
	public string type;
	public string description;
	public string info;
	public float starCount;
	/// <summary>
	/// Item id of the cartridge that plays this stage: "X_" + the bonus stage id, when Items lists
	/// it; empty otherwise. Set by the parser.
	/// </summary>
	public string cartridgeItemId;
	public string ministoneItem;
	/// <summary>
	/// Gold given per point of a play's score (the column after starCount).
	/// </summary>
	public float gammeOverScore;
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
	/// Text id of the chapter number ("Chapter 1").
	/// </summary>
	public string chapterNameDescription;
	/// <summary>
	/// The chapter that has to be cleared before this one opens.
	/// </summary>
	public string unlockChapterId;
	public string stageFailMessageId;
	/// <summary>
	/// The chapter whose unlockChapterId is this one (set by the parser); empty for the last.
	/// </summary>
	public string nextChapterId;
	/// <summary>
	/// The cut scene played once the chapter is cleared (its bundle is the id in lower case), and
	/// the chapter whose number and name the title after it shows (empty: no title).
	/// </summary>
	public string cutSceneId;
	public string textIdHelpChapterInfoUseKey;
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
	public string nameInfo;
	public int levelIncreasePerChapter;
	/// <summary>
	/// The difficulty that opens when this one is cleared; empty for the last.
	/// </summary>
	public string changeByClearedId;
	/// <summary>
	/// The difficulty whose changeByClearedId is this one (set by the parser); empty for the first.
	/// </summary>
	public string accessPreviousDifficulty;
	/// <summary>
	/// Row position in Difficulties, as GetDifficultyIndex counts it (set by the parser).
	/// </summary>
	public int difficultyIndex;
	public string icon;
	/// <summary>
	/// Weapons given when the difficulty starts: the parser takes the first weapon of each type
	/// in the Weapons table.
	/// </summary>
	public string primaryWeaponId;
	public string secondaryWeaponId;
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
	/// marks the end for FindEndStageId. Any other value must be a key in m_dicStage. nextStageID
	/// is the nextId column (a linked stage that is played right after this one); the parser sets
	/// previousStageID from it. For game modes the same pair links the game mode chain.
	/// </summary>
	public string previousStageID;
	/// <summary>
	/// previewBeforeId (the prevPartId column) and previewNextId (set by the parser from it) form
	/// a second chain, of stage parts. Null or empty ends that chain.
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
	/// <summary>
	/// Fuel spent when the stage starts; each part of a chain charges its own.
	/// </summary>
	public int energyCost;
	public string imageId;
	public int tutorialType;
	public int tutorialIndex;
	public string bossDialogue;
	/// <summary>
	/// Gold (the dead body's) and exp given on every clear, and the exp added to the first clear.
	/// </summary>
	public int coin;
	public int exp;
	public int primaryItemBonusExp;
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
	/// <summary>
	/// Text ids: the stage name (title), its subtitle and the name shown on the boss health bar.
	/// Parts of a chain copy all three from the chain's end stage.
	/// </summary>
	public string stageNameDescription;
	public string description;
	public string info;
	public string bgmAudioClip;
	/// <summary>
	/// Map bundle name of the stage.
	/// </summary>
	public string sceneList;
	/// <summary>
	/// The stage that must have been cleared before this one can be entered (empty: always open).
	/// </summary>
	public string unlockStageId;
	public string lockStageMessage;
	public bool locked;
	public int timeLimit;
	public string bonusGameId;
	public int score1;
	public int score2;
	public int score3;
	public int weaponId;
	/// <summary>
	/// Gold for the first clear.
	/// </summary>
	public int clearGold;
	public int maxScore;
	/// <summary>
	/// The helmet the stage gives once all its missions are cleared (empty: none).
	/// </summary>
	public string rewardItemId;
	public string rewardWeaponId;
	public bool isBoss;
	public bool clearable;
	/// <summary>
	/// Dialogue ids by telegraph (GameStart, GameStart2, EnemyDie, EventScene, StageSuccessFirst,
	/// StageSuccess), and the text ids of StageFailMessages.
	/// </summary>
	public string[] gameStart;
	public string[] gameStart2;
	public string[] enemyDie;
	public string[] events;
	public string[] firstClear;
	public string[] clear;
	public string[] failMessage;
	/// <summary>
	/// Set by the parser from BossRushModes: the stage is listed in that mode's bossList.
	/// </summary>
	public bool isActiveInBossRush1;
	public bool isActiveInBossRush2;
	/// <summary>
	/// Set by the parser from ItemDrops: how many of the stage's drops fall on a normal hit, on a
	/// damaged hit and when the enemy is destroyed (their spawnPositionId).
	/// </summary>
	public int NormalHitRewardCount;
	public int DamagedHitRewardCount;
	public int DestroyedRewardCount;
	/// <summary>
	/// Player prefab name: the playerId of the stage's difficulty (set by the parser).
	/// </summary>
	public string gamePlayerPrefabName;
	/// <summary>
	/// No table fills the fields below; they keep their defaults (no forced weapons, no helmet
	/// requirement, no scenario keys).
	/// </summary>
	public bool isDirect;
	public bool isFirstForcedBattle;
	public string scenarioKeyFrontEnemy;
	public string scenarioKeyHardMode;
	public string stageDoorExitPopupMessageText;
	public string playerEffectName;
	public string primaryWeaponId;
	public string secondaryWeaponId;
}

/// <summary>
/// Game-mode entries reuse every stage field; their chain is previousStageID/nextStageID.
/// unlockStageLevel (the player level needed) has no column and stays 0.
/// </summary>
public class GameModeInfo : StageInfo
{
	public int unlockStageLevel;
	public bool isMainQuest;
	public int damagePenalty;
	public bool noDestroy;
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
	/// <summary>
	/// Text ids: the boss name, the floor name (subTitle) and the note shown while the mode is
	/// closed (info).
	/// </summary>
	public string name;
	/// <summary>
	/// The stage ids of the bosses, separated by commas.
	/// </summary>
	public string bossList;
	public string description;
	public string subTitle;
	/// <summary>
	/// Gold to enter.
	/// </summary>
	public int price;
	public string info;
	/// <summary>
	/// The chapter of the last boss in bossList (set by the parser); the mode opens with it.
	/// </summary>
	public string chapterId;
}

public class WeaponInfo
{
	public string id;
	public string name;
	public string viewWeaponId;
	public int maxLevel;
	public UpgradeInfo[] upgradeList;
	public bool canMerge;
	/// <summary>
	/// "Primary" or "Secondary" (MetaData.PrimaryWeaponXY/SecondaryWeaponXY).
	/// </summary>
	public string weaponType;
	/// <summary>
	/// Text id of the description.
	/// </summary>
	public string description;
	/// <summary>
	/// Price in platinum coins when the weapon is sold in the shop.
	/// </summary>
	public int price;
	/// <summary>
	/// Set by the parser for weapons listed in ShopWeapons.
	/// </summary>
	public bool locked;
	/// <summary>
	/// The player level needed to develop it: the ShopWeapons level, 0 for weapons not sold there.
	/// </summary>
	public int requiredLevel;
	/// <summary>
	/// ShopWeapons sells it for a trial period (trialDays above 0).
	/// </summary>
	public bool isPerishable;
	/// <summary>
	/// A weapon given with the first development; no table fills it.
	/// </summary>
	public string createItemId;

	public WeaponInfo()
	{
	}
}

/// <summary>
/// One level of a weapon: level 0 is the weapon as developed, the next ones its upgrades.
/// </summary>
public class UpgradeInfo
{
	/// <summary>
	/// Text id of the upgrade's description (empty for level 0).
	/// </summary>
	public string textId;
	/// <summary>
	/// Text id of the level's name.
	/// </summary>
	public string nameTextId;
	/// <summary>
	/// Schematics needed.
	/// </summary>
	public int schematicCount;
	/// <summary>
	/// Gold needed.
	/// </summary>
	public int cost;
	/// <summary>
	/// Development time in seconds.
	/// </summary>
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
	/// <summary>
	/// The text id of the helmet's description (the column after icon).
	/// </summary>
	public string descriptionTextId;
	public string effect;
	public string heegungLevel;
	public string peabodyHp;
	public string delgadoHp;
	public string howardHp;
	public string idAndLevel;
	public string powerSpeed;
	public string teleportSpeed;
	public string resurrectionCount;
	/// <summary>
	/// The helmet's effects (HelmetEffectManager); no table fills them, so helmets have none.
	/// </summary>
	public string Effect1;
	public string Param1;
	public string Effect2;
	public string Param2;
	public string Effect3;
	public string Param3;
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
	/// <summary>
	/// Who speaks: "Hero", another speaker, or "Popup" for a message popup (the dialogueHead column).
	/// </summary>
	public string Category;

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
/// A radio line; the difficulty it belongs to is the base difficulty field.
/// </summary>
public class RadioDialogueInfo : MenuDialogueInfo
{
	public string stageId;

	/// <summary>
	/// The parameter order differs from the base constructor: shakeType comes before the stage id,
	/// and the function field is left null. difficulty defaults to an empty string, not null.
	/// </summary>
	public RadioDialogueInfo(string characterName, string characterExpression, string messageTextId, string shakeType, string openStageId, string tutorialButton, string difficultyId = "")
	{
		this.characterName = characterName;
		this.characterExpression = characterExpression;
		this.messageTextId = messageTextId;
		this.shakeType = shakeType;
		this.stageId = openStageId;
		this.tutorialButton = tutorialButton;
		this.difficulty = difficultyId;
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
	/// <summary>
	/// The number the mission is checked against, and its string argument (an item, weapon or
	/// helmet id) when it has one.
	/// </summary>
	public int improvementValue;
	public string condition;
	public string targetType;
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
	/// <summary>
	/// "PlatinumCoin" or "Gold": the currency of reward (the targetType column).
	/// </summary>
	public string rewardItemId;
	public bool withReward;
	public string completeConditionType;
	public string completeConditionValue;
	public string completeConditionValue_2;
	public int stageNum;
	public int starCount;
	public string androidId;
	/// <summary>
	/// The weapon id of a UseWeapon achievement (set by the parser).
	/// </summary>
	public string subCondition;
	/// <summary>
	/// Left out of the progress list; no table fills it.
	/// </summary>
	public bool isUseBuyer;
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
	/// <summary>
	/// When the item falls: "NormalHit", "DamagedHit" or "Destroyed".
	/// </summary>
	public string spawnPositionId;
	public int probability;
	public int tickCountToFallThrough;
	public bool onlyOnceOnEachStage;
	public bool onlyCheckOnVictory;
	/// <summary>
	/// The probability for the spawnPositionId it has, 0 for the other two (set by the parser).
	/// </summary>
	public int NormalHitProb;
	public int DamagedHitProb;
	public int DestroyedProb;
	/// <summary>
	/// No table fills it.
	/// </summary>
	public bool AlreadyObtainedByPlayer;
}

public class ItemInfo
{
	public string id;
	public string name;
	public string icon;
	public int rank;
	public int currency;
	public string description;
	/// <summary>
	/// Sell price in gold.
	/// </summary>
	public int price;
	public int needGold;
	/// <summary>
	/// "Schematic" (the id is a weapon id), "Cartridge" (X_&lt;bonus stage id&gt;) or "Material"; set by
	/// the parser.
	/// </summary>
	public string itemType;
}

/// <summary>
/// m_dicLevel stores these under integer keys, so they are looked up by number rather than by
/// string id.
/// </summary>
public class LevelInfo
{
	/// <summary>
	/// Total exp at the start and at the end of the level (the start and end columns).
	/// </summary>
	public int currExp;
	public int nextExp;
	public int maxSnowStorm;
	public int requiredSeedChip;
	public int start_sachika;
	public int end_sachika;
	/// <summary>
	/// The most fuel the player holds at this level.
	/// </summary>
	public int maxFuel;
	/// <summary>
	/// Gold given on reaching the level: Etc levelUpRewardGold (set by the parser).
	/// </summary>
	public int goldReward;
	/// <summary>
	/// Platinum coins given on reaching the level.
	/// </summary>
	public int coinReward;
}

/// <summary>
/// Dialogue ids of the tutorial, in its order: stage_1 Tutorial_Start, stage_2
/// Tutorial_GivePrimaryWeapon, stage_3 Tutorial_AfterPlantBomb, stage_4 Tutorial_AfterDestoryObject,
/// stage_5 Tutorial_EnemyAppeared, stage_6 Tutorial_EnemyAttack, stage_7 Tutorial_EnemySecondAttack,
/// stage_8 Tutorial_GiveSecondaryWeapon.
/// </summary>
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
	/// <summary>
	/// The first stage of the first chapter of the first difficulty (set by the parser).
	/// </summary>
	public string tutorialStageId;
	public string firstStageId;
	public string eventStageId;
	public int userAgreementsUpdateVersion;

	// Rows of the Etc table, in order (rows 5, 11 and 65 are fuelChargeTime, dailyBoxChargeTime
	// and userAgreementsUpdateVersion above; row 4 is fuelChargePerCoin; rows 66 on are the fields
	// from initTotalGold to enableFuelNotificationCount below).
	public bool showPhrases;
	public string ten;
	public int thousand;
	/// <summary>
	/// Platinum coins for a revive (continue) and how much it rises per revive.
	/// </summary>
	public int healForContinueCost;
	public int healForContinuePercent;
	public int timeOverScore;
	public int clearHp;
	public int continueCountIncrease;
	public int equalSourceOfHealForContinue;
	public int regenerationForContinueCost;
	public int regenerationForContinuePercent;
	public int bossAppearTime;
	public int addScore;
	public int deadLineOffset;
	public int appearScore;
	public int consoleText;
	public int addHpOnGetMedicin;
	public int bossAppearNoAtk;
	public int bossAppearDestoryAtk;
	public int checkReset;
	public int leftCoupon;
	public int gamemode_damagePenalty;
	public int missionChangeCost;
	public int missionOpenCost;
	public int pvpMatchingTime;
	public int levelUpRewardGold;
	public int trialWeaponDays;
	public int dailyMissionCount;
	public float changeTelegraphOffset;
	public int resurrectionRequireCost;
	public int resurrectionRequirePercent;
	public int realMoneyMultiplicationFactor;
	public string resurrectionString;
	public string prologue_stage6;
	public string epilogue6;
	public string encod;
	public string formatProductPrice;
	public string adRewardId;
	public string twitter;
	public string facebook;
	public string prevShop;
	public string purchase;
	public string exchange;
	public string canNotTrial;
	public string real;
	public string bossrush_title;
	public string bossrush_style;
	public string mission;
	public string mission_onlyCompleted;
	public string mission_fail;
	public string mission_change;
	public string mission_open;
	public string pvp_text_18;
	public string pvp_text_18_strong;
	public string pvp_desc_matched;
	public string pvp_desc_matching;
	public string datetime_format;
	public string gamemode_noDestory;
	public string old_weapon_trial;
	public string level_up_text_version;
	public string level_up_text_version_plural;
	/// <summary>
	/// Gold and platinum coins of a new save, and the gold for each mission cleared anew.
	/// </summary>
	public int initTotalGold;
	public int initPlatinumCoin;
	public int missionGoldBonus;
	/// <summary>
	/// The daily box: the first box's platinum and gold; a later box's platinum (every Nth box, from
	/// Min to Max), gold (Min to Max, floored to tens) and the size of its schematic and ministone
	/// pools (blanks pad each pool up to the count).
	/// </summary>
	public int first10thGold;
	public int first10thBluePlatinumCoinCount;
	public int dailyBoxBluePlatinumGrantRequiredCount;
	public int dailyBoxBluePlatinumGrantCountMin;
	public int dailyBoxBluePlatinumGrantCountMax;
	public int returnGoldMin;
	public int returnGoldMax;
	public int schematicReturnProbabilityCount;
	public int ministoneReturnProbabilityCount;
	/// <summary>
	/// A development's skip: seconds of development per platinum coin, and the seconds an ad
	/// skips.
	/// </summary>
	public int gemToSkipSecond;
	public int weaponDevelopSkipGem;
	/// <summary>
	/// The schematic shop: seconds between refreshes, gold for a refresh, and the divisor of a
	/// piece's platinum price.
	/// </summary>
	public int shopSchematicRefreshSeconds;
	public int refreshSchematicShopGold;
	public int schematicDiscount;
	/// <summary>
	/// Fuel an ad gives, the cartridges a charge shows, and the fuel at or below which going to the
	/// background schedules the full-tank notification.
	/// </summary>
	public int adFuelReward;
	public int cartridgeChargeCount;
	public int enableFuelNotificationCount;

	// Filled by the Etc rows after enableFuelNotificationCount, as are goldToResetGameModeStage and
	// ItemFallRandomPercent below; the pack delays and periods are in seconds. No row fills the
	// URLs, which stay null.
	public int maxReviveCount;
	public int maxReviveCoinCostBonusCount;
	public bool readForeignSaves;
	public int rookiePackDelayTime;
	public int rookiePackPeriod;
	public int diegoPackDelayTime;
	public int diegoPackPeriod;
	public int cobraPackPeriod;
	public string commercialLawUrlAndroid;
	public string commercialLawUrlIos;
	public string inAppPurchaseTermsOfUseUrl;
	public string CSWebUrl;
	public string KoreanCSWebUrl;
	public string JapaneseCSWebUrl;
	public string ChineseTraditionalCSWebUrl;
	public string FrenchCSWebUrl;
	public string GermanCSWebUrl;
	public string ItalianCSWebUrl;
	public string SpanishCSWebUrl;
	public string PortugueseCSWebUrl;
	public int goldToResetGameModeStage;
	public float ItemFallRandomPercent;
}
