/*
 * Holds the game's shared fixed values in one class, so other code can name a value instead of
 * repeating a literal: tuning numbers, switches, keys for settings, logs, missions, achievements
 * and dialogue or tutorial events, resource folders and prefab paths, layer and stage names,
 * rich-text tags and Animator parameter hashes. There are no methods and no instance state, so
 * callers only read from it. Numbers, bools and strings are const, and their values are built into
 * each caller when it compiles. Vector2 values and Animator hashes need code to produce them, so
 * they are static readonly fields set once when the type initializes. Changing a string here
 * changes every lookup that uses it, so the value and whatever it must match change together.
 */
using UnityEngine;

/// <summary>
/// Not declared static, so `new MetaData()` compiles through the default constructor, but an
/// instance carries nothing because every member is const, static or a nested static class; members
/// are reached through the type, as in MetaData.CameraHeight.
/// </summary>
public class MetaData {
	// Stage
	public const int SelectableStageCount = 1000;

	// GameMode
	public const bool LastGameModeClearedUseCoin = false;
    /// <summary>
    /// Because these switches are const bool, an `if` on one is decided at compile time and the
    /// branch it rules out is dead code; flipping one means rebuilding every caller, not setting it
    /// at run time.
    /// </summary>
    public const bool AlwaysUnlockWeapon = false;
    public const bool SecondaryAutoBuy = true;

    // BossRush
    public const int BossRushModeCount = 2;

	// Widget
	public const string PlayerJoystickUserPrefsKey = "JoystickSensitivity";
	public const int DefaultLayer = -100;

	// Camera
	public const float CameraWidthSize = 8f;
	/// <summary>
	/// With CameraWidthSize at 8, this gives a width-to-height ratio of 8 / 4 = 2.
	/// </summary>
	public const float CameraHeight = 4f;
	/// <summary>
	/// Close to but not equal to CameraDefaultWidthPerHeightSize below (0.56 against 0.5625, a gap
	/// of 0.0025), so an exact float comparison treats the two as different values.
	/// </summary>
	public const float CameraOriginWidthPerHeightSize = 0.56f;
	/// <summary>
	/// The 9f makes this a float division that yields 0.5625; written as 9 / 16 it would be integer
	/// division, giving 0 before the conversion to float.
	/// </summary>
	public const float CameraDefaultWidthPerHeightSize = 9f / 16;  // 0.5625f;
	/// <summary>
	/// Reads as a height-per-width ratio, so 0.75 is 3/4; its width-per-height counterpart would be
	/// 4/3, about 1.333.
	/// </summary>
	public const float CameraOriginHeightPerWidthSize = 0.75f; // 9/12 0.75f;
	/// <summary>
	/// Paired with HighestTargetFrameRate: the two are the ends of an integer range from 1 to 4,
	/// and any value kept between them stays in that range.
	/// </summary>
	public const int LowestTargetFrameRate = 1;
	public const int HighestTargetFrameRate = 4;
	/// <summary>
	/// Stored as a plain state name rather than a hash, unlike the Animator fields at the end, so
	/// it suits calls that take the name as a string.
	/// </summary>
	public const string DefaultAnimationName = "Idle_DownLeft";
    public const float CameraTopPosition = 4f;

	/// <summary>
	/// These Vector2 values cannot be const because C# only allows const for built-in types and
	/// strings. static readonly stops reassignment, and since Vector2 is a struct, a caller that
	/// reads one gets a copy, so changing that copy's x or y leaves the stored value alone.
	/// </summary>
	public static readonly Vector2 BeforeInfinityCartridgePosition = new Vector2(185f, 223f);
	public static readonly Vector2 AfterInfinityCartridgePosition = new Vector2(-108f, 188f);
	public static readonly Vector2 InfinitRewardBagPopupPosition = Vector2.zero;
	
	// HelmetId
	public const string BasicHelmetId = "Basic";
	public const string PaperBagHelmetId = "PaperBag";
	public const string RookieHelmetId = "Rookie";
	public const string WhiteTigerHelmetId = "WhiteTiger";
	public const string KillerMaskHelmetId = "KillerMask";

	// ItemId
	public const string AsukaItemId = "Asuka";
	/// <summary>
	/// The value is the same text as the field's own name, unlike most ids here, which drop the
	/// suffix.
	/// </summary>
	public const string InfinitySachikaCartriegeName = "InfinitySachikaCartriegeName";

	public const string SchematicItemId = "Schematic";

	/// <summary>
	/// Always a single line feed on every platform, unlike Environment.NewLine, which gives "\r\n"
	/// on Windows.
	/// </summary>
	public const string NewLine = "\n";
	/// <summary>
	/// Joining this prefix with a character name such as Leo gives "Dialogue_CharacterName_Leo";
	/// the trailing underscore is part of the prefix, so the name needs no separator.
	/// </summary>
	public const string DialogueCharacterNamePrefix = "Dialogue_CharacterName_";

	public const string WitchIdolInfinityCartridgId = "WitchIdolInfinity";
	public const string WitchIdolItemId = "WitchIdol";


	/// <summary>
	/// Each of these three prefixes ends in an underscore, so joining one with AsukaItemId gives
	/// "Cartridge_Asuka" with nothing else added.
	/// </summary>
	public const string CatridgePrefix = "Cartridge_";
	public const string BigCatridgePrefix = "CartridgeLarge_";
	public const string ManualPrefix = "Thumbnail_";
	/// <summary>
	/// The field says RewardBag but the value says Pack, as do the popup names that follow; lookups
	/// use the value, so the field can be renamed without touching the asset it names.
	/// </summary>
	public const string UltimateRewardBagPopup = "UltimatePackPopup";

	public const string RookieRewardPopup = "RookiePackPopup";
	public const string CobraRewardPopup = "CobraPackPopup";
	public const string KillerRewardBagPopup = "KillerPackPopup";
	public const string DiegoRewardBagPopup = "DiegoPackPopup";

	public const int DefaultLeft = -1;

	// Country
	public const string CountryCodeKorea = "KR";
	public const string CountryCodeJapan = "JP";
	public const string CountryCodeGermany = "DE";
	public const string CountryCodeTaiwan = "TW";
	public const string CountryCodeFrance = "FR";
	public const string CountryCodeAmerica = "US";

