/*
 * Tracks which game items the player has not yet seen, so the UI can show "new" badges, and keeps
 * that state in one lazily created shared instance. Each category lives in memory as a list of
 * ids, an id-to-NewState dictionary, a counter or a flag, and is stored as a JSON string under its
 * own fixed key. Every save writes that key to ObscuredPrefs and to Global's cloud data, and every
 * local load pushes the value it read to the cloud data as well. Init must run before loading,
 * querying or changing anything, because it allocates the collections those methods dereference.
 * Adding or removing a mark changes memory and then rewrites the affected key, unless isSave is
 * false; in that case the caller must later call a public Save method or SaveAll.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;

public class NewMarkManager
{
	/// <summary>
	/// Categories of marks. The All_* values are aggregates that only HasNew answers; IsNew, AddNew
	/// and RemoveNews ignore them. DailyBox has no AddNew case and must be raised through
	/// AddNewDailyBox.
	/// </summary>
	public enum NewIconMarkType
	{
		PrimaryWeapon = 0,
		SecondaryWeapon = 1,
		Catridge = 2,
		Helmet = 3,
		ClearTime = 4,
		All_Inventory = 5,
		PrimaryWeaponUpgrade = 6,
		SecondaryWeaponUpgrade = 7,
		All_WeaponsUpgrades = 8,
		ShopWeapon = 9,
		ShopWeaponLevel = 10,
		AchievementComplete = 11,
		AchievementOpen = 12,
		DailyBox = 13,
		CutScene = 14,
		All_Modes = 15,
		SachikaCoupon = 16,
		BossRush = 17
	}

	/// <summary>
	/// State of a dictionary entry. Old means the id has been seen but is still remembered, so
	/// AddNew will not flag it as New again.
	/// </summary>
	public enum NewState
	{
		New = 0,
		Old = 1
	}

	/// <summary>
	/// Created on first access through Instance and reused afterwards.
	/// </summary>
	private static NewMarkManager instance;

	/// <summary>
	/// AddNewDailyBox keeps this at 0 or 1, but a loaded value can be any int; HasNew only tests
	/// whether it is greater than 0.
	/// </summary>
	private int newDailyBoxCount;

	private bool isNewSachikaCoupon;

	private bool isNewBossRush;

	/// <summary>
	/// For every list category, an id being present means it is new. Seeing the category removes
	/// the id from the list.
	/// </summary>
	private List<string> newPrimaryWeapons;

	private List<string> newSecondaryWeapons;

	private List<string> newPrimaryWeaponUpgrades;

	private List<string> newSecondaryWeaponUpgrades;

	private List<string> newHelmets;

	private List<string> newCutScenes;

	private List<string> newClearTimes;

	private List<string> newAchievementCompletes;

	/// <summary>
	/// For every dictionary category, entries stay after they are seen and flip to Old. Only
	/// InitSave removes them.
	/// </summary>
	private Dictionary<string, NewState> newCatridges;

	private Dictionary<string, NewState> newShopWeapons;

	private Dictionary<string, NewState> newShopWeaponLevels;

	private Dictionary<string, NewState> newAchievementOpens;

	/// <summary>
	/// Makes Init run once, so a later call cannot wipe state that has already been loaded.
	/// </summary>
	private bool isInitialized;

	public static NewMarkManager Instance
	{
		get
		{
			if (instance != null)
			{
				return instance;
			}
			instance = new NewMarkManager();
			return instance;
		}
	}

	/// <summary>
	/// Gives every field its empty default. It must run before LoadAll, because DeserializeObject
	/// leaves a field unchanged when its key has no data, and an unallocated collection would then
	/// stay null for HasNew and AddNew.
	/// </summary>
	public void Init()
	{
		if (!isInitialized)
		{
			isInitialized = true;
			newDailyBoxCount = 0;
			isNewSachikaCoupon = false;
			isNewBossRush = false;
			newPrimaryWeapons = new List<string>();
			newSecondaryWeapons = new List<string>();
			newPrimaryWeaponUpgrades = new List<string>();
			newSecondaryWeaponUpgrades = new List<string>();
			newHelmets = new List<string>();
			newCutScenes = new List<string>();
			newClearTimes = new List<string>();
			newAchievementCompletes = new List<string>();
			newCatridges = new Dictionary<string, NewState>();
			newShopWeapons = new Dictionary<string, NewState>();
			newShopWeaponLevels = new Dictionary<string, NewState>();
			newAchievementOpens = new Dictionary<string, NewState>();
		}
	}

	/// <summary>
	/// Reads one key from ObscuredPrefs and pushes the same string into the cloud data, so the
	/// cloud copy matches local storage even when the value is empty.
	/// </summary>
	public string LoadPrefsAndSetCloudData(string key)
	{
		string @string = ObscuredPrefs.GetString(key);
		Global.Instance.SetCloudData(key, @string);
		return @string;
	}

	/// <summary>
	/// Takes the field by ref, so one generic method can overwrite any field. Null or empty input
	/// leaves the field as it was. A parse result of null (for example the JSON text null for a
	/// list) is not assigned either. Only JsonReaderException is caught and logged, and then the
	/// field keeps its previous value. Example: the input ["w1"] replaces newPrimaryWeapons with a
	/// new list holding w1.
	/// </summary>
	public void DeserializeObject<T>(ref T saveData, string jsonEncoded)
	{
		if (string.IsNullOrEmpty(jsonEncoded))
		{
			return;
		}
		try
		{
			T val = JsonConvert.DeserializeObject<T>(jsonEncoded);
			if (val != null)
			{
				saveData = val;
			}
		}
		catch (JsonReaderException ex)
		{
			Debug.Log("Failed to deserialize. Reason: " + ex.Message);
		}
	}

	/// <summary>
	/// Loads all fifteen keys from local storage and mirrors each one to the cloud data. A key with
	/// no stored data keeps the value Init gave it.
	/// </summary>
	public void LoadAll()
	{
		DeserializeObject(ref newDailyBoxCount, LoadPrefsAndSetCloudData("NewMark_DailyBox"));
		DeserializeObject(ref isNewSachikaCoupon, LoadPrefsAndSetCloudData("NewMark_SachikaCoupon"));
		DeserializeObject(ref isNewBossRush, LoadPrefsAndSetCloudData("NewMark_BossRush"));
		DeserializeObject(ref newPrimaryWeapons, LoadPrefsAndSetCloudData("NewMark_PrimaryWeapon"));
		DeserializeObject(ref newSecondaryWeapons, LoadPrefsAndSetCloudData("NewMark_SecondaryWeapon"));
		DeserializeObject(ref newPrimaryWeaponUpgrades, LoadPrefsAndSetCloudData("NewMark_PrimaryWeaponUpgrade"));
		DeserializeObject(ref newSecondaryWeaponUpgrades, LoadPrefsAndSetCloudData("NewMark_SecondaryWeaponUpgrade"));
		DeserializeObject(ref newHelmets, LoadPrefsAndSetCloudData("NewMark_Helmet"));
		DeserializeObject(ref newCutScenes, LoadPrefsAndSetCloudData("NewMark_CutScene"));
		DeserializeObject(ref newClearTimes, LoadPrefsAndSetCloudData("NewMark_ClearTime"));
		DeserializeObject(ref newAchievementCompletes, LoadPrefsAndSetCloudData("NewMark_AchievementComplete"));
		DeserializeObject(ref newCatridges, LoadPrefsAndSetCloudData("NewMark_Catridge"));
		DeserializeObject(ref newShopWeapons, LoadPrefsAndSetCloudData("NewMark_ShopWeapon"));
		DeserializeObject(ref newShopWeaponLevels, LoadPrefsAndSetCloudData("NewMark_ShopWeaponLevel"));
		DeserializeObject(ref newAchievementOpens, LoadPrefsAndSetCloudData("NewMark_AchievementOpen"));
	}

	/// <summary>
	/// Applies a cloud snapshot key by key. A missing key keeps the current in-memory value.
	/// Nothing is written to ObscuredPrefs here; the loaded values reach local storage only when
	/// the matching save method runs. The argument must not be null.
	/// </summary>
	public void LoadAllFromCloudData(Dictionary<string, string> cloudData)
	{
		if (cloudData.ContainsKey("NewMark_DailyBox"))
		{
			DeserializeObject(ref newDailyBoxCount, cloudData["NewMark_DailyBox"]);
		}
		if (cloudData.ContainsKey("NewMark_SachikaCoupon"))
		{
			DeserializeObject(ref isNewSachikaCoupon, cloudData["NewMark_SachikaCoupon"]);
		}
		if (cloudData.ContainsKey("NewMark_BossRush"))
		{
			DeserializeObject(ref isNewBossRush, cloudData["NewMark_BossRush"]);
		}
		if (cloudData.ContainsKey("NewMark_PrimaryWeapon"))
		{
			DeserializeObject(ref newPrimaryWeapons, cloudData["NewMark_PrimaryWeapon"]);
		}
		if (cloudData.ContainsKey("NewMark_SecondaryWeapon"))
		{
			DeserializeObject(ref newSecondaryWeapons, cloudData["NewMark_SecondaryWeapon"]);
		}
		if (cloudData.ContainsKey("NewMark_PrimaryWeaponUpgrade"))
		{
			DeserializeObject(ref newPrimaryWeaponUpgrades, cloudData["NewMark_PrimaryWeaponUpgrade"]);
		}
		if (cloudData.ContainsKey("NewMark_SecondaryWeaponUpgrade"))
		{
			DeserializeObject(ref newSecondaryWeaponUpgrades, cloudData["NewMark_SecondaryWeaponUpgrade"]);
		}
		if (cloudData.ContainsKey("NewMark_Helmet"))
		{
			DeserializeObject(ref newHelmets, cloudData["NewMark_Helmet"]);
		}
		if (cloudData.ContainsKey("NewMark_CutScene"))
		{
			DeserializeObject(ref newCutScenes, cloudData["NewMark_CutScene"]);
		}
		if (cloudData.ContainsKey("NewMark_ClearTime"))
		{
			DeserializeObject(ref newClearTimes, cloudData["NewMark_ClearTime"]);
		}
		if (cloudData.ContainsKey("NewMark_AchievementComplete"))
		{
			DeserializeObject(ref newAchievementCompletes, cloudData["NewMark_AchievementComplete"]);
		}
		if (cloudData.ContainsKey("NewMark_Catridge"))
		{
			DeserializeObject(ref newCatridges, cloudData["NewMark_Catridge"]);
		}
		if (cloudData.ContainsKey("NewMark_ShopWeapon"))
		{
			DeserializeObject(ref newShopWeapons, cloudData["NewMark_ShopWeapon"]);
		}
		if (cloudData.ContainsKey("NewMark_ShopWeaponLevel"))
		{
			DeserializeObject(ref newShopWeaponLevels, cloudData["NewMark_ShopWeaponLevel"]);
		}
		if (cloudData.ContainsKey("NewMark_AchievementOpen"))
		{
			DeserializeObject(ref newAchievementOpens, cloudData["NewMark_AchievementOpen"]);
		}
	}

	/// <summary>
	/// Clears the collections in place rather than replacing them, so Init must have run first.
	/// Nothing is persisted here.
	/// </summary>
	private void InitSave()
	{
		newDailyBoxCount = 0;
		isNewSachikaCoupon = false;
		isNewBossRush = false;
		newPrimaryWeapons.Clear();
		newSecondaryWeapons.Clear();
		newPrimaryWeaponUpgrades.Clear();
		newSecondaryWeaponUpgrades.Clear();
		newHelmets.Clear();
		newCutScenes.Clear();
		newClearTimes.Clear();
		newAchievementCompletes.Clear();
		newCatridges.Clear();
		newShopWeapons.Clear();
		newShopWeaponLevels.Clear();
		newAchievementOpens.Clear();
	}

	/// <summary>
	/// Empties every category and then writes the empty state under all fifteen keys.
	/// </summary>
	public void ResetSave()
	{
		InitSave();
		SaveAll();
	}

	/// <summary>
	/// Reports whether a category has anything new. List categories test Count, and dictionary
	/// categories need at least one value equal to New. Example: Catridge entries {a: Old, b: New}
	/// give true, while {a: Old} gives false. ClearTime and ShopWeapon-free aggregates not listed
	/// here fall through to false.
	/// </summary>
	public bool HasNew(NewIconMarkType markType)
	{
		switch (markType)
		{
		case NewIconMarkType.DailyBox:
			return newDailyBoxCount > 0;
		case NewIconMarkType.SachikaCoupon:
			return isNewSachikaCoupon;
		case NewIconMarkType.BossRush:
			return isNewBossRush;
		case NewIconMarkType.PrimaryWeapon:
			return newPrimaryWeapons.Count > 0;
		case NewIconMarkType.SecondaryWeapon:
			return newSecondaryWeapons.Count > 0;
		case NewIconMarkType.PrimaryWeaponUpgrade:
			return newPrimaryWeaponUpgrades.Count > 0;
		case NewIconMarkType.SecondaryWeaponUpgrade:
			return newSecondaryWeaponUpgrades.Count > 0;
		case NewIconMarkType.Helmet:
			return newHelmets.Count > 0;
		case NewIconMarkType.CutScene:
			return newCutScenes.Count > 0;
		// All_Modes is true if any cartridge is New (checked by a recursive call), any cutscene is
		// listed, or either the coupon flag or the boss-rush flag is set.
		case NewIconMarkType.All_Modes:
			if (HasNew(NewIconMarkType.Catridge) || newCutScenes.Count > 0 || isNewSachikaCoupon || isNewBossRush)
			{
				return true;
			}
			return false;
		// All_Inventory is true if at least one primary weapon, secondary weapon or helmet is
		// listed.
		case NewIconMarkType.All_Inventory:
			if (newPrimaryWeapons.Count <= 0 && newSecondaryWeapons.Count <= 0 && newHelmets.Count <= 0)
			{
				return false;
			}
			return true;
		case NewIconMarkType.All_WeaponsUpgrades:
			return newPrimaryWeaponUpgrades.Count > 0 || newSecondaryWeaponUpgrades.Count > 0;
		case NewIconMarkType.AchievementComplete:
			return newAchievementCompletes.Count > 0;
		case NewIconMarkType.Catridge:
		{
			// Walks the dictionary and returns at the first New value. An empty dictionary gives
			// false.
			Dictionary<string, NewState>.Enumerator enumerator8 = newCatridges.GetEnumerator();
			while (enumerator8.MoveNext())
			{
				KeyValuePair<string, NewState> current8 = enumerator8.Current;
				if (current8.Value == NewState.New)
				{
					return true;
				}
			}
			return false;
		}
		case NewIconMarkType.ShopWeapon:
		{
			Dictionary<string, NewState>.Enumerator enumerator6 = newShopWeapons.GetEnumerator();
			while (enumerator6.MoveNext())
			{
				KeyValuePair<string, NewState> current6 = enumerator6.Current;
				if (current6.Value == NewState.New)
				{
					return true;
				}
			}
			return false;
		}
		case NewIconMarkType.ShopWeaponLevel:
		{
			Dictionary<string, NewState>.Enumerator enumerator4 = newShopWeaponLevels.GetEnumerator();
			while (enumerator4.MoveNext())
			{
				KeyValuePair<string, NewState> current4 = enumerator4.Current;
				if (current4.Value == NewState.New)
				{
					return true;
				}
			}
			return false;
		}
		case NewIconMarkType.AchievementOpen:
		{
			Dictionary<string, NewState>.Enumerator enumerator2 = newAchievementOpens.GetEnumerator();
			while (enumerator2.MoveNext())
			{
				if (enumerator2.Current.Value == NewState.New)
				{
					return true;
				}
			}
			return false;
		}
		default:
			return false;
		}
	}

	/// <summary>
	/// Returns false for an unknown id, so a false result does not mean the cartridge is New.
	/// </summary>
	public bool IsCartridgeOldState(string id)
	{
		if (!newCatridges.ContainsKey(id))
		{
			return false;
		}
		return newCatridges[id] == NewState.Old;
	}

	/// <summary>
	/// Checks one id. List categories test membership; dictionary categories need the entry to
	/// exist and be New. An unknown id, the aggregates, DailyBox and the two flags all give false.
	/// </summary>
	public bool IsNew(NewIconMarkType markType, string id)
	{
		switch (markType)
		{
		case NewIconMarkType.PrimaryWeapon:
			return newPrimaryWeapons.Contains(id);
		case NewIconMarkType.SecondaryWeapon:
			return newSecondaryWeapons.Contains(id);
		case NewIconMarkType.PrimaryWeaponUpgrade:
			return newPrimaryWeaponUpgrades.Contains(id);
		case NewIconMarkType.SecondaryWeaponUpgrade:
			return newSecondaryWeaponUpgrades.Contains(id);
		case NewIconMarkType.Helmet:
			return newHelmets.Contains(id);
		case NewIconMarkType.CutScene:
			return newCutScenes.Contains(id);
		case NewIconMarkType.ClearTime:
			return newClearTimes.Contains(id);
		case NewIconMarkType.AchievementComplete:
			return newAchievementCompletes.Contains(id);
		case NewIconMarkType.Catridge:
			if (!newCatridges.ContainsKey(id))
			{
				return false;
			}
			return newCatridges[id] == NewState.New;
		case NewIconMarkType.ShopWeapon:
			if (!newShopWeapons.ContainsKey(id))
			{
				return false;
			}
			return newShopWeapons[id] == NewState.New;
		case NewIconMarkType.ShopWeaponLevel:
			if (!newShopWeaponLevels.ContainsKey(id))
			{
				return false;
			}
			return newShopWeaponLevels[id] == NewState.New;
		case NewIconMarkType.AchievementOpen:
			if (!newAchievementOpens.ContainsKey(id))
			{
				return false;
			}
			return newAchievementOpens[id] == NewState.New;
		default:
			return false;
		}
	}

	/// <summary>
	/// Tells whether an id has ever been recorded, in either state, for the three dictionary
	/// categories it covers. Every other category, Catridge included, gives false.
	/// </summary>
	public bool IsExist(NewIconMarkType markType, string id)
	{
		switch (markType)
		{
		case NewIconMarkType.ShopWeapon:
			if (newShopWeapons.ContainsKey(id))
			{
				return true;
			}
			break;
		case NewIconMarkType.ShopWeaponLevel:
			if (newShopWeaponLevels.ContainsKey(id))
			{
				return true;
			}
			break;
		case NewIconMarkType.AchievementOpen:
			if (newAchievementOpens.ContainsKey(id))
			{
				return true;
			}
			break;
		}
		return false;
	}

	/// <summary>
	/// Marks a whole category as seen. The counter, flags and lists are saved only if something
	/// actually changed. The dictionary categories are always saved, even when empty. ClearTime has
	/// no case here; RemoveClearTime handles it one id at a time.
	/// </summary>
	public void RemoveNews(NewIconMarkType markType)
	{
		switch (markType)
		{
		case NewIconMarkType.DailyBox:
			if (newDailyBoxCount != 0)
			{
				newDailyBoxCount = 0;
				SaveNewDailyBoxeCount();
			}
			break;
		case NewIconMarkType.SachikaCoupon:
			if (isNewSachikaCoupon)
			{
				isNewSachikaCoupon = false;
				SaveSachikaCoupon();
			}
			break;
		case NewIconMarkType.BossRush:
			if (isNewBossRush)
			{
				isNewBossRush = false;
				SaveBossRush();
			}
			break;
		case NewIconMarkType.PrimaryWeapon:
			if (newPrimaryWeapons.Count != 0)
			{
				newPrimaryWeapons.Clear();
				SaveNewPrimaryWeapons();
			}
			break;
		case NewIconMarkType.SecondaryWeapon:
			if (newSecondaryWeapons.Count != 0)
			{
				newSecondaryWeapons.Clear();
				SaveNewSecondaryWeapons();
			}
			break;
		case NewIconMarkType.PrimaryWeaponUpgrade:
			if (newPrimaryWeaponUpgrades.Count != 0)
			{
				newPrimaryWeaponUpgrades.Clear();
				SaveNewPrimaryWeaponUpgrades();
			}
			break;
		case NewIconMarkType.SecondaryWeaponUpgrade:
			if (newSecondaryWeaponUpgrades.Count != 0)
			{
				newSecondaryWeaponUpgrades.Clear();
				SaveNewSecondaryWeaponUpgrades();
			}
			break;
		case NewIconMarkType.Helmet:
			if (newHelmets.Count != 0)
			{
				newHelmets.Clear();
				SaveNewHelmets();
			}
			break;
		case NewIconMarkType.CutScene:
			if (newCutScenes.Count != 0)
			{
				newCutScenes.Clear();
				SaveNewCutScenes();
			}
			break;
		case NewIconMarkType.AchievementComplete:
			if (newAchievementCompletes.Count != 0)
			{
				newAchievementCompletes.Clear();
				SaveNewAchievementCompletes();
			}
			break;
		case NewIconMarkType.Catridge:
		{
			// The keys are copied first, so the loop never enumerates the dictionary it is writing
			// to.
			List<string> list4 = new List<string>(newCatridges.Keys);
			foreach (string item in list4)
			{
				newCatridges[item] = NewState.Old;
			}
			SaveNewCatridges();
			break;
		}
		case NewIconMarkType.ShopWeapon:
		{
			List<string> list3 = new List<string>(newShopWeapons.Keys);
			foreach (string item2 in list3)
			{
				newShopWeapons[item2] = NewState.Old;
			}
			SaveNewShopWeapons();
			break;
		}
		case NewIconMarkType.ShopWeaponLevel:
		{
			List<string> list2 = new List<string>(newShopWeaponLevels.Keys);
			foreach (string item4 in list2)
			{
				newShopWeaponLevels[item4] = NewState.Old;
			}
			SaveNewShopWeaponLevels();
			break;
		}
		case NewIconMarkType.AchievementOpen:
		{
			List<string> list = new List<string>(newAchievementOpens.Keys);
			foreach (string item3 in list)
			{
				newAchievementOpens[item3] = NewState.Old;
			}
			SaveNewAchievementOpens();
			break;
		}
		}
	}

	/// <summary>
	/// Saves even when the stage id was not in the list.
	/// </summary>
	public void RemoveClearTime(string stageId)
	{
		newClearTimes.Remove(stageId);
		SaveNewClearTimes();
	}

	/// <summary>
	/// Returns whether the id was present. Passing isSave false lets a caller remove several ids
	/// and then call the public SaveNewPrimaryWeaponUpgrades once.
	/// </summary>
	public bool RemovePrimaryWeaponUpgrade(string weaponId, bool isSave = true)
	{
		if (!newPrimaryWeaponUpgrades.Contains(weaponId))
		{
			return false;
		}
		newPrimaryWeaponUpgrades.Remove(weaponId);
		if (isSave)
		{
			SaveNewPrimaryWeaponUpgrades();
		}
		return true;
	}

	/// <summary>
	/// Works like RemovePrimaryWeaponUpgrade, but on the secondary list.
	/// </summary>
	public bool RemoveSecondaryWeaponUpgrade(string weaponId, bool isSave = true)
	{
		if (!newSecondaryWeaponUpgrades.Contains(weaponId))
		{
			return false;
		}
		newSecondaryWeaponUpgrades.Remove(weaponId);
		if (isSave)
		{
			SaveNewSecondaryWeaponUpgrades();
		}
		return true;
	}

	/// <summary>
	/// Flips the entry to Old instead of removing it, so a later AddNew for the same id stays a
	/// no-op. Returns false for an id that was never added.
	/// </summary>
	public bool RemoveShopWeaponLevel(string shopWeaponId, bool isSave = true)
	{
		if (!newShopWeaponLevels.ContainsKey(shopWeaponId))
		{
			return false;
		}
		newShopWeaponLevels[shopWeaponId] = NewState.Old;
		if (isSave)
		{
			SaveNewShopWeaponLevels();
		}
		return true;
	}

	/// <summary>
	/// Writes all fifteen keys from the current in-memory state.
	/// </summary>
	public void SaveAll()
	{
		SaveNewDailyBoxeCount();
		SaveSachikaCoupon();
		SaveBossRush();
		SaveNewCatridges();
		SaveNewPrimaryWeapons();
		SaveNewSecondaryWeapons();
		SaveNewPrimaryWeaponUpgrades();
		SaveNewSecondaryWeaponUpgrades();
		SaveNewHelmets();
		SaveNewCutScenes();
		SaveNewClearTimes();
		SaveNewAchievementCompletes();
		SaveNewShopWeapons();
		SaveNewShopWeaponLevels();
		SaveNewAchievementOpens();
	}

	/// <summary>
	/// Sends the same string to local storage and the cloud data, keeping the two identical. Each
	/// key string must match the one used by LoadAll and LoadAllFromCloudData.
	/// </summary>
	private void SavePrefsAndSetCloudData(string key, string data)
	{
		ObscuredPrefs.SetString(key, data);
		Global.Instance.SetCloudData(key, data);
	}

	/// <summary>
	/// Stores the count as a JSON number, for example 1.
	/// </summary>
	private void SaveNewDailyBoxeCount()
	{
		string data = JsonConvert.SerializeObject(newDailyBoxCount);
		SavePrefsAndSetCloudData("NewMark_DailyBox", data);
	}

	private void SaveSachikaCoupon()
	{
		string data = JsonConvert.SerializeObject(isNewSachikaCoupon);
		SavePrefsAndSetCloudData("NewMark_SachikaCoupon", data);
	}

	private void SaveBossRush()
	{
		string data = JsonConvert.SerializeObject(isNewBossRush);
		SavePrefsAndSetCloudData("NewMark_BossRush", data);
	}

	/// <summary>
	/// Newtonsoft writes the dictionary as a JSON object with enum values as integers, for example
	/// {"c1":0,"c2":1}, where 0 is New and 1 is Old.
	/// </summary>
	private void SaveNewCatridges()
	{
		string data = JsonConvert.SerializeObject(newCatridges);
		SavePrefsAndSetCloudData("NewMark_Catridge", data);
	}

	private void SaveNewPrimaryWeapons()
	{
		string data = JsonConvert.SerializeObject(newPrimaryWeapons);
		SavePrefsAndSetCloudData("NewMark_PrimaryWeapon", data);
	}

	private void SaveNewSecondaryWeapons()
	{
		string data = JsonConvert.SerializeObject(newSecondaryWeapons);
		SavePrefsAndSetCloudData("NewMark_SecondaryWeapon", data);
	}

	/// <summary>
	/// Public so that callers batching with isSave false can persist the list afterwards.
	/// </summary>
	public void SaveNewPrimaryWeaponUpgrades()
	{
		string data = JsonConvert.SerializeObject(newPrimaryWeaponUpgrades);
		SavePrefsAndSetCloudData("NewMark_PrimaryWeaponUpgrade", data);
	}

	public void SaveNewSecondaryWeaponUpgrades()
	{
		string data = JsonConvert.SerializeObject(newSecondaryWeaponUpgrades);
		SavePrefsAndSetCloudData("NewMark_SecondaryWeaponUpgrade", data);
	}

	private void SaveNewHelmets()
	{
		string data = JsonConvert.SerializeObject(newHelmets);
		SavePrefsAndSetCloudData("NewMark_Helmet", data);
	}

	private void SaveNewCutScenes()
	{
		string data = JsonConvert.SerializeObject(newCutScenes);
		SavePrefsAndSetCloudData("NewMark_CutScene", data);
	}

	private void SaveNewClearTimes()
	{
		string data = JsonConvert.SerializeObject(newClearTimes);
		SavePrefsAndSetCloudData("NewMark_ClearTime", data);
	}

	private void SaveNewAchievementCompletes()
	{
		string data = JsonConvert.SerializeObject(newAchievementCompletes);
		SavePrefsAndSetCloudData("NewMark_AchievementComplete", data);
	}

	private void SaveNewShopWeapons()
	{
		string data = JsonConvert.SerializeObject(newShopWeapons);
		SavePrefsAndSetCloudData("NewMark_ShopWeapon", data);
	}

	public void SaveNewShopWeaponLevels()
	{
		string data = JsonConvert.SerializeObject(newShopWeaponLevels);
		SavePrefsAndSetCloudData("NewMark_ShopWeaponLevel", data);
	}

	public void SaveNewAchievementOpens()
	{
		string data = JsonConvert.SerializeObject(newAchievementOpens);
		SavePrefsAndSetCloudData("NewMark_AchievementOpen", data);
	}

	/// <summary>
	/// Raises the count but caps it at 1. For example, 0 becomes 1, and 1 becomes 2 and is then
	/// reset to 1. It saves every time, even when the value did not change.
	/// </summary>
	public void AddNewDailyBox()
	{
		newDailyBoxCount++;
		if (newDailyBoxCount > 1)
		{
			newDailyBoxCount = 1;
		}
		SaveNewDailyBoxeCount();
	}

	/// <summary>
	/// Flags one id as new. An id that is already present is ignored and nothing is saved. The id
	/// defaults to an empty string, which is stored as a real id if a list or dictionary category
	/// is given.
	/// </summary>
	public void AddNew(NewIconMarkType markType, string id = "", bool isSave = true)
	{
		switch (markType)
		{
		case NewIconMarkType.PrimaryWeapon:
			if (!newPrimaryWeapons.Contains(id))
			{
				// A primary or secondary weapon is not flagged when Global.Instance.ContainsWeapon
				// returns true for its id.
				if (Global.Instance.ContainsWeapon(id))
				{
					break;
				}
				newPrimaryWeapons.Add(id);
				if (isSave)
				{
					SaveNewPrimaryWeapons();
				}
			}
			break;
		case NewIconMarkType.SecondaryWeapon:
			if (!newSecondaryWeapons.Contains(id))
			{
				if (Global.Instance.ContainsWeapon(id))
				{
					break;
				}
				newSecondaryWeapons.Add(id);
				if (isSave)
				{
					SaveNewSecondaryWeapons();
				}
			}
			break;
		case NewIconMarkType.PrimaryWeaponUpgrade:
			if (!newPrimaryWeaponUpgrades.Contains(id))
			{
				newPrimaryWeaponUpgrades.Add(id);
				if (isSave)
				{
					SaveNewPrimaryWeaponUpgrades();
				}
			}
			break;
		case NewIconMarkType.SecondaryWeaponUpgrade:
			if (!newSecondaryWeaponUpgrades.Contains(id))
			{
				newSecondaryWeaponUpgrades.Add(id);
				if (isSave)
				{
					SaveNewSecondaryWeaponUpgrades();
				}
			}
			break;
		case NewIconMarkType.Helmet:
			if (!newHelmets.Contains(id))
			{
				newHelmets.Add(id);
				if (isSave)
				{
					SaveNewHelmets();
				}
			}
			break;
		case NewIconMarkType.CutScene:
			if (!newCutScenes.Contains(id))
			{
				newCutScenes.Add(id);
				if (isSave)
				{
					SaveNewCutScenes();
				}
			}
			break;
		case NewIconMarkType.ClearTime:
			if (!newClearTimes.Contains(id))
			{
				newClearTimes.Add(id);
				if (isSave)
				{
					SaveNewClearTimes();
				}
			}
			break;
		case NewIconMarkType.AchievementComplete:
			if (!newAchievementCompletes.Contains(id))
			{
				newAchievementCompletes.Add(id);
				if (isSave)
				{
					SaveNewAchievementCompletes();
				}
			}
			break;
		case NewIconMarkType.ShopWeapon:
			// For dictionary categories, an existing id, even one marked Old, is not reset to New.
			if (!newShopWeapons.ContainsKey(id))
			{
				newShopWeapons.Add(id, NewState.New);
				if (isSave)
				{
					SaveNewShopWeapons();
				}
			}
			break;
		case NewIconMarkType.Catridge:
			if (!newCatridges.ContainsKey(id))
			{
				newCatridges.Add(id, NewState.New);
				if (isSave)
				{
					SaveNewCatridges();
				}
			}
			break;
		case NewIconMarkType.ShopWeaponLevel:
			if (!newShopWeaponLevels.ContainsKey(id))
			{
				newShopWeaponLevels.Add(id, NewState.New);
				if (isSave)
				{
					SaveNewShopWeaponLevels();
				}
			}
			break;
		case NewIconMarkType.AchievementOpen:
			if (!newAchievementOpens.ContainsKey(id))
			{
				newAchievementOpens.Add(id, NewState.New);
				if (isSave)
				{
					SaveNewAchievementOpens();
				}
			}
			break;
		case NewIconMarkType.SachikaCoupon:
			// The flag categories ignore id and isSave, and they save right away whenever the flag
			// changes.
			if (!isNewSachikaCoupon)
			{
				isNewSachikaCoupon = true;
				SaveSachikaCoupon();
			}
			break;
		case NewIconMarkType.BossRush:
			if (!isNewBossRush)
			{
				isNewBossRush = true;
				SaveBossRush();
			}
			break;
		}
	}
}
