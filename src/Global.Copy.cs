/*
 * Exposes the player's save state as properties of the partial Global class and manages that
 * state's lifecycle. Properties read and write three stores: the entry in difficulties for the
 * current difficultyId, the resourceSaveData and optionSaveData objects, and a few raw PlayerPrefs
 * keys. LoadValues must run first, because it creates those objects and dictionaries and
 * configures the ObscuredPrefs encryption. The difficulty-keyed properties also need an entry for
 * the current difficultyId, or the Dictionary indexer throws KeyNotFoundException. The remaining
 * methods cover the first launch, loading existing prefs, wiping prefs while keeping control
 * layout, and restoring from encrypted cloud data.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public partial class Global
{
	/// <summary>
	/// mStageId holds an override used in boss-rush mode or for ids found in GameData's stage
	/// table. Otherwise the id lives in the current difficulty's entry, and an empty mStageId makes
	/// the getter fall back to it.
	/// </summary>
	public string stageId
	{
		get
		{
			if (!this.isBossRushMode && string.IsNullOrEmpty(this.mStageId))
			{
				return this.difficulties[this.difficultyId].stageId;
			}
			return this.mStageId;
		}
		set
		{
			// In boss-rush mode, or when the id is a known stage key, only the override is set.
			// The difficulty entry keeps its own stage.
			if (this.isBossRushMode || GameData.Instance.m_dicStage.ContainsKey(value))
			{
				this.mStageId = value;
				return;
			}
			// For an id missing from m_dicStage, the id is written into the difficulty entry. The
			// override is then cleared so the getter reads the entry back. For example, setting
			// "X" outside boss rush stores "X" there and leaves mStageId "".
			this.difficulties[this.difficultyId].stageId = value;
			this.mStageId = "";
		}
	}

	/// <summary>
	/// Unlike stageId, this ignores the mStageId override and boss-rush mode.
	/// </summary>
	public string GetDifficultyStageId()
	{
		return this.difficulties[this.difficultyId].stageId;
	}

	public bool isWaltzStage
	{
		get
		{
			// The comparison goes through stageId, so it sees the override or the difficulty
			// fallback, whichever the getter picks.
			return this.stageId == "Waltz";
		}
	}

	public string chapterId
	{
		get
		{
			return this.difficulties[this.difficultyId].chapterId;
		}
		set
		{
			this.difficulties[this.difficultyId].chapterId = value;
		}
	}

	public ObscuredInt playerLevel
	{
		get
		{
			return this.resourceSaveData.level;
		}
	}

	public string helmetId
	{
		get
		{
			return this.difficulties[this.difficultyId].helmetId;
		}
		set
		{
			this.difficulties[this.difficultyId].helmetId = value;
			// The effect manager is re-initialised after the new id is stored, so it reads the
			// updated helmet.
			HelmetEffectManager.Instance.Init();
		}
	}

	public string helmetIdForResourceLoad
	{
		get
		{
			return this.ConvertHelmetIdForResourceLoad(this.helmetId);
		}
	}

	public string ConvertHelmetIdForResourceLoad(string helmetId)
	{
		// Only the id "Basic" gets the current playerId appended. With playerId "P" it becomes
		// "BasicP", and every other id is returned unchanged.
		if (helmetId == "Basic")
		{
			helmetId += this.playerId;
		}
		return helmetId;
	}

	public string primaryWeaponId
	{
		get
		{
			return this.difficulties[this.difficultyId].primaryWeaponId;
		}
		set
		{
			this.difficulties[this.difficultyId].primaryWeaponId = value;
		}
	}

	public string secondaryWeaponId
	{
		get
		{
			return this.difficulties[this.difficultyId].secondaryWeaponId;
		}
		set
		{
			this.difficulties[this.difficultyId].secondaryWeaponId = value;
		}
	}

	public DateTime fuelChargeTime
	{
		get
		{
			return this.resourceSaveData.fuelChargeTime;
		}
	}

	public ObscuredInt dailyBoxCount
	{
		get
		{
			return this.resourceSaveData.dailyBoxCount;
		}
	}

	public ObscuredInt totalDailyBoxCount
	{
		get
		{
			return this.resourceSaveData.totalDailyBoxCount;
		}
	}

	public DateTime dailyBoxChargeTime
	{
		get
		{
			return this.resourceSaveData.dailyBoxChargeTime;
		}
	}

	public ObscuredBool isOpenDailyBoxMenu
	{
		get
		{
			return this.resourceSaveData.isOpenDailyBoxMenu;
		}
		set
		{
			this.resourceSaveData.isOpenDailyBoxMenu = value;
		}
	}

	public DateTime shopSchematicStartTime
	{
		get
		{
			return this.resourceSaveData.shopSchematicStartTime;
		}
	}

	public DateTime rookiePackStartTime
	{
		get
		{
			return this.resourceSaveData.rookiePackStartTime;
		}
	}

	public DateTime diegoPackStartTime
	{
		get
		{
			return this.resourceSaveData.diegoPackStartTime;
		}
	}

	public bool isUltimatePackStarted
	{
		get
		{
			return this.resourceSaveData.isUltimatePackStarted;
		}
		set
		{
			this.resourceSaveData.isUltimatePackStarted = value;
		}
	}

	public bool isKillerPackStarted
	{
		get
		{
			return this.resourceSaveData.isKillerPackStarted;
		}
		set
		{
			this.resourceSaveData.isKillerPackStarted = value;
		}
	}

	public bool isRookiePackStarted
	{
		get
		{
			return this.resourceSaveData.isRookiePackStarted;
		}
		set
		{
			this.resourceSaveData.isRookiePackStarted = value;
		}
	}

	public bool isDiegoPackStarted
	{
		get
		{
			return this.resourceSaveData.isDiegoPackStarted;
		}
		set
		{
			this.resourceSaveData.isDiegoPackStarted = value;
		}
	}

	public DateTime cobraPackStartTime
	{
		get
		{
			return this.resourceSaveData.cobraPackStartTime;
		}
	}

	public bool isCobraPackStarted
	{
		get
		{
			return this.resourceSaveData.isCobraPackStarted;
		}
		set
		{
			this.resourceSaveData.isCobraPackStarted = value;
		}
	}

	public bool isLeftControl
	{
		get
		{
			// An absent key counts as true. The key lives in plain PlayerPrefs, so
			// DeleteAllPrefsExceptGlobalSettings can carry it across a wipe.
			return !PlayerPrefs.HasKey("IsLeftControl") || PlayerPrefs.GetInt("IsLeftControl") == 1;
		}
		set
		{
			PlayerPrefs.SetInt("IsLeftControl", value ? 1 : 0);
		}
	}

	public bool isOneHand
	{
		get
		{
			return this.optionSaveData.isOneHand;
		}
		set
		{
			this.optionSaveData.isOneHand = value;
		}
	}

	public bool useRecording
	{
		get
		{
			return this.optionSaveData.useRecording;
		}
		set
		{
			this.optionSaveData.useRecording = value;
		}
	}

	public bool useRecordingFaceCam
	{
		get
		{
			return this.optionSaveData.useRecordingFaceCam;
		}
		set
		{
			this.optionSaveData.useRecordingFaceCam = value;
		}
	}

	public Global.RateUs rateUs
	{
		get
		{
			return this.optionSaveData.rateUs;
		}
		set
		{
			this.optionSaveData.rateUs = value;
		}
	}

	public bool isDeclinedLogin
	{
		get
		{
			return this.optionSaveData.isDeclinedLogin;
		}
		set
		{
			this.optionSaveData.isDeclinedLogin = value;
		}
	}

	public bool isAutoCloudSave
	{
		get
		{
			return this.optionSaveData.isAutoCloudSave;
		}
		set
		{
			this.optionSaveData.isAutoCloudSave = value;
		}
	}

	public bool isLocalNotification
	{
		get
		{
			return this.optionSaveData.isLocalNotification;
		}
		set
		{
			this.optionSaveData.isLocalNotification = value;
		}
	}

	public bool isSafeAreaJoystick
	{
		get
		{
			return this.optionSaveData.isSafeAreaJoystick;
		}
		set
		{
			this.optionSaveData.isSafeAreaJoystick = value;
		}
	}

	public bool joystickFixedPosition
	{
		get
		{
			return this.optionSaveData.joystickFixedPosition;
		}
		set
		{
			this.optionSaveData.joystickFixedPosition = value;
		}
	}

	public bool useCrossyRoadMovement
	{
		get
		{
			return this.optionSaveData.useCrossyRoadMovement;
		}
		set
		{
			this.optionSaveData.useCrossyRoadMovement = value;
		}
	}

	public SystemLanguage language
	{
		get
		{
			return this.optionSaveData.language;
		}
		set
		{
			this.optionSaveData.language = value;
		}
	}

	public bool soundOn
	{
		get
		{
			return this.optionSaveData.soundOn;
		}
	}

	/// <summary>
	/// The flag is saved first. SoundManager is then told to mute effects when value is false:
	/// muffle becomes 1 and muffle != 0 is true.
	/// </summary>
	public void SetSoundOn(bool value)
	{
		this.optionSaveData.soundOn = value;
		SoundManager instance = SoundManager.Instance;
		int muffle;
		if (value)
		{
			muffle = 0;
		}
		else
		{
			muffle = 1;
		}
		instance.MuteAllEffect(muffle != 0);
	}

	public bool musicOn
	{
		get
		{
			return this.optionSaveData.musicOn;
		}
	}

	/// <summary>
	/// Same pattern as SetSoundOn, applied to music.
	/// </summary>
	public void SetMusicOn(bool value)
	{
		this.optionSaveData.musicOn = value;
		SoundManager instance = SoundManager.Instance;
		int muffle;
		if (value)
		{
			muffle = 0;
		}
		else
		{
			muffle = 1;
		}
		instance.MuteMusic(muffle != 0);
	}

	public string difficultyId
	{
		get
		{
			return this.optionSaveData.difficultyId;
		}
	}

	public bool IsNormalDifficulty()
	{
		return this.difficultyId == "Normal";
	}

	public bool CanUseDifficulty()
	{
		// Difficulty features are available only on "Normal" and outside boss-rush mode.
		return this.IsNormalDifficulty() && !this.isBossRushMode;
	}

	public void SetDifficulty(string difficultyId)
	{
		this.optionSaveData.difficultyId = difficultyId;
	}

	public string playerId
	{
		get
		{
			// The player id is derived from GameData's difficulty table, so changing the
			// difficulty can change playerId and the Basic helmet resource name.
			return GameData.Instance.m_dicDifficulty[this.difficultyId].playerId;
		}
	}

	public ObscuredInt funnelStep
	{
		get
		{
			return this.resourceSaveData.funnelStep;
		}
		set
		{
			this.resourceSaveData.funnelStep = value;
		}
	}

	public ObscuredInt appLicensingState
	{
		get
		{
			return this.resourceSaveData.appLicensingState;
		}
		set
		{
			this.resourceSaveData.appLicensingState = value;
		}
	}

	/// <summary>
	/// The loadValues flag makes this run once. Later calls return early and leave the existing
	/// collections and anti-cheat setup in place.
	/// </summary>
	public void LoadValues()
	{
		if (this.loadValues)
		{
			return;
		}
		this.loadValues = true;
		// The anti-cheat and ObscuredPrefs settings are configured before any save collections are
		// created or read.
		this.InitObscured();
		this.cloudData = new Dictionary<string, string>();
		this.resourceSaveData = new ResourceSaveData();
		this.optionSaveData = new OptionSaveData();
		this.logs = new Dictionary<string, int>();
		this.difficulties = new Dictionary<string, DifficultySaveData>();
		this.helmets = new Dictionary<string, HelmetSaveData>();
		this.items = new Dictionary<string, ItemSaveData>();
		this.weapons = new Dictionary<string, WeaponSaveData>();
		this.stages = new Dictionary<string, StageSaveData>();
		this.bonusStages = new Dictionary<string, BonusStageSaveData>();
		this.chapters = new Dictionary<string, ChapterSaveData>();
		this.achievements = new Dictionary<string, AchievementSaveData>();
		this.menuDialogues = new Dictionary<string, MenuDialogueSaveData>();
		this.shopSchematics = new Dictionary<string, ShopSchematicSaveData>();
		this.newItemIds = new List<string>();
		this.newWeaponIds = new List<string>();
		this.ResetPlayTimer();
	}

	private void InitObscured()
	{
		// These register the callbacks that fire when memory tampering, altered prefs or saves
		// from another device are detected.
		ObscuredCheatingDetector.StartDetection(new UnityEngine.Events.UnityAction(this.MemoryHackDetected));
		ObscuredPrefs.onAlterationDetected = new Action(this.PlayerPrefsHackDetected);
		ObscuredPrefs.onPossibleForeignSavesDetected = new Action(this.PlayerPrefsForeignSavesDetected);
		ObscuredString.SetNewCryptoKey("chchcdh");
		ObscuredInt.SetNewCryptoKey(-1018);
		ObscuredFloat.SetNewCryptoKey(912);
		// Whether saves from another device are read follows the GameData configuration flag.
		ObscuredPrefs.readForeignSaves = GameData.Instance.m_etcInfo.useProductionReceiptChecker;
		ObscuredPrefs.ForceLockToDeviceInit();
		ObscuredPrefs.lockToDevice = ObscuredPrefs.DeviceLockLevel.Soft;
		ObscuredPrefs.CryptoKey = "chchprech";
	}

	/// <summary>
	/// This produces first-launch defaults by clearing every collection and resetting each resource
	/// and option field.
	/// </summary>
	private void ResetSaveData()
	{
		this.difficulties.Clear();
		this.logs.Clear();
		this.helmets.Clear();
		this.items.Clear();
		this.weapons.Clear();
		this.stages.Clear();
		this.bonusStages.Clear();
		this.chapters.Clear();
		this.achievements.Clear();
		this.menuDialogues.Clear();
		this.shopSchematics.Clear();
		this.newItemIds.Clear();
		this.newWeaponIds.Clear();
		this.resourceSaveData.userId = SystemInfo.deviceUniqueIdentifier;
		this.resourceSaveData.level = 1;
		// The level table is indexed by level - 1 for exp but by level for fuel. With level 1, exp
		// comes from entry 0 and maxFuel from entry 1.
		this.resourceSaveData.exp = GameData.Instance.m_dicLevel[this.resourceSaveData.level - 1].exp;
		this.resourceSaveData.totalGold = GameData.Instance.m_etcInfo.startGold;
		this.resourceSaveData.platinumCoin = GameData.Instance.m_etcInfo.startPlatinumCoin;
		this.resourceSaveData.cashCoin = 0;
		this.resourceSaveData.fuel = GameData.Instance.m_dicLevel[this.resourceSaveData.level].maxFuel;
		this.resourceSaveData.fuelChargeTime = this.CalculateFuelChargeTime();
		this.resourceSaveData.totalPlayTime = 0L;
		this.resourceSaveData.dailyBoxCount = 0;
		this.resourceSaveData.totalDailyBoxCount = 0;
		this.ResetDailyBoxChargeTime(1);
		this.resourceSaveData.isOpenDailyBoxMenu = false;
		this.ResetShopSchematicStartTime(0);
		this.ResetRookiePackStartTime(GameData.Instance.m_etcInfo.maxRookiePackRemainHour);
		this.resourceSaveData.isRookiePackStarted = false;
		this.ResetDiegoPackStartTime(GameData.Instance.m_etcInfo.maxDiegoPackRemainHour);
		this.resourceSaveData.isDiegoPackStarted = false;
		this.resourceSaveData.isUltimatePackStarted = false;
		this.resourceSaveData.isKillerPackStarted = false;
		this.resourceSaveData.isUnlimitedFuel = false;
		this.resourceSaveData.userAgreements = false;
		this.resourceSaveData.userAgreementsUpdateVersion = 1;
		this.resourceSaveData.checkUnderAge = false;
		this.resourceSaveData.bossRushHighStage1 = 0;
		this.resourceSaveData.bossRushHighStage2 = 0;
		this.resourceSaveData.isOpenBossRushMenu = false;
		this.resourceSaveData.lastClearedStageId = "Waltz";
		this.optionSaveData.isLeftControl = true;
		this.optionSaveData.isOneHand = false;
		// Recording is enabled by default based on the device memory size check.
		this.optionSaveData.useRecording = (SystemInfo.systemMemorySize > -608);
		this.optionSaveData.soundOn = true;
		this.optionSaveData.musicOn = true;
		this.optionSaveData.rateUs = Global.RateUs.None;
		this.optionSaveData.isDeclinedLogin = false;
		this.optionSaveData.isAutoCloudSave = true;
		this.optionSaveData.isLocalNotification = true;
		this.optionSaveData.language = Utils.GetLanguage();
		this.optionSaveData.isSafeAreaJoystick = false;
		this.optionSaveData.joystickFixedPosition = false;
		this.optionSaveData.useCrossyRoadMovement = false;
		// StartNewDifficulty runs before the stageId assignment below, because that setter may
		// index the current difficulty's entry.
		this.StartNewDifficulty(GameData.Instance.GetFirstDifficulty());
		this.stageId = GameData.Instance.m_etcInfo.introStageId;
		// The starting level is recorded in the logs under "Level".
		this.IncreaseLog("Level", 1, string.Empty);
	}

	/// <summary>
	/// InitSave runs first and SaveAll second, so the freshly initialised state is the one
	/// persisted.
	/// </summary>
	private void ResetGame()
	{
		this.InitSave();
		this.SaveAll();
	}

	/// <summary>
	/// The refreshed flag limits this to one run. The "Difficulties" key decides whether an
	/// existing save is loaded or the prefs are wiped and fresh defaults are created.
	/// </summary>
	public void RefreshLastPlayedTime()
	{
		if (this.refreshed)
		{
			return;
		}
		this.refreshed = true;
		if (ObscuredPrefs.HasKey("Difficulties"))
		{
			this.LoadAll();
			NewMarkManager.Instance.LoadAll();
			return;
		}
		// With no "Difficulties" key, whatever prefs exist are deleted before the reset, so the
		// defaults start from empty storage.
		this.DeleteAllPrefs();
		this.ResetSave();
		NewMarkManager.Instance.ResetSave();
	}

	public void DeleteAllPrefsExceptGlobalSettings()
	{
		// The left-control flag and the two joystick positions are read into locals before the
		// wipe and written back after it.
		bool isLeftControl = this.isLeftControl;
		// Both coordinates of a joystick position are read and restored only when its X key
		// exists. When it is absent, the local defaults stay unused and nothing is written.
		bool flag = PlayerPrefs.HasKey("JoystickWeaponButtonX");
		float num = 1065f;
		float num2 = 179f;
		if (flag)
		{
			num = PlayerPrefs.GetFloat("JoystickWeaponButtonX");
			num2 = PlayerPrefs.GetFloat("JoystickWeaponButtonY");
		}
		bool flag2 = PlayerPrefs.HasKey("JoystickButtonX");
		float num3 = 1366f;
		float num4 = -1298f;
		if (flag2)
		{
			num3 = PlayerPrefs.GetFloat("JoystickButtonX");
			num4 = PlayerPrefs.GetFloat("JoystickButtonY");
		}
		ObscuredPrefs.DeleteAll();
		ObscuredPrefs.Save();
		// This is written unconditionally, so after the wipe the key exists. A previously absent
		// key is restored as true, matching the getter's default.
		this.isLeftControl = isLeftControl;
		if (flag)
		{
			PlayerPrefs.SetFloat("JoystickWeaponButtonX", num);
			PlayerPrefs.SetFloat("JoystickWeaponButtonY", num2);
		}
		if (flag2)
		{
			PlayerPrefs.SetFloat("JoystickButtonX", num3);
			PlayerPrefs.SetFloat("JoystickButtonY", num4);
		}
	}

	/// <summary>
	/// Sound is stopped and the play timer reset before the prefs are deleted. The in-memory save,
	/// new marks, achievement list, alarm panel and displayed level are then reset to match.
	/// </summary>
	public void ResetSaveFile()
	{
		SoundManager.Instance.StopAllEffect();
		SoundManager.Instance.StopMusic(666f);
		this.ResetPlayTimer();
		this.DeleteAllPrefs();
		this.ResetSave();
		NewMarkManager.Instance.ResetSave();
		AchievementManager.Instance.ResetList();
		GlobalUi.Instance.achievementAlarmPanel.Reset();
		ExpViewer.level = 1;
	}

	public void ReceiveCloudLoad(string encryptedData, string key)
	{
		// The game is reset and saved before the cloud values are applied. The loaded data is then
		// saved for both Global and NewMarkManager.
		this.ResetGame();
		// The payload is decrypted with the given key into a serialized string-to-string
		// dictionary, which becomes cloudData.
		string info = ObscuredString.EncryptDecrypt(encryptedData, key);
		this.DeserializeObject<Dictionary<string, string>>(ref this.cloudData, info);
		this.LoadAllFromCloudData(this.cloudData);
		NewMarkManager.Instance.LoadAllFromCloudData(this.cloudData);
		this.SaveAll();
		NewMarkManager.Instance.SaveAll();
		AchievementManager.Instance.ResetList();
		GlobalUi.Instance.LanguageChanged();
		// After the restore, the language-dependent UI is refreshed and the scene loader returns
		// to the logo scene.
		GlobalUi.Instance.sceneLoader.GotoLogo();
	}

	/// <summary>
	/// The payload is decrypted into a local dictionary, leaving cloudData and the current save
	/// untouched.
	/// </summary>
	public ResourceSaveData DecryptedForeignResource(string encryptedData, string key)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		string info = ObscuredString.EncryptDecrypt(encryptedData, key);
		this.DeserializeObject<Dictionary<string, string>>(ref dictionary, info);
		// When the payload has no "Resources" entry, null is returned rather than an empty
		// resource object.
		if (!dictionary.ContainsKey("Resources"))
		{
			return null;
		}
		ResourceSaveData result = new ResourceSaveData();
		this.DeserializeObject<ResourceSaveData>(ref result, dictionary["Resources"]);
		return result;
	}

	/// <summary>
	/// The stored ObscuredPrefs value is mirrored into the cloud data under the same key, then
	/// returned to the caller.
	/// </summary>
	public string GetSetCloudData(string key)
	{
		string str = ObscuredPrefs.GetString(key);
		this.SetCloudData(key, str);
		return str;
	}
}