	// GameData
	public const float PlayerLifeBar = 2f;
	public const float PlayerLifeRegen = 5f;
	public const float PlayerLifeDecre = 10f;
	public const float PlayerDefaultInvincibleTime = 0f;
	public const float PlayerInvincibleTimeSign = 0.02f;
	public const float PlayerFuelPerSecond = 8f;
	public const float PlayerDropHeight = -7.6f;

	// Resource
	public const int ImageSelectableCountPerBundle = 7;
	public const string ImagesDirectory = "Manifest";
	public const string BundlesDirectory = "AssetBundles";
	/// <summary>
	/// Includes its leading dot, so GameDataBundleFileName + AssetBundlesFileExt gives
	/// "gamedata.assetbundle" with no dot to add.
	/// </summary>
	public const string AssetBundlesFileExt = ".assetbundle";
	public const string GameDataBundleFileName = "gamedata";
	public const string CutScene0Scene = "CutScene0";

	// Scene
	public const string TitleScene = "Title";
	public const string BgmStaffRollSound = "bgm_staffroll";
	/// <summary>
	/// Equal in value to ControllerCType ("Controller"), so a string check cannot tell which
	/// constant was meant.
	/// </summary>
	public const string ControllerName = "Controller";
	public const string TextName = "Text";

	// Directory
	public const string StagesDirectory = "Stages";
	public const string GameModesDirectory = "GameModes";
	public const string BossRushModesDirectory = "BossRushModes";
	public const string BonusStagesDirectory = "BonusStages";
	public const string ChaptersDirectory = "Chapters";
	public const string DifficultiesDirectory = "Difficulties";
	public const string DialoguesDirectory = "Dialogues";
	public const string MenuDialoguesDirectory = "MenuDialogues";
	public const string ShopDialoguesDirectory = "ShopDialogues";
	public const string MandatoryRadioDialoguesDirectory = "MandatoryRadioDialogues";
	public const string RadioDialoguesDirectory = "RadioDialogues";
	public const string StageFailMessagesDirectory = "StageFailMessages";
	public const string HelmetsDirectory = "Helmets";
	public const string WeaponsDirectory = "Weapons";
	public const string ShopWeaponsDirectory = "ShopWeapons";
	public const string WeaponUpgradeDirectory = "WeaponUpgrade";
	public const string MissionsDirectory = "Missions";
	public const string AchievementsDirectory = "Achievements";
	public const string ItemsDirectory = "Items";
	public const string ItemDropsDirectory = "ItemDrops";
	public const string LevelsDirectory = "Levels";
	public const string EtcDirectory = "Etc";
	// prefab
	public const string LogoSceneDirectory = "Logo";
	public const string TitleSceneDirectory = "Title";
	public const string StaffRollSceneDirectory = "StaffRoll";
	public const string PlaySceneDirectory = "GamePlay";
	public const string MainMenuSceneDirectory = "MainMenu";
	public const string ResultSceneDirectory = "GameResult";
	public const string LoadingSceneDirectory = "LoadingScene";
	public const string BonusStageSceneDirectory = "BonusStage";
	public const string CutSceneSceneDirectory = "CutScene";
	public const string TapTapSceneDirectory = "";
	// gameplay
	public const string JetSkiVehicleDirectory = "JetSki";
	public const string SnowmobileVehicleDirectory = "Snowmobile";
	public const string SpacecraftVehiceDirectory = "Spacecraft";
	public const string PlayerGroupPrefabDirectory = "PlayerGroup";
	public const string PretextDirectory = "Pretext";
	public const string BuildVersionDirectory = "BuildVersion";
	/// <summary>
	/// Unlike the bare folder names above, these carry their subfolder: each starts with
	/// "Singletons/" and ends with the prefab name.
	/// </summary>
	public const string SoundManagerPrefab = "Singletons/SoundManager";
	public const string ApplicationManagerPrefab = "Singletons/ApplicationManager";
	public const string NativeManagerPrefab = "Singletons/NativeManager";
	public const string SocialManagerPrefab = "Singletons/SocialManager";
	public const string GlobalUiManagerPrefab = "Singletons/GlobalUi";
	// images
	public const string CharacterImageDirectory = "Player/";
	public const string HelmetThumbnailDirectory = "Player/Helmets/";
	public const string HelmetMaterialsDirectory = "PlayerEffects/";
	public const string CharacterBodyImageDirectory = "Player/Bodies/";
	public const string ShadowImageDirectory = "Player/Shadows/";
	public const string ItemImageDirectory = "Items/Prefabs/";
	/// <summary>
	/// This one and the "Ui/..." entries below have no trailing slash, unlike the neighbouring
	/// image folders, so appending a name straight on would run the last folder into it.
	/// </summary>
	public const string ItemIconImageDirectory = "Items/ItemIcons";
	public const string PrimaryWeaponImageDirectory = "Weapons/PrimaryWeapons/";
	public const string SecondaryWeaponImageDirectory = "Weapons/SecondaryWeapons/";
	public const string ShopWeaponImageDirectory = "Weapons/ShopWeaponManuals/";
	public const string HelmetIcon = "Ui/HelmetIcons";
	public const string WeaponIcon = "Ui/WeaponIcons";
	public const string CutsceneThumbnailDirectory = "Ui/CutsceneThumbnail";
	public const string BonusStageThumbnailDirectory = "Ui/BonusStageThumbnail";
	public const string StageTitleBarDirectory = "Ui/StageTitleBars";
	public const string BonusStageTitleDirectory = "Ui/BonusStageTitles/";
	public const string ProfileDirectory = "Ui/Profiles";

	//gameplay object
	public const string ElevatorNormalPrefab = "Elevators/ElevatorNormal";
	public const string ElevatorStageDoorPrefab = "Elevators/ElevatorStageDoor";
	
	// sounds
	public const string VoiceComponentsDirectory = "Sounds/Voices/";


