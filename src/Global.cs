/*
 * Keeps one player's save state in a singleton that is created on first use: a resource record, an
 * option record, and per-id dictionaries for difficulties, weapons, stages and similar data, with
 * properties in front of them. Init must run first. It arms tamper detection, sets the
 * obscured-type keys and allocates every container, and it does so only once. LoadOrSaveFirst then
 * either loads the existing prefs or wipes them and writes fresh defaults through InitSave and
 * SaveAll. Many properties go through the record for the current difficulty, so difficultyId must
 * name an entry in _difficulties before they are used. A cloud restore resets everything, decrypts
 * and deserializes a string dictionary, loads from it, saves, and returns to the logo scene.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class Global
{
    public enum Difficulty
    {
        Normal,
        Hard
    }

    public enum FunnelStep
    {
        None,
        FtueStart,
        CutScene,
        TutorialStart,
        TutorialEnd,
        MainMenu,
        FtueEnd
    }

    public enum NewState
    {
        New,
        Old
    }

    public enum OpenState
    {
        Closed,
        Open
    }

    public enum RateUs
    {
        None,
        Rated,
        Remind,
        Declined
    }

    public enum WeaponState
    {
        Closed,
        Developing,
        Open
    }

    #region Initialization

    static Global _instance;

    /// <summary>
    /// The first read creates the object with new but does not call Init, so callers still have to
    /// call Init before touching any save data.
    /// </summary>
    public static Global Instance
    {
        get
        {
            if (_instance == null)
                _instance = new Global();

            return _instance;
        }
    }

    public static bool HasInstance
    {
        get { return _instance != null; }
    }

    /// <summary>
    /// One-shot guards: _isInited makes Init idempotent, and _isLoaded makes LoadOrSaveFirst run
    /// its load-or-create branch a single time per process.
    /// </summary>
    bool _isInited;
    bool _isLoaded;

    DateTime _playStartTime;

    /// <summary>
    /// Holds the dictionary deserialized from the most recent cloud payload, keyed by section name
    /// such as "Resources", and it is handed to both Global and NewMarkManager loaders.
    /// </summary>
    Dictionary<string, string> _dicLoadedCloudData;

    ResourceSaveData _resource;
    OptionSaveData _option;
    Dictionary<string, int> _mapIdOrders;
    /// <summary>
    /// Keyed by difficulty id. Every per-difficulty property indexes it with difficultyId, so an id
    /// with no entry throws KeyNotFoundException instead of returning a default.
    /// </summary>
    Dictionary<string, DifficultySaveData> _difficulties;
    Dictionary<string, int> _logs;
    Dictionary<string, HelmetSaveData> _helmets;
    Dictionary<string, ItemSaveData> _items;
    Dictionary<string, WeaponSaveData> _weapons;
    Dictionary<string, StageSaveData> _stages;
    Dictionary<string, BonusStageSaveData> _bonusStage;
    Dictionary<string, ChapterSaveData> _chapters;
    Dictionary<string, AchievementSaveData> _achievements;
    Dictionary<string, MenuDialogueSaveData> _menuDialogues;
    Dictionary<string, ShopSchematicSaveData> _shopSchematic;
    List<string> showedMandatoryRadioDialogues;
    List<string> containsReceiptTransactionList;
    List<string> _watchAdGoldRewardsDateHistory;
    List<string> _watchAdExpRewardsDateHistory;

    public bool stateFlag1;
    public bool stateFlag2;
    public bool stateFlag3;
    public bool stateFlag4;
    public bool stateFlag5;
    public bool stateFlag6;
    public int stateValue1;
    public int stateValue2;
    public int stateValue3;

    // Kept for this run only, not saved.
    public int age;
    public int birthYear;
    public int birthMonth;

    public bool isViewCutSceneByMainMenu;
    public bool isGameMode;
    public bool isOpenBossRush;
    public string resultBossrushId = string.Empty;
    public bool isRateUsCondition;
    public bool isOpenMenuDialogue;
    public bool isDifficultyOpen;
    public bool isLastStageVictory;
    public string bonusStageGainGoldPopupData = string.Empty;

    /// <summary>
    /// Override stage id used for boss rush or game-mode stages. When it is empty, the stageId
    /// getter falls back to the current difficulty's own stageId.
    /// </summary>
    string _stageId;

    public string _deviceUniqueId = string.Empty;
    public string _orderId = string.Empty;

    /// <summary>
    /// Allocates all containers with new, while InitSave only clears them, so InitSave and
    /// everything after it depend on this having run first.
    /// </summary>
    public void Init()
    {
        if (_isInited)
            return;

        _isInited = true;

        // Runs before the save records below are constructed, so the crypto keys and detection
        // callbacks are in place before any obscured field is created.
        InitObscured();

        _dicLoadedCloudData = new Dictionary<string, string>();

        _resource = new ResourceSaveData();
        _option = new OptionSaveData();
        _mapIdOrders = new Dictionary<string, int>();
        _difficulties = new Dictionary<string, DifficultySaveData>();
        _logs = new Dictionary<string, int>();
        _helmets = new Dictionary<string, HelmetSaveData>();
        _items = new Dictionary<string, ItemSaveData>();
        _weapons = new Dictionary<string, WeaponSaveData>();
        _stages = new Dictionary<string, StageSaveData>();
        _bonusStage = new Dictionary<string, BonusStageSaveData>();
        _chapters = new Dictionary<string, ChapterSaveData>();
        _achievements = new Dictionary<string, AchievementSaveData>();
        _menuDialogues = new Dictionary<string, MenuDialogueSaveData>();
        _shopSchematic = new Dictionary<string, ShopSchematicSaveData>();
        showedMandatoryRadioDialogues = new List<string>();
        containsReceiptTransactionList = new List<string>();
        _watchAdGoldRewardsDateHistory = new List<string>();
        _watchAdExpRewardsDateHistory = new List<string>();

        ResetPlayTimer();
    }

    void InitObscured()
    {
        // The three callbacks registered here and below are members of this partial class and are
        // the points where detected tampering surfaces.
        ObscuredCheatingDetector.StartDetection(MemoryHackDetected);

        ObscuredPrefs.onAlterationDetected = PlayerPrefsHackDetected;
        ObscuredPrefs.onPossibleForeignSavesDetected = PlayerPrefsForeignSavesDetected;

        ObscuredString.SetNewCryptoKey("chchcdh");
        ObscuredInt.SetNewCryptoKey(8053);
        ObscuredFloat.SetNewCryptoKey(3435);

        // The foreign-save setting comes from game config. Device locking is initialized next, and
        // only after that is the lock level set to Soft, with the prefs key assigned last.
        ObscuredPrefs.readForeignSaves = GameData.Instance.m_etcInfo.readForeignSaves;
        ObscuredPrefs.ForceLockToDeviceInit();
        ObscuredPrefs.lockToDevice = ObscuredPrefs.DeviceLockLevel.Soft;
        ObscuredPrefs.CryptoKey = "chchprech";
    }

    /// <summary>
    /// Restores the defaults in place: the collections are emptied rather than replaced, and the
    /// resource and option fields are overwritten one by one. Nothing is persisted here; ResetSave
    /// follows this with SaveAll.
    /// </summary>
    void InitSave()
    {
        _difficulties.Clear();
        _logs.Clear();
        _mapIdOrders.Clear();
        _helmets.Clear();
        _items.Clear();
        _weapons.Clear();
        _stages.Clear();
        _bonusStage.Clear();
        _chapters.Clear();
        _achievements.Clear();
        _menuDialogues.Clear();
        _shopSchematic.Clear();
        showedMandatoryRadioDialogues.Clear();
        containsReceiptTransactionList.Clear();
        _watchAdGoldRewardsDateHistory.Clear();
        _watchAdExpRewardsDateHistory.Clear();

        _resource.userId = SystemInfo.deviceUniqueIdentifier;
        // With level 1, exp is read from m_dicLevel[0] while fuel at the line below reads
        // m_dicLevel[1], so the level table needs at least two entries.
        _resource.level = 1;
        _resource.exp = GameData.Instance.m_dicLevel[_resource.level - 1].currExp;

        _resource.totalGold = GameData.Instance.m_etcInfo.initTotalGold;
        _resource.platinumCoin = GameData.Instance.m_etcInfo.initPlatinumCoin;
        _resource.cashCoin = 0;
        _resource.fuel = GameData.Instance.m_dicLevel[_resource.level].maxFuel;
        _resource.fuelChargeTime = CalculateFuelChargeTime();

        _resource.totalPlayTime = 0;

        _resource.dailyBoxCount = 0; //For Bonus@150311
        _resource.totalDailyBoxCount = 0; //For Bonus@170111
        ResetDailyBoxChargeTime(1);
        _resource.isOpenDailyBoxMenu = false; //For Bonus

        ResetShopSchematicStartTime(0);

        // The configured delays are truncated to whole units by the int cast before they are
        // passed on.
        ResetRookiePackStartTime((int)GameData.Instance.m_etcInfo.rookiePackDelayTime);
        _resource.isRookiePackStarted = false;
        ResetDiegoPackStartTime((int)GameData.Instance.m_etcInfo.diegoPackDelayTime);
        _resource.isDiegoPackStarted = false;
        _resource.isUltimatePackStarted = false;
        _resource.isKillerPackStarted = false;
        _resource.isUnlimitedFuel = false;

        _resource.userAgreements = false;
        _resource.userAgreementsUpdateVersion = 1; // First Version.
        _resource.checkUnderAge = false;
        _resource.bossRushHighStage1 = 0;
        _resource.bossRushHighStage2 = 0;
        _resource.isOpenBossRushMenu = false;
        // This literal matches the id isTutorial compares against.
        _resource.lastClearedStageId = "Waltz";

        _option.isLeftControl = true;
        _option.isOneHand = false;
        // SystemInfo.systemMemorySize is in megabytes, so a 2048 MB device starts with recording
        // off and a 3072 MB device with it on.
        _option.useRecording = SystemInfo.systemMemorySize > 2200;
        _option.soundOn = true;
        _option.musicOn = true;
        _option.rateUs = RateUs.None; //For Bonus
        _option.isDeclinedLogin = false;
        _option.isAutoCloudSave = true;
        _option.isLocalNotification = true;
        _option.language = Utils.GetLanguage();
        _option.forceTouchOn = false;
        _option.joystickFixedPosition = false;
        _option.joystickHideDPad = false;

        // The stageId setter below writes into _difficulties[difficultyId] unless the id is a game
        // mode, so the difficulty entry has to exist before that assignment.
        StartNewDifficulty(GameData.Instance.GetFirstDifficulty());
        stageId = GameData.Instance.m_etcInfo.tutorialStageId;

        IncreaseLog("Level", 1, string.Empty);
    }

    /// <summary>
    /// Defaults first, then persistence, so the saved state always matches a freshly initialized
    /// one.
    /// </summary>
    void ResetSave()
    {
        InitSave();
        SaveAll();
    }

    /// <summary>
    /// The "Difficulties" key serves as the marker of an existing save. Without it, any leftover
    /// prefs are wiped before defaults are written, so a partial old save never mixes with the new
    /// one.
    /// </summary>
    public void LoadOrSaveFirst()
    {
        if (_isLoaded)
            return;

        _isLoaded = true;

        if (ObscuredPrefs.HasKey("Difficulties")) // hasn't key then SaveFirst
        {
            LoadAll();
            NewMarkManager.Instance.LoadAll();
        }
        else
        {
            DeleteAllPrefs();
            ResetSave();

            NewMarkManager.Instance.ResetSave();
        }
    }

    /// <summary>
    /// Keeps the left-control choice and both joystick button positions across the full prefs wipe.
    /// They are captured first and written back as raw PlayerPrefs afterwards, so they survive a
    /// reset or a cloud load.
    /// </summary>
    public void DeleteAllPrefs()
    {
        // Read through the property, so an absent key is captured as true and written back as 1.
        bool leftControl = isLeftControl;

        bool hasJoystickWeaponButtonPosition = PlayerPrefs.HasKey("JoystickWeaponButtonX");
        float joystickWeaponButtonPositionX = 0;
        float joystickWeaponButtonPositionY = 0;
        // Only the X key is checked. Y is read on the assumption that it was saved alongside X,
        // and PlayerPrefs.GetFloat yields 0 for a missing key.
        if (hasJoystickWeaponButtonPosition)
        {
            joystickWeaponButtonPositionX = PlayerPrefs.GetFloat("JoystickWeaponButtonX");
            joystickWeaponButtonPositionY = PlayerPrefs.GetFloat("JoystickWeaponButtonY");
        }

        bool hasJoystickButtonPosition = PlayerPrefs.HasKey("JoystickButtonX");
        float joystickButtonPositionX = 0;
        float joystickButtonPositionY = 0;
        if (hasJoystickButtonPosition)
        {
            joystickButtonPositionX = PlayerPrefs.GetFloat("JoystickButtonX");
            joystickButtonPositionY = PlayerPrefs.GetFloat("JoystickButtonY");
        }

        ObscuredPrefs.DeleteAll();
        ObscuredPrefs.Save();

        isLeftControl = leftControl;

        if (hasJoystickWeaponButtonPosition)
        {
            PlayerPrefs.SetFloat("JoystickWeaponButtonX", joystickWeaponButtonPositionX);
            PlayerPrefs.SetFloat("JoystickWeaponButtonY", joystickWeaponButtonPositionY);
        }

        if (hasJoystickButtonPosition)
        {
            PlayerPrefs.SetFloat("JoystickButtonX", joystickButtonPositionX);
            PlayerPrefs.SetFloat("JoystickButtonY", joystickButtonPositionY);
        }
    }

    /// <summary>
    /// Stops audio, wipes prefs, rewrites defaults for Global and NewMarkManager, and resets the
    /// achievement UI. ExpViewer.level is set to 1 to match the level InitSave writes.
    /// </summary>
    public void ResetGame()
    {
        SoundManager.Instance.StopAllEffect();
        SoundManager.Instance.StopMusic();
        ResetPlayTimer();

        DeleteAllPrefs();
        ResetSave();
        NewMarkManager.Instance.ResetSave();

        AchievementManager.Instance.ResetList();
        GlobalUi.Instance.achievementAlarmPanel.Reset();

        ExpViewer.level = 1;

    }

    /// <summary>
    /// Starts from a full ResetGame and then loads both Global and NewMarkManager from the
    /// decrypted dictionary. Both are saved before the achievement list is rebuilt and the scene
    /// jumps to the logo.
    /// </summary>
    public void LoadCloudData(string encryptedData, string key)
    {
        ResetGame();

        string decryptData = ObscuredString.EncryptDecrypt(encryptedData, key);
        DeserializeObject(ref _dicLoadedCloudData, decryptData);

        LoadAllFromCloudData(_dicLoadedCloudData);
        NewMarkManager.Instance.LoadAllFromCloudData(_dicLoadedCloudData);

        SaveAll();
        NewMarkManager.Instance.SaveAll();

        AchievementManager.Instance.ResetList();

        GlobalUi.Instance.LanguageChanged();
        GlobalUi.Instance.sceneLoader.GotoLogo();
    }

    /// <summary>
    /// Decrypts and parses the payload into a local dictionary without touching live state, so only
    /// the resources section can be inspected. It returns null when the payload has no "Resources"
    /// entry.
    /// </summary>
    public ResourceSaveData ExtractResourceFromCloudData(string encryptedData, string key)
    {
        Dictionary<string, string> splitData = new Dictionary<string, string>();

        string decryptData = ObscuredString.EncryptDecrypt(encryptedData, key);
        DeserializeObject(ref splitData, decryptData);

        if(!splitData.ContainsKey("Resources"))
            return null;

        ResourceSaveData resourceSaveData = new ResourceSaveData();
        DeserializeObject(ref resourceSaveData, splitData["Resources"]);

        return resourceSaveData;
    }

    #endregion

    #region Resource

    /// <summary>
    /// Returns the live dictionary, not a copy, so changes made by callers alter the saved
    /// achievement state directly.
    /// </summary>
    public Dictionary<string, AchievementSaveData> GetAchievements()
    {
        return _achievements;
    }
    #region Resource Access

    /// <summary>
    /// Currency and progress values are exposed read-only here; their writes happen elsewhere in
    /// the class.
    /// </summary>
    public ObscuredInt totalGold
    {
        get
        {
            return _resource.totalGold;
        }
    }

    public ObscuredInt platinumCoin
    {
        get
        {
            return _resource.platinumCoin;
        }
    }
    public ObscuredInt cashCoin
    {
        get
        {
            return _resource.cashCoin;
        }
    }

    public string userId
    {
        get
        {
            return _resource.userId;
        }
        set
        {
            _resource.userId = value;
        }
    }

    public long totalPlayTime
    {
        get
        {
            return _resource.totalPlayTime;
        }
        set
        {
            _resource.totalPlayTime = value;
        }
    }

    public string cloudSaveDescription
    {
        get
        {
            return _resource.cloudSaveDescription;
        }
        set
        {
            _resource.cloudSaveDescription = value;
        }
    }

    public long cloudSaveTimestamp
    {
        get
        {
            return _resource.cloudSaveTimestamp;
        }
        set
        {
            _resource.cloudSaveTimestamp = value;
        }
    }

    public ObscuredInt exp
    {
        get
        {
            return _resource.exp;
        }
    }

    bool _isBossRushMode;

    public bool isBossRushMode
    {
        get { return _isBossRushMode; }
        set { _isBossRushMode = value; }
    }

    /// <summary>
    /// Outside boss rush, an empty override falls back to the difficulty's stageId, while boss rush
    /// always returns _stageId even if it is empty. Setting a game-mode id, for example a key of
    /// m_dicGameMode, stores it as the override; setting an ordinary stage writes the difficulty
    /// record and clears the override so later reads fall back.
    /// </summary>
    public string stageId
    {
        get
        {
            if (!isBossRushMode && string.IsNullOrEmpty(_stageId))
                return (string) _difficulties[difficultyId].stageId;

            return _stageId; //@For InGameResult.OnClick_Replay
        }
        set
        {
            if (isBossRushMode || GameData.Instance.m_dicGameMode.ContainsKey(value))
            {
                _stageId = value; //@For InGameResult.OnClick_Replay
            }
            else
            {
                _difficulties[difficultyId].stageId = value;
                _stageId = string.Empty;
            }
        }
    }

    // need to user monitoring
    public string GetStageIdExcloudeGameMode()
    {
        // Reads the difficulty record directly, ignoring any boss rush or game-mode override held
        // in _stageId.
        return _difficulties[difficultyId].stageId;
    }

    /// <summary>
    /// Compares the effective stageId, override included, against the literal id rather than
    /// m_etcInfo.tutorialStageId.
    /// </summary>
    public bool isTutorial
    {
        get
        {
            return stageId == "Waltz";
        }
    }

    public string chapterId
    {
        get
        {
            return _difficulties[difficultyId].chapterId;
        }
        set
        {
            _difficulties[difficultyId].chapterId = value;
        }
    }

    public ObscuredInt level
    {
        get
        {
            return _resource.level;
        }
    }

    /// <summary>
    /// After the id changes, HelmetEffectManager is initialized again so its state follows the new
    /// helmet.
    /// </summary>
    public string helmetId
    {
        get
        {
            return _difficulties[difficultyId].helmetId;
        }
        set
        {
            _difficulties[difficultyId].helmetId = value;
            HelmetEffectManager.Instance.Init();
        }
    }

    public string helmetIdForResourceLoad
    {
        get
        {
            return ConvertHelmetIdForResourceLoad(helmetId);
        }
    }

    /// <summary>
    /// Only the "Basic" helmet is varied per player: with playerId "P2" it becomes "BasicP2". Every
    /// other id is returned unchanged.
    /// </summary>
    public string ConvertHelmetIdForResourceLoad(string helmetId)
    {
        if (helmetId == "Basic")
        {
            helmetId += playerId;
        }
        return helmetId;
    }
    #endregion

    #region DailyBox
    public ObscuredInt dailyBoxCount
    {
        get
        {
            return _resource.dailyBoxCount;
        }
    }

    public ObscuredInt totalDailyBoxCount
    {
        get
        {
            return _resource.totalDailyBoxCount;
        }
    }

    // KR:  보급 시간 리셋함수
    // ENG : Reset the supply time function.
    public void ApplyDailyBoxChargeTime([Optional] int amount)
    {
        // Called without an argument, amount arrives as 0, because [Optional] without a default
        // value passes default(int).
        _resource.dailyBoxChargeTime = CalculateDailyBoxChargeTime(amount);
    }

    public DateTime dailyBoxChargeTime
    {
        get
        {
            return _resource.dailyBoxChargeTime;
        }
    }

    public ObscuredBool isOpenDailyBoxMenu
    {
        get
        {
            return _resource.isOpenDailyBoxMenu;
        }
        set
        {
            _resource.isOpenDailyBoxMenu = value;
        }
    }

    #endregion

    #region Upgrade
    /// <summary>
    /// Equipped weapons are kept per difficulty, so switching difficulty switches the loadout.
    /// </summary>
    public string primaryWeaponId
    {
        get
        {
            return _difficulties[difficultyId].primaryWeaponId;
        }
        set
        {
            _difficulties[difficultyId].primaryWeaponId = value;
        }
    }

    public string secondaryWeaponId
    {
        get
        {
            return _difficulties[difficultyId].secondaryWeaponId;
        }
        set
        {
            _difficulties[difficultyId].secondaryWeaponId = value;
        }
    }
    #endregion

    #region SchematicShop
    public DateTime fuelChargeTime
    {
        get
        {
            return _resource.fuelChargeTime;
        }
    }

    public DateTime shopSchematicStartTime
    {
        get
        {
            return _resource.shopSchematicStartTime;
        }
    }

    public DateTime rookiePackStartTime
    {
        get
        {
            return _resource.rookiePackStartTime;
        }
    }

    public DateTime diegoPackStartTime
    {
        get
        {
            return _resource.diegoPackStartTime;
        }
    }

    /// <summary>
    /// The pack flags are stored as obscured values and cast to plain bool on read.
    /// </summary>
    public bool isUltimatePackStarted
    {
        get
        {
            return (bool)_resource.isUltimatePackStarted;
        }
        set
        {
            _resource.isUltimatePackStarted = value;
        }
    }

    //New : Killer Pack
    public bool isKillerPackStarted
    {
        get
        {
            return (bool)_resource.isKillerPackStarted;
        }
        set
        {
            _resource.isKillerPackStarted = value;
        }
    }

    /// <summary>
    /// Returns false for unknown weapons. Otherwise max is the sum of schematicCount over the
    /// weapon's whole upgradeList. With counts [5, 10, 15], max is 30: an unowned weapon holding 4
    /// may add 10, since 4 + 10 ≤ 30.
    /// </summary>
    public bool CanAddSchematic(string weaponId, int count)
    {
        if (!GameData.Instance.m_dicWeapon.ContainsKey(weaponId))
            return false;

        int itemCount = GameData.Instance.m_dicWeapon[weaponId].upgradeList.Length;

        // weaponId에 필요한 총 설계도 수
        int max = 0;
        for (int i = 0; i < itemCount; i++)
        {
            max = max + GameData.Instance.m_dicWeapon[weaponId].upgradeList[i].schematicCount;
        }

        WeaponSaveData weaponSaveData = GetWeapon(weaponId);

        // 현재 weaponId에 필요한 설계도의 수가 존재하지 않는 경우
        if (weaponSaveData == null)
        {
            if (GetItemCount(weaponId) + count <= max)
                return true;
        }
        else
        {
            // For an owned weapon with nextUpgradeCount 1, the loop adds the first entry (5), so
            // holding 20 and adding 6 gives 31 > 30 and returns false. A nextUpgradeCount at or
            // past itemCount also returns false.
            int nextUpgradeCount = (int)weaponSaveData.nextUpgradeCount;

            int maxUpgrade = 0;
            // upgradeGameDictionary가 전테 진행된 경우는 더이상 증가되지 않는다.
            if (nextUpgradeCount + 1 >= itemCount && weaponSaveData.state == WeaponState.Developing)
                return false;

            // nextUpgradeCount 다음에 필요한 설계도수를 계산한다.
            if (nextUpgradeCount < itemCount)
            {
                for (int i = 0; i < nextUpgradeCount; i++)
                {
                    maxUpgrade = maxUpgrade + GameData.Instance.m_dicWeapon[weaponId].upgradeList[i].schematicCount;
                }

                int make = maxUpgrade + (int)GetItemCount(weaponId) + count;

                if (make <= max)
                    return true;
            }
        }

        return false;
    }

    public bool isDiegoPackStarted
    {
        get
        {
            return (bool)_resource.isDiegoPackStarted;
        }
        set
        {
            _resource.isDiegoPackStarted = value;
        }
    }

    public DateTime cobraPackStartTime
    {
        get
        {
            return _resource.cobraPackStartTime;
        }
    }

    public bool isCobraPackStarted
    {
        get
        {
            return (bool)_resource.isCobraPackStarted;
        }
        set
        {
            _resource.isCobraPackStarted = value;
        }
    }
    #endregion

    #region Option
    /// <summary>
    /// Stored in plain PlayerPrefs rather than the option record, and reads as true when the key is
    /// absent; DeleteAllPrefs restores it for that reason.
    /// </summary>
    public bool isLeftControl
    {
        get
        {
            return !PlayerPrefs.HasKey("IsLeftControl") || PlayerPrefs.GetInt("IsLeftControl") == 1;
        }
        set
        {
            PlayerPrefs.SetInt("IsLeftControl", (value ? 1 : 0));
        }
    }

    public bool isOneHand
    {
        get
        {
            return (bool)_option.isOneHand;
        }
        set
        {
            _option.isOneHand = value;
        }
    }

    public bool useRecording
    {
        get
        {
            return (bool)_option.useRecording;
        }
        set
        {
            _option.useRecording = value;
        }
    }

    /// <summary>
    /// InitSave does not assign this option, so after a reset it keeps its in-memory value.
    /// </summary>
    public bool useRecordingFaceCam
    {
        get
        {
            return (bool)_option.useRecordingFaceCam;
        }
        set
        {
            _option.useRecordingFaceCam = value;
        }
    }

    public RateUs rateUs // @For Bonus
    {
        get
        {
            return (RateUs)_option.rateUs;
        }
        set
        {
            _option.rateUs = value;
        }
    }

    public bool isDeclinedLogin
    {
        get
        {
            return (bool)_option.isDeclinedLogin;
        }
        set
        {
            _option.isDeclinedLogin = value;
        }
    }

    public bool isAutoCloudSave
    {
        get
        {
            return (bool)_option.isAutoCloudSave;
        }
        set
        {
            _option.isAutoCloudSave = value;
        }
    }

    public bool isLocalNotification
    {
        get
        {
            return (bool)_option.isLocalNotification;
        }
        set
        {
            _option.isLocalNotification = value;
        }
    }

    public bool forceTouchOn
    {
        get
        {
            return (bool)_option.forceTouchOn;
        }
        set
        {
            _option.forceTouchOn = value;
        }
    }

    public bool joystickFixedPosition
    {
        get
        {
            return (bool)_option.joystickFixedPosition;
        }
        set
        {
            _option.joystickFixedPosition = value;
        }
    }

    public bool joystickHideDPad
    {
        get
        {
            return (bool)_option.joystickHideDPad;
        }
        set
        {
            _option.joystickHideDPad = value;
        }
    }

    public SystemLanguage language
    {
        get
        {
            return (SystemLanguage)_option.language;
        }

        set
        {
            _option.language = value;
        }
    }

    // Option => Sound Management
    public bool soundOn
    {
        get
        {
            return (bool)_option.soundOn;
        }
    }
    /// <summary>
    /// Updates the option and mutes or unmutes sound effects immediately. Nothing is saved here.
    /// </summary>
    public void PlaySound(bool value)
    {
        _option.soundOn = value;
        SoundManager.Instance.MuteAllEffect(!value);
    }

    public bool musicOn
    {
        get
        {
            return (bool)_option.musicOn;
        }
    }
    /// <summary>
    /// Same pattern as PlaySound, but for music: the stored flag and the actual mute state are
    /// changed together.
    /// </summary>
    public void PlayMusic(bool value)
    {
        _option.musicOn = value;
        SoundManager.Instance.MuteMusic(!value);
    }

    /// <summary>
    /// The key used by every per-difficulty property; "Normal" is the id IsNormalDifficulty tests
    /// for.
    /// </summary>
    public string difficultyId
    {
        get
        {
            return _option.difficultyId;
        }
    }

    public bool IsNormalDifficulty()
    {
        return difficultyId == "Normal";
    }

    /// <summary>
    /// Event scenes are shown only on Normal difficulty and never in boss rush.
    /// </summary>
    public bool ShowEventScene()
    {
        return IsNormalDifficulty() && !isBossRushMode;
    }

    public void SetDifficulty(string difficultyId)
    {
        _option.difficultyId = difficultyId;
    }

    /// <summary>
    /// Resolved through GameData's difficulty table, so it changes with SetDifficulty and thereby
    /// also changes helmetIdForResourceLoad.
    /// </summary>
    public string playerId
    {
        get
        {
            return GameData.Instance.m_dicDifficulty[difficultyId].playerId;
        }
    }
    #endregion

    #region Test for Log

    /// <summary>
    /// Held as an int in the resource record. InitSave does not assign it, so a reset leaves the
    /// in-memory value untouched.
    /// </summary>
    public ObscuredInt funnelStep
    {
        get
        {
            return _resource.funnelStep;
        }
        set
        {
            _resource.funnelStep = value;
        }
    }

    #endregion

    #region App Licensing

    /// <summary>
    /// Kept in the resource record, so it goes wherever that record is saved. InitSave does not set
    /// it, and a reset keeps its current value.
    /// </summary>
    public ObscuredInt appLicensingState
    {
        get
        {
            return _resource.appLicensingState;
        }
        set
        {
            _resource.appLicensingState = value;
        }
    }

    #endregion

    #endregion
}