	// tutorials
	public const string TutorialGradationPrefab = "Tutorials/TutorialGradation";
	public const string TutorialFailPopupPrefab = "Tutorials/TutorialFailPopup";
	public const string TutorialSecondayWeaponUiPrefab = "Tutorials/TutorialSecondayWeaponDesc";
	public const string MoviePanelPrefab = "Tutorials/TutorialMoviePanel";
	/// <summary>
	/// The field name says WeaponSelect while the prefab named in the path is
	/// TutorialHandSelectPopup; what counts is the path value.
	/// </summary>
	public const string TutorialWeaponSelectPopup = "Tutorials/TutorialHandSelectPopup";

	// Layers ***************************************************/
	public const string PlayerLayer = "Player";
	public const string ItemLayer = "Item";
	public const string ObstacleLayer = "Obstacle";
	public const string BombLayer = "Bomb";
	public const string ProjectileBoundaryLayer = "ProjectileBoundary";

	// Layers ***************************************************/
	// Common
	public const string NoChangeColorSpriteLayerName = "NoChangeColorSprite";
	public const string ShadowLayerName = "Shadow";
	public const string BelowObjectLayerName = "BelowObject";
	public const string ObjectLayerName = "Object";
	public const string AboveExplosionLayerName = "AboveExplosion";
	public const string EnemyProjectileLayerName = "EnemyProjectile";
	public const string BackgroundLayerName = "Background";
	// Stages
	public const string WaltzStageName = "Waltz";
	public const string ElectricSoldierStageName = "ElectricSoldiers";
	public const string SoldierStageName = "RifleSoldiers";
	public const string StageOttoAndRiflemenName = "Otto";
	public const string StageBuffyAndBazookaName = "Buffy";
	/// <summary>
	/// Same value as the character constant Ulrich further down.
	/// </summary>
	public const string StageUlrichName = "Ulrich";
	public const string PascalInfinityStageName = "Pascal2";
	public const string Hans2InfinityStageName = "Hans2";
	public const string SachikaInfinityStageName = "Sachika_V2";
	// BonusStages
	public const int MinSelectableHelmetAndWeaponInBonusStages = 1;
	/// <summary>
	/// Numbered 1 and 2 to match BossRushModeCount, which is 2.
	/// </summary>
	public const string BossRushMode1StageName = "BossRush1";
	public const string BossRushMode2StageName = "BossRush2";

	// TrailTypes
	public const string SnowTrailType = "SnowTrail";
	public const string SmokeTrailType = "SmokeTrail";
	public const string SplashTrailType = "SplashTrail";
	// name
	public const string PrimaryWeaponXY = "Primary";
	public const string SecondaryWeaponXY = "Secondary";
	// ctypes
	public const string ControllerCType = "Controller";
	public const string ManualCType = "Manual";
	public const string EmptyCType = "Empty";
	// primary weapon
	public const string JetSkiGunWeaponPid = "JetSkiGun";
	public const string JetSkiMultiLauncherWeaponPid = "JetSkiMultiLauncher";
	public const string AutoGrenadeLauncherInfinityWeaponPid = "AutoGrenadeLauncherInfinity";
	public const string BazookaInfinityWeaponPid = "BazookaInfinity";
	// secondary weapon
	public const string SpacecraftSpecialAttack = "SpacecraftSpecialAttack";
	public const string KillerSawWeaponPid = "KillerSaw";
	public const string BounceCannonWeaponPid = "BounceCannon";

    // Colors
    public const string WhiteColor = "<color=#FFFFFF>";
    public const string GrayColor = "<color=#aaaaaa>";
    public const string MagentaColor = "<color=#FF0072>";
    public const string CyanColor = "<color=#10FFFF>";
    public const string PinkColor = "<color=#FF0099>";
    public const string ColorEnd = "</color>";
    /// <summary>
    /// StageTitleEndMarkup closes color before size, so the size tag has to be opened first, for
    /// example StageTitleMarkup + CyanColor + title + StageTitleEndMarkup. Opening them the other
    /// way round would nest the tags wrongly.
    /// </summary>
    public const string StageTitleMarkup = "<size=40>";
    public const string MissionMarkup = "<size=22>";
    public const string SizeEnd = "</size>";
    public const string StageTitleEndMarkup = "</color></size>";

    // directory
    public const string ResourcesDirectory = "Resources";
	public const string StagesResourceDirectory = StagesDirectory;
	public const string BonusStagesResourceDirectory = BonusStagesDirectory;
	public const string DifficultiesResourceDirectory = DifficultiesDirectory;
	public const string HelmetsResourceDirectory = HelmetsDirectory;
	public const string ItemsResourceDirectory = ItemsDirectory;
	public const string WeaponsResourceDirectory = WeaponsDirectory;
	public const string ChaptersResourceDirectory = ChaptersDirectory;
	public const string OptionsResourceDirectory = "Options";
	public const string UserDataResourceDirectory = "Logs";
	public const string AchievementsResourceDirectory = AchievementsDirectory;
	public const string MenuDialoguesResourceDirectory = MenuDialoguesDirectory;
	public const string ShopSchematicsResourceDirectory = "ShopSchematics";
	public const string MandatoryRadioDialoguesResourceDirectory = MandatoryRadioDialoguesDirectory;
	public const string ReceiptTransactionListResourceDirectory = "ReceiptTransactionList";

	// Player Options
	public const string JoystickWeaponButtonXSetting = "JoystickWeaponButtonX";
	public const string JoystickWeaponButtonYSetting = "JoystickWeaponButtonY";
	public const string JoystickButtonXSetting = "JoystickButtonX";
	public const string JoystickButtonYSetting = "JoystickButtonY";
	public const string IsLeftControlSetting = "IsLeftControl";

	// New marker
	public const string NewMarkItem = "NewMark_Item";
	public const string NewMarkCatridge = "NewMark_Catridge";
	public const string NewMarkPrimaryWeapon = "NewMark_PrimaryWeapon";
	public const string NewMarkSecondaryWeapon = "NewMark_SecondaryWeapon";
	public const string NewMarkPrimaryWeaponUpgrade = "NewMark_PrimaryWeaponUpgrade";
	public const string NewMarkSecondaryWeaponUpgrade = "NewMark_SecondaryWeaponUpgrade";
	public const string NewMarkHelmet = "NewMark_Helmet";
	public const string NewMarkCutScene = "NewMark_CutScene";
	public const string NewMarkClearTime = "NewMark_ClearTime";
	public const string NewMarkAchievementComplete = "NewMark_AchievementComplete";
	public const string NewMarkAchievementOpen = "NewMark_AchievementOpen";

	public const string NewMarkShopWeapon = "NewMark_ShopWeapon";
	public const string NewMarkShopWeaponLevel = "NewMark_ShopWeaponLevel";
	public const string NewMarkDailyBox = "NewMark_DailyBox";
	public const string NewMarkSachikaCoupon = "NewMark_SachikaCoupon";
    public const string NewMarkBossRush = "NewMark_BossRush";

	// bullets
	public const string MaterialBulletType = "Material";
	public const string SchematicBulletType = "Schematic";
	public const string CartridgeBulletType = "Cartridge";
	// resource drop item level
	public const int MaterialItemLevel = 0;
	public const int SchematicItemLevel = 1;
	//Achievement set
	public const string ClearStageName = "ClearStage";
	public const string TimeLimitName = "TimeLimit";
	public const string PrevStageTimeLimitName = "PrevStageTimeLimit";
	/// <summary>
	/// Most checks come as a Limit/More pair on the same measure (time, pull back, move, weapon
	/// use); PrimaryWeaponMoreMoreName ends in a doubled More, and the value keeps it.
	/// </summary>
	public const string TimeMoreName = "TimeMore";
	public const string FinishPrimaryWeaponName = "FinishPrimaryWeapon";
	public const string FinishSecondaryWeaponName = "FinishSecondaryWeapon";
	public const string PrimaryWeaponComboName = "PrimaryWeaponCombo";
	public const string SecondaryWeaponComboName = "SecondaryWeaponCombo";
	public const string ComboName = "Combo";
	public const string PrimaryWeaponEvadeLimitName = "PrimaryWeaponEvadeLimit";
	public const string SecondaryWeaponEvadeLimitName = "SecondaryWeaponEvadeLimit";
	public const string PullBackLimitName = "PullBackLimit";
	public const string PullBackMoreName = "PullBackMore";
	public const string MoveLimitName = "MoveLimit";
	public const string MoveMoreName = "MoveMore";
	public const string PrimaryWeaponMoreMoreName = "PrimaryWeaponMoreMore";
	public const string PrimaryWeaponUseLimitName = "PrimaryWeaponUseLimit";
	public const string SecondaryWeaponUseLimitName = "SecondaryWeaponUseLimit";
	public const string SecondaryWeaponUseMoreName = "SecondaryWeaponUseMore";
	public const string DamageToBossSpecialWeaponName = "DamageToBossSpecialWeapon";
	public const string DamageToBossWeaponTypeName = "DamageToBossWeaponType";
	public const string KillAssistantEnemyMoreName = "KillAssistantEnemyMore";
	public const string GetItemMoreName = "GetItemMore";
	public const string GetSchematicName = "GetSchematic";
	public const string GetSpecialItemName = "GetSpecialItem";
	public const string ReviveLimitName = "ReviveLimit";
	public const string UseSpecialHelmetName = "UseSpecialHelmet";
	public const string PoisonLimitName = "PoisonLimit";
	public const string SpiderWebLimitName = "SpiderWebLimit";
	public const string KillDashJetSkiSoldierName = "KillDashJetSkiSoldier";
	public const string StopShootingPascalLaserName = "StopShootingPascalLaser";

	// User Data
	// coin
	public const string GoldSetting = "Gold";
	public const string PlatinumCoinSetting = "PlatinumCoin";
	// missions
	public const string OpenedPropertyName = "Opened";
	public const string PrevCompletedPropertyName = "PrevCompleted";
	public const string PrevConfirmedPropertyName = "PrevConfirmed";
	public const string GetSchematicPropertyName = "GetSchematic";
	public const string UsePrimaryPropertyName = "UsePrimary";
	public const string WalkPropertyName = "Walk";
	public const string RetryPropertyName = "Retry";
	public const string UseAllSecondaryPropertyName = "UseAllSecondary";
    public const string HaveWeaponPropertyName = "HaveWeapon";
    public const string HaveHelmetPropertyName = "HaveHelmet";
	public const string UseFuelPropertyName = "UseFuel";
	public const string SellItemPropertyName = "SellItem";
	public const string AcadeGamePropertyName = "AcadeGame";
	public const string CartridgePropertyName = "Cartridge";
	public const string ClearChapterPropertyName = "ClearChapter";
	public const string GainGoldPropertyName = "GainGold";
	public const string UseGoldPropertyName = "UseGold";
	
	// Achievement
	public const string KillBossPropertyName = "KillBoss";
	// Log
	public const string Combo = "Combo";
	public const string Revive = "Revive";
	public const string BuyWeapon = "BuyWeapon";     // 무기 구매
	public const string BulletTime = "BulletTime";
	public const string Achievement = "Achievement";
	public const string UpgradeWeapon = "UpgradeWeapon";     // 무기 강화
	public const string MaxUpgradeWeapon = "MaxUpgradeWeapon";
	public const string UseWeapon = "UseWeapon";
	public const string Suicide = "Suicide";
	public const string Pullback = "Pullback";
	public const string Radio = "Radio";
	public const string Die = "Die";
	public const string ChangeWeapon = "ChangeWeapon";
	public const string ChangeHelmet = "ChangeHelmet";
	public const string DieQuickly = "DieQuickly";
	public const string AttackQuickly = "AttackQuickly";
	public const string StayLongTime = "StayLongTime";
    public const string VisitShop = "VisitShop";
	public const string RetryReviveInStage = "RetryReviveInStage";
	public const string DieInStage = "DieInStage";
	public const string IgnoreItem = "IgnoreItem";
	public const string IgnoreRare = "IgnoreRare";
	public const string LastSachikaCoupon = "LastSachikaCoupon";
	// Mission data
	public const string Share = "Share";
	public const string Level = "Level";			// 레벨달성
	public const string BuytSchematic = "BuytSchematic";   // 설계도구매
	public const string GoldRateUp = "GoldRateUp";	// 획득 골드(재화)증가 여부
	public const string ExpRateUp = "ExpRateUp";	// 획득 Exp증가 여부
	public const string ItemRateUp = "ItemRateUp";	// 아이템 획득 증가 여부
	public const string RefillSecondaryWeapon = "RefillSecondaryWeapon";	// 보조무기 풀 충전 획득 여부
	public const string PrimaryWeaponDamageUp = "PrimaryWeaponDamageUp";	// 주무기 데미지 증가 여부
	public const string SecondaryWeaponDamageUp = "SecondaryWeaponDamageUp";	// 보조 무기 데미지 증가 여부
	public const string BulletTimeRate = "BulletTimeRate";
	public const string MoveSpeedRate = "MoveSpeedRate";
	public const string Screen_Grayscale = "Screen_Grayscale";
	public const string RetryFuelCostDecrease = "RetryFuelCostDecrease";
	public const string RetryFuelFreeRate = "RetryFuelFreeRate";
	public const string ReviveRate = "ReviveRate";	//부활
	public const string EvadeRate = "EvadeRate";
	public const string ItemMagnetScale = "ItemMagnetScale";	//아이템 자석 효과
	public const string PrimaryWeaponInstallSpeedUp = "PrimaryWeaponInstallSpeedUp";
	public const string SecondaryWeaponInstallSpeedUp = "SecondaryWeaponInstallSpeedUp";
	/// <summary>
	/// The percentage exists only in the name and text of these five steps (10 to 50, in tens); no
	/// numeric field holds it, so code that needs the number has to map each key to it.
	/// </summary>
	public const string SpecialWeaponDamageUp10p = "SpecialWeaponDamageUp10p";
	public const string SpecialWeaponDamageUp20p = "SpecialWeaponDamageUp20p";
	public const string SpecialWeaponDamageUp30p = "SpecialWeaponDamageUp30p";
	public const string SpecialWeaponDamageUp40p = "SpecialWeaponDamageUp40p";
	public const string SpecialWeaponDamageUp50p = "SpecialWeaponDamageUp50p";
	
	/// <summary>
	/// Player equals PlayerLayer and Ulrich equals StageUlrichName, so the same text works both as
	/// a layer or stage name and as a character name.
	/// </summary>
	public const string Player = "Player";
	public const string Enemy = "Enemy";
	public const string Hero = "Hero";

	public const string Leo = "Leo";
	public const string RetiredLeo = "RetiredLeo";
	public const string Yui = "Yui";
	public const string Cobra = "Cobra";
	public const string Diego = "Diego";
	public const string Ulrich = "Ulrich";
	public const string Pascal = "Pascal";
	public const string Sachika = "Sachika";
	public const string Popup = "Popup";
	public const string Ophelia = "Ophelia";

	/// <summary>
	/// The difficulty names; Normal has the same text as Normal2 below and as the Animator trigger
	/// TRIGGER_NORMAL.
	/// </summary>
	public const string Normal = "Normal";
	public const string Hard = "Hard";

	/// <summary>
	/// A second field for the text "Normal", needed because C# does not allow two members named
	/// Normal in one class.
	/// </summary>
	public const string Normal2 = "Normal";
	/// <summary>
	/// Several expression values differ from their field names: Angry is "Angry1", Embarrassed is
	/// "Embarrass1", Embarrassed2 is "Embarrass2", and Surpise is "Surprise"; matching uses the
	/// values.
	/// </summary>
	public const string Angry = "Angry1";
	public const string Angry2 = "Angry2";
	public const string Embarrassed = "Embarrass1";
	public const string Embarrassed2 = "Embarrass2";
	public const string Worry = "Worry";
	public const string Surpise = "Surprise";
	public const string Laugh = "Laugh";
	public const string Love = "Love";

	// Dialogue
	public const string EnterChapterEvent = "EnterChapter";
	// item
	public const string FirstGetHelmetEvent = "FirstGetHelmet";
	public const string FirstGetMaterialEvent = "FirstGetMaterial";
	public const string FirstGetSchematicEvent = "FirstGetSchematic";
	public const string FirstGetCatridgeEvent  = "FirstGetCatridge";
	public const string FirstUpgradeWeaponEvent = "FirstUpgradeWeapon";
	/// <summary>
	/// Same value as ClearStageName in the achievement set, so the text alone does not show whether
	/// a dialogue event or an achievement check was meant.
	/// </summary>
	public const string ClearStageEvent         = "ClearStage";
	public const string SachikaStageOpenEvent = "SachikaStageOpen";
	public const string FirstEnterGameModeEvent = "FirstEnterGameMode";
	// dialogue
	public const string SachikaCouponAnimationEvent = "SachikaCouponAnimation";
	public const string FirstDieEvent = "FirstDie";
	public const string GameStartEvent = "GameStart";
	public const string GameStart2Event = "GameStart2";
	public const string EnemyDieEvent = "EnemyDie";
	public const string EventSceneEvent = "EventScene";
	public const string StageSuccessFirstEvent = "StageSuccessFirst";
	public const string StageSuccessEvent = "StageSuccess";

	// Tutorial
	public const string Tutorial_StartEvent = "Tutorial_Start";
	public const string Tutorial_GivePrimaryWeaponEvent = "Tutorial_GivePrimaryWeapon";
	public const string Tutorial_AfterPlantBombEvent = "Tutorial_AfterPlantBomb";
	public const string Tutorial_AfterDestoryObjectEvent = "Tutorial_AfterDestoryObject";
	public const string Tutorial_EnemyAppearedEvent = "Tutorial_EnemyAppeared";
	public const string Tutorial_EnemyAttackEvent = "Tutorial_EnemyAttack";
	public const string Tutorial_EnemySecondAttackEvent = "Tutorial_EnemySecondAttack";
	public const string Tutorial_GiveSecondaryWeaponEvent = "Tutorial_GiveSecondaryWeapon";

	public const string UiFunctionName = "Ui";
	public const string ObjectFunctionName = "Object";
	public const string CameraShakeFunctionName = "CameraShake";
	/// <summary>
	/// The value is "DialogeFunction", spelled differently from the field name; code that compares
	/// against it has to use the value.
	/// </summary>
	public const string DialogueFunctionName = "DialogeFunction";
	/// <summary>
	/// The same words "Once" and "Loop" appear again as Animator hashes near the end; these are
	/// strings and those are ints, so one cannot stand in for the other.
	/// </summary>
	public const string OnceFunctionName = "Once";
	public const string LoopFunctionName = "Loop";

	// Joystick layout
	/// <summary>
	/// Anchored positions of the joystick and the weapon buttons, laid out for left-hand control
	/// (the default); right-hand control stores them mirrored on X. The values are the fallbacks
	/// Global.Copy.cs reads for the same PlayerPrefs keys. TutorialHandSelectPopup writes the right*
	/// positions as the settings popup writes the default ones (as is for left-hand control,
	/// mirrored for right-hand), so they hold the same layout.
	/// </summary>
	public static readonly Vector2 defaultJoystickPosition = new Vector2(1366f, -1298f);
	public static readonly Vector2 defaultWeaponPosition = new Vector2(1065f, 179f);
	public static readonly Vector2 rightJoystickButtonPosition = new Vector2(1366f, -1298f);
	public static readonly Vector2 rightJoystickWeaponButtonPosition = new Vector2(1065f, 179f);

	// Physics
	/// <summary>
	/// Unity's default 2D gravity, put back when a bonus stage is left.
	/// </summary>
	public static readonly Vector2 DEFAULT_GRAVITY = new Vector2(0f, -9.81f);
	/// <summary>
	/// Set by WitchIdol for its play (its time over puts (0, -9.8) back). No code gives another
	/// value, so it is Unity's default gravity.
	/// </summary>
	public static readonly Vector2 Magical_Sosho_Gravity = new Vector2(0f, -9.81f);

	// Animator
		public static readonly  int Beforeopen  = UnityEngine.Animator.StringToHash("BeforeOpen");
		public static readonly  int Open        = UnityEngine.Animator.StringToHash("Open");
		public static readonly  int Close       = UnityEngine.Animator.StringToHash("Close");
		public static readonly  int Closed      = UnityEngine.Animator.StringToHash("Closed");
		
		public static readonly  int Idle        = UnityEngine.Animator.StringToHash("Idle");
		public static readonly  int Beforeidle  = UnityEngine.Animator.StringToHash("BeforeIdle");

		public static readonly  int Idle2       = UnityEngine.Animator.StringToHash("Idle2");
		public static readonly  int Idlefly     = UnityEngine.Animator.StringToHash("IdleFly");
		public static readonly  int Active      = UnityEngine.Animator.StringToHash("Active");

        public static readonly  int Jump        = UnityEngine.Animator.StringToHash("Jump");
		public static readonly  int Animate     = UnityEngine.Animator.StringToHash("Animate");
		/// <summary>
		/// Named DieState because the class already has a member named Die (the log string "Die"),
		/// and C# does not allow two members with the same name.
		/// </summary>
		public static readonly  int DieState    = UnityEngine.Animator.StringToHash("Die");
		public static readonly  int Appear      = UnityEngine.Animator.StringToHash("Appear");
		/// <summary>
		/// The hash is taken from "Appear_Revers" exactly as written, so the controller's parameter
		/// or state must use that same spelling.
		/// </summary>
		public static readonly  int AppearRevers = UnityEngine.Animator.StringToHash("Appear_Revers");
		public static readonly  int Disappear   = UnityEngine.Animator.StringToHash("Disappear");
		public static readonly  int DisappearRevers = UnityEngine.Animator.StringToHash("Disappear_Revers");
		public static readonly  int End         = UnityEngine.Animator.StringToHash("End");
		
		public static readonly  int Destroy     = UnityEngine.Animator.StringToHash("Destroy");
		public static readonly  int Destroyed   = UnityEngine.Animator.StringToHash("Destroyed");
		public static readonly  int Empty       = UnityEngine.Animator.StringToHash("Empty");
		public static readonly  int Obtain      = UnityEngine.Animator.StringToHash("Obtain");
		public static readonly  int Obtained    = UnityEngine.Animator.StringToHash("Obtained");
		
		public static readonly  int Next        = UnityEngine.Animator.StringToHash("Next");
		public static readonly  int Move        = UnityEngine.Animator.StringToHash("Move");
		public static readonly  int Hit         = UnityEngine.Animator.StringToHash("Hit");
		public static readonly  int Solid       = UnityEngine.Animator.StringToHash("Solid");
		public static readonly  int Provoke     = UnityEngine.Animator.StringToHash("Provoke");
		public static readonly  int Provoke2    = UnityEngine.Animator.StringToHash("Provoke2");
		public static readonly  int ProvokeDamaged = UnityEngine.Animator.StringToHash("Provoke_Damaged");
		public static readonly  int Beforeattack = UnityEngine.Animator.StringToHash("BeforeAttack");
		public static readonly  int Attack      = UnityEngine.Animator.StringToHash("Attack");
		public static readonly  int Afterattack = UnityEngine.Animator.StringToHash("AfterAttack");
		public static readonly  int Beforeattack2 = UnityEngine.Animator.StringToHash("BeforeAttack2");
		public static readonly  int Attack2     = UnityEngine.Animator.StringToHash("Attack2");
		public static readonly  int Afterattack2= UnityEngine.Animator.StringToHash("AfterAttack2");
		public static readonly  int Attack3     = UnityEngine.Animator.StringToHash("Attack3");
		public static readonly  int Attack3left = UnityEngine.Animator.StringToHash("Attack3Left");
		public static readonly  int Attack3right= UnityEngine.Animator.StringToHash("Attack3Right");
		public static readonly  int Attack4     = UnityEngine.Animator.StringToHash("Attack4");
		/// <summary>
		/// The short names X and Y hash "MoveX" and "MoveY", so the field names do not show the
		/// parameter text.
		/// </summary>
		public static readonly  int X           = UnityEngine.Animator.StringToHash("MoveX");
		public static readonly  int Y           = UnityEngine.Animator.StringToHash("MoveY");

		public static readonly  int Attack2success = UnityEngine.Animator.StringToHash("Attack2Success");
		public static readonly  int Attack2fail = UnityEngine.Animator.StringToHash("Attack2Fail");

		public static readonly  int Intro = UnityEngine.Animator.StringToHash("Intro");
		public static readonly  int Intro2 = UnityEngine.Animator.StringToHash("Intro2");

		public static readonly  int Evade = UnityEngine.Animator.StringToHash("Evade");

		public static readonly  int After = UnityEngine.Animator.StringToHash("IdleAfter");

		// Local Animator
		public static readonly int Hit2      = UnityEngine.Animator.StringToHash("Hit2_Gig");
		public static readonly int Hit3 = UnityEngine.Animator.StringToHash("Hit3_Twitch");
		public static readonly int Hit4 = UnityEngine.Animator.StringToHash("Hit4_Escape");
		public static readonly int Hit5 = UnityEngine.Animator.StringToHash("Hit5_EscapeSuccess");
		public static readonly int Hit6 = UnityEngine.Animator.StringToHash("Hit6_TwitchSuccess");
		
		public static readonly int Twitch = UnityEngine.Animator.StringToHash("Twitch");
		public static readonly int TwitchSuccess = UnityEngine.Animator.StringToHash("TwitchSuccess");
		public static readonly int Escape        = UnityEngine.Animator.StringToHash("Escape");
		public static readonly int EscapeSuccess = UnityEngine.Animator.StringToHash("EscapeSuccess");

		public static readonly int Fire        = UnityEngine.Animator.StringToHash("Fire");
		public static readonly int FireFail    = UnityEngine.Animator.StringToHash("FireFail");
		public static readonly int FireSuccess = UnityEngine.Animator.StringToHash("FireSuccess");

		public static readonly int Attack2idle = UnityEngine.Animator.StringToHash("Attack2Idle");
		public static readonly int Attack2move = UnityEngine.Animator.StringToHash("Attack2Move");
		/// <summary>
		/// Named ReviveState because Revive is already the log string above; both come from the
		/// text "Revive".
		/// </summary>
		public static readonly int ReviveState = UnityEngine.Animator.StringToHash("Revive");
		public static readonly int Rotation    = UnityEngine.Animator.StringToHash("Rotation");
		public static readonly int Develop     = UnityEngine.Animator.StringToHash("Develop");
		public static readonly int Deactive    = UnityEngine.Animator.StringToHash("Deactive");
		public static readonly int ToFront     = UnityEngine.Animator.StringToHash("ToFront");
		public static readonly int ToBack      = UnityEngine.Animator.StringToHash("ToBack");

		public static readonly int BackClose   = UnityEngine.Animator.StringToHash("BackClose");

		/// <summary>
		/// Hashes of "Once" and "Loop", the same words as OnceFunctionName and LoopFunctionName,
		/// which stay strings.
		/// </summary>
		public static readonly int Once   = UnityEngine.Animator.StringToHash("Once");
		public static readonly int Loop   = UnityEngine.Animator.StringToHash("Loop");

		public static readonly int Tutorial   = UnityEngine.Animator.StringToHash("Tutorial");

		// Ids that only the callers' own spellings name. Where a parameter already has a field above,
		// the callers use that field. Each string is read from the name without its kind marker
		// (Trigger, Hash, Id, Key, Param, Anim) or owner prefix (LEO, GIG, PASCAL, MapAnim,
		// Magical_Sosho, Rocco_Projectile, ...), in the form of the strings above.

		// Triggers
		public static readonly int Paralysis = UnityEngine.Animator.StringToHash("Paralysis"); // Angero: paralysis
		/// <summary>
		/// The field names follow several naming styles, but only the hashed text matters, so
		/// "Fail" here is an ordinary parameter name with no LEO prefix.
		/// </summary>
		public static readonly int ANI_HASH_LEO_FAIL = UnityEngine.Animator.StringToHash("Fail");
		public static readonly int PROC_HASH_GIG_FIRE_END = UnityEngine.Animator.StringToHash("FireEnd");
		public static readonly int resetTrigger = UnityEngine.Animator.StringToHash("Reset");
		public static readonly int PROC_HASH_SPIKE_ON = UnityEngine.Animator.StringToHash("On");
		public static readonly int TriggerAttack3Top = UnityEngine.Animator.StringToHash("Attack3Top");
		public static readonly int TriggerAttack3Down = UnityEngine.Animator.StringToHash("Attack3Down");
		/// <summary>
		/// "BattleStart" and "StartBattle" give two different hashes; a controller that only
		/// defines one of these names does not respond to the other.
		/// </summary>
		public static readonly int TriggerBattleStart = UnityEngine.Animator.StringToHash("BattleStart");
		public static readonly int TriggerStartBattle = UnityEngine.Animator.StringToHash("StartBattle");
		public static readonly int TriggerPrepareIdleD = UnityEngine.Animator.StringToHash("PrepareIdleD");
		public static readonly int TriggerPrepareProvokeD = UnityEngine.Animator.StringToHash("PrepareProvokeD");
		public static readonly int param_attack1 = UnityEngine.Animator.StringToHash("Attack1");
		public static readonly int Dash = UnityEngine.Animator.StringToHash("Dash");
		public static readonly int HASH_DAMAGED = UnityEngine.Animator.StringToHash("Damaged");
		public static readonly int deadHashId = UnityEngine.Animator.StringToHash("Dead");
		public static readonly int spawnHashId = UnityEngine.Animator.StringToHash("Spawn");
		public static readonly int destroy1 = UnityEngine.Animator.StringToHash("Destroy1");
		public static readonly int idleSpecialHash = UnityEngine.Animator.StringToHash("IdleSpecial");
		public static readonly int idle_damaged = UnityEngine.Animator.StringToHash("IdleDamaged");
		public static readonly int norDamIdleId = UnityEngine.Animator.StringToHash("NorDamIdle");
		public static readonly int hashForceIdle = UnityEngine.Animator.StringToHash("ForceIdle");
		public static readonly int hashToDied = UnityEngine.Animator.StringToHash("ToDied");
		public static readonly int hashDoOn = UnityEngine.Animator.StringToHash("DoOn");
		public static readonly int landingKey = UnityEngine.Animator.StringToHash("Landing");
		public static readonly int startFallingKey = UnityEngine.Animator.StringToHash("StartFalling");
		public static readonly int k_ExPopString = UnityEngine.Animator.StringToHash("ExPop");
		public static readonly int thunderExplode = UnityEngine.Animator.StringToHash("Explode");
		public static readonly int Rocco_Projectile_Explosion_Trigger = UnityEngine.Animator.StringToHash("Explosion");
		public static readonly int Rocco_Projectile_FlySpin_Trigger = UnityEngine.Animator.StringToHash("FlySpin");
		public static readonly int TRIGGER_BIRTH = UnityEngine.Animator.StringToHash("Birth");
		/// <summary>
		/// The hash of "Normal", the same text as the difficulty constant Normal; the string
		/// constant and this int are separate values.
		/// </summary>
		public static readonly int TRIGGER_NORMAL = UnityEngine.Animator.StringToHash("Normal");
		public static readonly int Magical_Sosho_Trigger_Run = UnityEngine.Animator.StringToHash("Run");
		public static readonly int animTriggerAppearanceArma = UnityEngine.Animator.StringToHash("Appearance");
		public static readonly int wash = UnityEngine.Animator.StringToHash("Wash");
		public static readonly int TriggerStart = UnityEngine.Animator.StringToHash("Start");
		public static readonly int Start2 = UnityEngine.Animator.StringToHash("Start2");
		public static readonly int StartStaffRoll = UnityEngine.Animator.StringToHash("StartStaffRoll");
		public static readonly int IsIdleTrigger = UnityEngine.Animator.StringToHash("IsIdle");
		public static readonly int IsPressTrigger = UnityEngine.Animator.StringToHash("IsPress");
		public static readonly int AppearUpSync = UnityEngine.Animator.StringToHash("AppearUpSync");
		public static readonly int AppearDownSync = UnityEngine.Animator.StringToHash("AppearDownSync");
		public static readonly int DisappearUpSync = UnityEngine.Animator.StringToHash("DisappearUpSync");
		public static readonly int DisappearDownSync = UnityEngine.Animator.StringToHash("DisappearDownSync");
		public static readonly int MapAnimTrigger_Stay = UnityEngine.Animator.StringToHash("Stay");
		public static readonly int MapAnimTrigger_Up = UnityEngine.Animator.StringToHash("Up");

		// Ui triggers
		public static readonly int KEY_ANIM_POPUP_INIT = UnityEngine.Animator.StringToHash("Init");
		public static readonly int ShowTrigger = UnityEngine.Animator.StringToHash("Show");
		public static readonly int HideTrigger = UnityEngine.Animator.StringToHash("Hide");
		public static readonly int OnHide = UnityEngine.Animator.StringToHash("OnHide");
		public static readonly int TriggerOpenMenu = UnityEngine.Animator.StringToHash("OpenMenu");
		public static readonly int TriggerCloseMenu = UnityEngine.Animator.StringToHash("CloseMenu");
		public static readonly int readyAnimatorTriggerName = UnityEngine.Animator.StringToHash("Ready");
		public static readonly int buttonActiveAnimatorTriggerName = UnityEngine.Animator.StringToHash("ButtonActive");
		public static readonly int UPPER_OPEN = UnityEngine.Animator.StringToHash("UpperOpen");
		public static readonly int UPPER_CLOSE = UnityEngine.Animator.StringToHash("UpperClose");
		public static readonly int LOWER_CLOSE = UnityEngine.Animator.StringToHash("LowerClose");
		public static readonly int CHARACTER_JITTER_ONCE = UnityEngine.Animator.StringToHash("JitterOnce");
		public static readonly int CHARACTER_JITTER_LOOP = UnityEngine.Animator.StringToHash("JitterLoop");
		public static readonly int k_AnimationTrigger_1 = UnityEngine.Animator.StringToHash("AnimationTrigger_1");
		public static readonly int k_AnimationTrigger_2 = UnityEngine.Animator.StringToHash("AnimationTrigger_2");

		// Float parameters
		public static readonly int AnimParamBlend = UnityEngine.Animator.StringToHash("Blend");
		public static readonly int AnimParamDirection = UnityEngine.Animator.StringToHash("Direction");
		public static readonly int DirXHash = UnityEngine.Animator.StringToHash("DirX");
		public static readonly int DirYHash = UnityEngine.Animator.StringToHash("DirY");
		public static readonly int directionY = UnityEngine.Animator.StringToHash("DirectionY");
		public static readonly int PARAM_LOOK_X = UnityEngine.Animator.StringToHash("LookX");
		public static readonly int PARAM_LOOK_Y = UnityEngine.Animator.StringToHash("LookY");
		public static readonly int param_z = UnityEngine.Animator.StringToHash("Z");
		public static readonly int HASH_MOVE_TYPE = UnityEngine.Animator.StringToHash("MoveType");
		/// <summary>
		/// Hashes "MoveSpeedRate", the same text as the MoveSpeedRate string constant above.
		/// </summary>
		public static readonly int moveSpeedRateHashId = UnityEngine.Animator.StringToHash("MoveSpeedRate");
		public static readonly int angleRightKey = UnityEngine.Animator.StringToHash("AngleRight");
		public static readonly int inputHorizontalHashID = UnityEngine.Animator.StringToHash("InputHorizontal");
		public static readonly int inputVerticalHashID = UnityEngine.Animator.StringToHash("InputVertical");

		/// <summary>
		/// Helga's own states. IDLE, EVADE and PROVOKE are the fields Idle, Evade and Provoke above.
		/// </summary>
		public static class AnimatorState
		{
			/// <summary>
			/// A nested static class is a type of its own, so these fields are initialized on its
			/// own first use, separately from the outer class's fields.
			/// </summary>
			public static readonly int ADD_IDLE = UnityEngine.Animator.StringToHash("AddIdle");
			public static readonly int IDLE_LOOP = UnityEngine.Animator.StringToHash("IdleLoop");
		}

		/// <summary>
		/// Hans's float parameters. Its iEnd trigger is the field End above.
		/// </summary>
		public static class AnimParam
		{
			/// <summary>
			/// These are reached as MetaData.AnimParam.iHanmState and MetaData.AnimParam.iHanmDir,
			/// a second level below the outer class.
			/// </summary>
			public static readonly int iHanmState = UnityEngine.Animator.StringToHash("HanmState");
			public static readonly int iHanmDir = UnityEngine.Animator.StringToHash("HanmDir");
		}
}
