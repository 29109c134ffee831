/*
 * Keeps the player's saved progress on the shared Global object: experience and level, funnel
 * step, difficulties, named counters in `_logs`, helmets, items and weapons. These live in
 * dictionaries and in the `_resource` record, which are declared elsewhere in the class. Adding
 * content usually has side effects: new marks through NewMarkManager, menu dialogue flags, counter
 * increments that call AchievementManager.CheckComplete, and events sent to
 * GlobalUi.Instance.spectrum. A weapon moves from Open to Developing when DevelopingWeapon spends
 * its schematic items, and back to Open through OpenWeapon, which advances nextUpgradeCount.
 * Tables in GameData.Instance are indexed directly, so an id missing from them throws instead of
 * returning a default.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class Global {

	/// <summary>
	/// Returns how many times IncreaseLevel reported success, not the experience gained. Experience
	/// is cumulative: each level's nextExp is a running total, and exp is set to that threshold
	/// rather than reset to zero.
	/// </summary>
	public ObscuredInt IncreaseExp(ObscuredInt amount) {
		ObscuredInt increaseLevel = 0;
		// Takes the top entry as key Count-1, so level keys must run contiguously from zero. That
		// entry's nextExp is the hard cap.
		ObscuredInt maxExpInfo = GameData.Instance.m_dicLevel[(int)GameData.Instance.m_dicLevel.Count-1].nextExp;

		// When the gain would reach the cap, it is cut so exp ends one below it. Example: cap
		// 1000, exp 950, amount 100 gives amount 49 and a final exp of 999.
		if (maxExpInfo <= exp + amount) {
			amount = maxExpInfo - _resource.exp - 1;
		}

		// Captured after capping and before the loop uses up amount, so the event reports the
		// whole gain.
		int inc = amount;
		// Trace with level 1 needing 100, level 2 needing 250, exp 80 and amount 200. The first
		// pass leaves amount 180, sets exp to 100 and raises the level. The second pass leaves
		// amount 30, sets exp to 250 and raises the level again. If level 3's threshold is higher,
		// the loop ends and exp becomes 280.
		while (GameData.Instance.m_dicLevel[(int)level].nextExp <= exp + amount) {
			// next level
			amount -= (GameData.Instance.m_dicLevel[(int)level].nextExp - exp);
			_resource.exp = GameData.Instance.m_dicLevel[(int)level].nextExp;
			if (IncreaseLevel() == true) {
				increaseLevel++;
			}
		}
		_resource.exp += amount;

		// No event is sent when nothing was gained and no level was reached.
		if (inc > 0 || increaseLevel > 0) {
			// Spectrum progression event
			GlobalUi.Instance.spectrum.ProgressionEvent("nx_core", inc, exp, increaseLevel, level);
		}

		return increaseLevel;
	}

	public void ResetPlayTimer() {
		// Uses UnbiasedTime, not the device clock, as the start of the current play interval.
		_playStartTime = UnbiasedTime.Instance.UtcNow();
	}

	/// <summary>
	/// Refills fuel to the current level's maxFuel. Each reward is granted only when it is
	/// positive, and its economy event carries the balance after the grant. For coins, that balance
	/// is platinumCoin minus cashCoin.
	/// </summary>
	void RewardLevelUp() {
		_resource.fuel = GameData.Instance.m_dicLevel [level].maxFuel;

		// Spectrum economy event
		if (GameData.Instance.m_dicLevel [level].goldReward > 0) {
			IncreaseTotalGold (GameData.Instance.m_dicLevel [level].goldReward);

			GlobalUi.Instance.spectrum.EconomySourceEvent ("hub", "account_level_up", string.Empty,
				"gold", GameData.Instance.m_dicLevel [level].goldReward, totalGold);
		}

		if (GameData.Instance.m_dicLevel [level].coinReward > 0) {
			IncreasePlatinumCoin (GameData.Instance.m_dicLevel [level].coinReward);

			GlobalUi.Instance.spectrum.EconomySourceEvent ("hub", "account_level_up", string.Empty,
				"blue_coin_free", GameData.Instance.m_dicLevel [level].coinReward, platinumCoin - cashCoin);
		}
	}

	/// <summary>
	/// The elapsed time must be added before the timer is reset. Reversing the order would add
	/// nearly zero, and skipping the reset would count the same interval again on the next call.
	/// </summary>
	public void IncreaseTotalPlayTime() {
		// Increase total play time.
		_resource.totalPlayTime += (long)GetElapsedPlayTime ();

		// Reset Play timer
		ResetPlayTimer ();
	}

	/// <summary>
	/// Advances only one step at a time. From funnelStep 2, target 3 advances; target 4, or 3 a
	/// second time, does nothing. This relies on FunnelStep values being consecutive integers.
	/// </summary>
	public void SetFunnelStep(FunnelStep targetFunnel) {
		// Once the entry dialogue for the first Normal chapter is present, funnel steps are no
		// longer recorded.
		if (ContainOldMenuDialogue ("EnterChapter" + GameData.Instance.GetFirstChapterId ("Normal"))) {
			return;
		}

		int targetStep = (int)targetFunnel;
		if (funnelStep == (targetStep - 1)) {
			funnelStep = targetStep;

			// Spectrum funnel event
			switch (targetFunnel) {
			case FunnelStep.FtueStart:
				GlobalUi.Instance.spectrum.FunnelEvent ("nx_ftue_start");
				break;

			case FunnelStep.CutScene:
				GlobalUi.Instance.spectrum.FunnelEvent ("cutscene");
				break;

			case FunnelStep.TutorialStart:
				GlobalUi.Instance.spectrum.FunnelEvent ("tutorial_start");
				break;

			case FunnelStep.TutorialEnd:
				GlobalUi.Instance.spectrum.FunnelEvent ("tutorial_end");
				break;

			case FunnelStep.MainMenu:
				GlobalUi.Instance.spectrum.FunnelEvent ("reach_main_menu");
				break;

			case FunnelStep.FtueEnd:
				GlobalUi.Instance.spectrum.FunnelEvent ("nx_ftue_end");
				break;

			default:
				break;
			}

			// Saves only when the step actually advanced.
			SaveResources ();
		}
	}

	public bool ContainDifficulty(string difficultyId) {
		return _difficulties.ContainsKey(difficultyId);
	}

	public int GetDifficultyCount() {
		return _difficulties.Count;
	}

	public Dictionary<string, DifficultySaveData> GetDifficulties() {
		// Returns the live dictionary, so changes made by callers change saved state.
		return _difficulties;
	}

	/// <summary>
	/// Returns false, changing nothing, when the difficulty has no first chapter. Dictionary.Add
	/// throws if the id is already present, so it must be called once per difficulty.
	/// </summary>
	bool AddDifficulty(string difficultyId) {
		string chapterId = GameData.Instance.GetFirstChapterId (difficultyId);
		if (string.IsNullOrEmpty (chapterId) == true) {
			return false;
		}

		// Difficulty
		DifficultySaveData difficultySaveData = new DifficultySaveData ();

		// Unlocks the first chapter with the extra flag set, and its next chapter without it, then
		// flags the chapter's entry dialogue.
		AddChapter (chapterId, true);
		AddChapter (GameData.Instance.m_dicChapter [chapterId].nextChapterId);

		AddNewMenuDialogue ("EnterChapter" + chapterId);

		// New difficulty data starts with the "Basic" helmet, the difficulty's default primary and
		// secondary weapons, and the first stage of its first chapter.
		difficultySaveData.helmetId = "Basic";
		difficultySaveData.primaryWeaponId = GameData.Instance.m_dicDifficulty[difficultyId].primaryWeaponId;
		difficultySaveData.secondaryWeaponId = GameData.Instance.m_dicDifficulty[difficultyId].secondaryWeaponId;
		difficultySaveData.chapterId = chapterId;
		difficultySaveData.stageId = GameData.Instance.GetFirstStageId (chapterId);

		_difficulties.Add (difficultyId, difficultySaveData);

		return true;
	}

	/// <summary>
	/// Runs SetDifficulty first, then AddDifficulty, whose false result is ignored.
	/// </summary>
	public void StartNewDifficulty(string difficultyId) {
		// Change Difficulty Done
		SetDifficulty (difficultyId);

		AddDifficulty (difficultyId);
		// Gear is added with the basic flag, so it gets no new marks. HelmetEffectManager is
		// initialised only after the helmet is owned.
		AddWeapon (primaryWeaponId, true);
		AddWeapon (secondaryWeaponId, true);
		AddHelmet (helmetId, true);
		HelmetEffectManager.Instance.Init ();
	}


	/// <summary>
	/// An id never logged reads as 0.
	/// </summary>
	public int GetLogCount(string logId) {
		if (_logs.ContainsKey (logId) == false) {
			return 0;
		}

		return _logs [logId];
	}

	/// <summary>
	/// Ignored only when a TutorialManager scene instance exists and isTutorial is true.
	/// </summary>
	public void IncreaseLog(string logId, int increaseCount = 1, string logIdSuffix = "") {
		if (SceneSingleton<TutorialManager>.hasInstance == true) {
			if (isTutorial == true) {
				return;
			}
		}

		// The suffix becomes part of the stored key, and it is also passed separately to
		// CheckComplete.
		logId += logIdSuffix;

		if (_logs.ContainsKey (logId) == false) {
			_logs.Add (logId, increaseCount);
		} else {
			// The sum is widened to long before comparing, so the count saturates at int.MaxValue
			// instead of wrapping. For example, 2147483640 plus 10 stores int.MaxValue.
			if (((long)(_logs[logId]) + increaseCount) > int.MaxValue) {
				_logs [logId] = int.MaxValue;
			} else {
				_logs [logId] += increaseCount;
			}
		}

		AchievementManager.Instance.CheckComplete (logId, logIdSuffix);
	}

	public bool ContainsHelmet(string helmetId) {
		return _helmets.ContainsKey (helmetId);
	}

	/// <summary>
	/// Logs a warning and returns null when the helmet is not owned.
	/// </summary>
	public HelmetSaveData GetHelmet(string helmetId) {
		if (_helmets.ContainsKey (helmetId) == false) {
			Debug.LogWarning (helmetId + " is not exist.");
			return null;
		}

		return _helmets [helmetId];
	}

	public Dictionary<string, HelmetSaveData> GetHelmets() {
		return _helmets;
	}

	/// <summary>
	/// Rejects null or empty ids and stamps the acquisition time with UnbiasedTime.
	/// </summary>
	public bool AddHelmet(string helmetId, bool IsBasicHelmet = false) {
		if (string.IsNullOrEmpty (helmetId) == true) {
			return false;
		}

		HelmetSaveData helmetSaveData = new HelmetSaveData ();
		helmetSaveData.dateTime = UnbiasedTime.Instance.UtcNow();

		return AddHelmet (helmetId, helmetSaveData, IsBasicHelmet);
	}

	/// <summary>
	/// A helmet that is already owned returns false and its stored data is kept. Basic helmets skip
	/// the new mark and the first-helmet dialogue, but still count toward "HaveHelmet".
	/// </summary>
	bool AddHelmet(string helmetId, HelmetSaveData helmetSaveData, bool IsBasicHelmet = false) {
		if (_helmets.ContainsKey (helmetId)) {
			return false;
		}

		_helmets.Add (helmetId, helmetSaveData);

		if (IsBasicHelmet == false) {
			NewMarkManager.Instance.AddNew (NewMarkManager.NewIconMarkType.Helmet, helmetId);

			// Old Menu Dialogue
			AddNewMenuDialogue ("FirstGetHelmet");
		}

		IncreaseLog ("HaveHelmet", 1);
		return true;
	}

	/// <summary>
	/// Only raises the count for the current difficulty. A count lower than or equal to the stored
	/// one returns false and changes nothing.
	/// </summary>
	public bool SetSachikaCouponCount(int newCount) {
		if (GetSachikaCouponCount () >= newCount) {
			return false;
		}

		NewMarkManager.Instance.AddNew (NewMarkManager.NewIconMarkType.SachikaCoupon);

		// Counts above 7 are clamped: moving from 5 to 9 stores 7 and triggers the stage-open
		// dialogue and the log entry.
		if (newCount >= 7) {
			_difficulties [difficultyId].sachikaCoupon = 7;

			// Old Menu Dialogue
			AddNewMenuDialogue ("SachikaStageOpen");
			IncreaseLog ("LastSachikaCoupon", 1);
		}
		else {
			_difficulties [difficultyId].sachikaCoupon = newCount;
		}

		return true;
	}

	/// <summary>
	/// Throws KeyNotFoundException when the current difficultyId has no entry in `_difficulties`.
	/// </summary>
	public int GetSachikaCouponCount() {
		return _difficulties [difficultyId].sachikaCoupon;
	}


	// Item
	public bool ContainsItem(string itemId) {
		return _items.ContainsKey (itemId);
	}

	/// <summary>
	/// Missing items read as 0.
	/// </summary>
	public ObscuredInt GetItemCount(string itemId) {
		if (_items.ContainsKey (itemId) == false) {
			return 0;
		}

		return _items [itemId].itemCount;
	}

	/// <summary>
	/// Schematic items share their id with the weapon they build. Enough are held when the owned
	/// count reaches the requirement of upgradeList[upgradeCount].
	/// </summary>
	bool IsCollectCompleteSchematic(string weaponId, int upgradeCount) {
		WeaponInfo weaponInfo = GameData.Instance.m_dicWeapon [weaponId];
		return (weaponInfo.upgradeList [upgradeCount].schematicCount <= GetItemCount (weaponId));
	}

	/// <summary>
	/// True as soon as a schematic of the given weapon type is held for a weapon not yet owned.
	/// Every held item id must exist in GameData.items, and each schematic id must also be a key in
	/// m_dicWeapon.
	/// </summary>
	public bool HasSchematic(string weaponType) {
		foreach (var databasePair in _items) {
			ItemInfo itemInfo = GameData.Instance.items [databasePair.Key];

			if (itemInfo.itemType != "Schematic") {
				continue;
			}

			WeaponInfo weaponInfo = GameData.Instance.m_dicWeapon [databasePair.Key];

			if (weaponInfo.weaponType != weaponType) {
				continue;
			}

			if (ContainsWeapon (databasePair.Key) == false) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Same filter as HasSchematic, without the weapon type check, and returning the ids.
	/// </summary>
	public List<string> GetSchematicItems() {
		List<string> schematicsItems = new List<string> ();

		foreach (var databasePair in _items) {
			ItemInfo itemInfo = GameData.Instance.items [databasePair.Key];

			if (itemInfo.itemType != "Schematic") {
				continue;
			}

			if (ContainsWeapon (databasePair.Key) == false) {
				schematicsItems.Add (databasePair.Key);
			}
		}

		return schematicsItems;
	}

	public List<string> GetSchematicItems(string weaponType) {
		List<string> schematicsItems = new List<string> ();

		foreach (var databasePair in _items) {
			ItemInfo itemInfo = GameData.Instance.items [databasePair.Key];

			if (itemInfo.itemType != "Schematic") {
				continue;
			}

			WeaponInfo weaponInfo = GameData.Instance.m_dicWeapon [databasePair.Key];

			if (weaponInfo.weaponType != weaponType) {
				continue;
			}

			if (ContainsWeapon (databasePair.Key) == false) {
				schematicsItems.Add (databasePair.Key);
			}
		}

		return schematicsItems;
	}

	public Dictionary<string, ItemSaveData> GetItems() {
		return _items;
	}

	/// <summary>
	/// Builds a new dictionary, so adding or removing its entries does not affect `_items`.
	/// </summary>
	public Dictionary<string, ObscuredInt> GetItems(string itemType) {
		Dictionary<string, ObscuredInt> filteringItemSaveData = new Dictionary<string, ObscuredInt> ();

		foreach (var itemPair in _items) {
			if (GameData.Instance.items [itemPair.Key].itemType != itemType) {
				continue;
			}

			filteringItemSaveData.Add (itemPair.Key, itemPair.Value.itemCount);
		}

		return filteringItemSaveData;
	}

	/// <summary>
	/// An existing entry gets a saturating add, widened to long like IncreaseLog. Only the first
	/// acquisition triggers new marks, dialogues and bonus stages.
	/// </summary>
	public void AddItem(ItemInfo itemInfo, string itemId, ObscuredInt count) {
		if (_items.ContainsKey (itemId) == true) {
			// Calculate Overflow.
			if (((long)(int)(_items [itemId].itemCount) + (int)count) > int.MaxValue) {
				_items [itemId].itemCount = int.MaxValue;
			} else {
				_items [itemId].itemCount += count;
			}
		} else {
			ItemSaveData itemSaveData = new ItemSaveData (count);
			_items.Add (itemId, itemSaveData);

			if (itemInfo.itemType == "Cartridge") {
				NewMarkManager.Instance.AddNew (NewMarkManager.NewIconMarkType.Catridge, itemId);

				// Old Menu Dialogue
				AddNewMenuDialogue ("FirstGetCatridge");

				// Bonus Stage
				string weaponType = itemId.Split ('_') [1];
				// Each weapon type's bonus stage is added and saved once.
				if (ContainBonusStage (weaponType) == false) {
					AddBonusStage (weaponType);
					SaveBonusStages ();
				}
			}
			else if (itemInfo.itemType == "Material") {
				// Old Menu Dialogue
				AddNewMenuDialogue ("FirstGetMaterial");
			}
			else if (itemInfo.itemType == "Schematic") {
				// Old Menu Dialogue
				AddNewMenuDialogue ("FirstGetSchematic");

				if (GameData.Instance.m_dicWeapon [itemId].weaponType == "Primary") {
					NewMarkManager.Instance.AddNew (NewMarkManager.NewIconMarkType.PrimaryWeapon, itemId);
				} else {
					NewMarkManager.Instance.AddNew (NewMarkManager.NewIconMarkType.SecondaryWeapon, itemId);
				}
			}
		}

		// These run on every add, not just the first. Cartridge amounts are counted in the
		// "Cartridge" log.
		if (itemInfo.itemType == "Cartridge") {
			IncreaseLog ("Cartridge", (int)count);
		}
		else if (itemInfo.itemType == "Schematic") {
			// early pre-check to support BonusStage
			AchievementManager.Instance.LateCheckAndAddOpenedList();
			AchievementManager.Instance.CheckComplete ("UseWeapon" + itemId, itemId);
		}
	}

	public void AddItem(string itemId, ObscuredInt count) {
		AddItem( GameData.Instance.items[itemId], itemId, count);
	}

	/// <summary>
	/// Refuses with an error log when fewer than count are held. The entry is removed once it
	/// reaches zero, so GetItemCount then reads 0.
	/// </summary>
	public bool RemoveItem(string itemId, ObscuredInt count) {
		if (_items.ContainsKey (itemId)) {
			if (_items [itemId].itemCount < count) {
				Debug.LogError(itemId + " current: " + _items [itemId] + ", remove: " + count);
				return false;
			}

			_items [itemId].itemCount -= count;

			if (_items [itemId].itemCount <= 0) {
				_items.Remove (itemId);
			}

			// Every successful removal counts as "SellItem", including those made by
			// DevelopingWeapon.
			IncreaseLog ("SellItem", (int)count);
			return true;
		} else {
			Debug.LogWarning (itemId + " is not exist in Materials");
		}

		return false;
	}

	// Weapon
	public bool ContainsWeapon(string weaponId) {
		return _weapons.ContainsKey (weaponId);
	}

	/// <summary>
	/// Returns null for weapons not owned.
	/// </summary>
	public WeaponSaveData GetWeapon(string weaponId) {
		if (_weapons.ContainsKey (weaponId) == false) {
			return null;
		}

		return _weapons [weaponId];
	}

	public Dictionary<string, WeaponSaveData> GetWeapons() {
		return _weapons;
	}

	/// <summary>
	/// Returns a new filtered dictionary, but its values are the same save objects held in
	/// `_weapons`.
	/// </summary>
	public Dictionary<string, WeaponSaveData> GetWeapons(string weaponType) {
		Dictionary<string, WeaponSaveData> filteringWeapons = new Dictionary<string, WeaponSaveData> ();

		foreach (var weaponPair in _weapons) {
			if (GameData.Instance.m_dicWeapon [weaponPair.Key].weaponType != weaponType) {
				continue;
			}

			filteringWeapons.Add (weaponPair.Key, weaponPair.Value);
		}

		return filteringWeapons;
	}

	/// <summary>
	/// Does nothing for an owned weapon. A new weapon starts Open with nextUpgradeCount 1, and even
	/// basic weapons count toward "HaveWeapon".
	/// </summary>
	public void AddWeapon(string weaponId, bool isBasicItem = false) {
		if (_weapons.ContainsKey (weaponId) == true) {
			return;
		}

		if (isBasicItem == false) {
			if (GameData.Instance.m_dicWeapon [weaponId].weaponType == "Primary") {
				NewMarkManager.Instance.AddNew (NewMarkManager.NewIconMarkType.PrimaryWeapon, weaponId);
			} else {
				NewMarkManager.Instance.AddNew (NewMarkManager.NewIconMarkType.SecondaryWeapon, weaponId);
			}
		}

		WeaponSaveData weaponSaveData = new WeaponSaveData ();
		weaponSaveData.state = WeaponState.Open;
		weaponSaveData.nextUpgradeCount = 1;
		_weapons.Add (weaponId, weaponSaveData);

		UpdateWeaponUpgradeMark(weaponId, true);

		IncreaseLog ("HaveWeapon", 1);
	}

	/// <summary>
	/// Keeps the existing entry when the weapon is already owned, ignoring the passed data.
	/// </summary>
	void AddDevelopingWeapon(string weaponId, WeaponSaveData weaponSaveData) {
		if (_weapons.ContainsKey (weaponId) == true) {
			return;
		}

		_weapons.Add (weaponId, weaponSaveData);
	}

	public void DevelopingWeapon(string weaponId, int pieceCount, WeaponSaveData weaponSaveData) {
		// If the pieces can't be removed, the weapon is neither added nor set to Developing.
		if (RemoveItem (weaponId, pieceCount) == false) {
			return;
		}
		AddDevelopingWeapon (weaponId, weaponSaveData);

		// For a newly inserted entry, this state comes from the caller's weaponSaveData. The
		// first-upgrade dialogue and the log fire only when starting from Open.
		if (_weapons [weaponId].state == WeaponState.Open) {
			// Old Menu Dialogue
			SetOldMenuDialogue ("FirstUpgradeWeapon");
			IncreaseLog ("UpgradeWeapon", 1);
		}

		_weapons [weaponId].state = WeaponState.Developing;
		_weapons [weaponId].developStartTime = UnbiasedTime.Instance.UtcNow();
	}

	public bool SkipDevelopingWeapon(string weaponId, ObscuredInt timeSeconds) {
		if (_weapons.ContainsKey(weaponId) == false
			|| _weapons [weaponId].state != WeaponState.Developing) {
			Debug.LogWarning (weaponId + " is not exist or state is wrong.");
			return false;
		}

		// Moving the start time back by timeSeconds makes development appear that much further
		// along. A skip of 600 moves the start ten minutes earlier.
		_weapons [weaponId].developStartTime = _weapons [weaponId].developStartTime.AddSeconds (-(int)timeSeconds);

		return true;
	}

	public void OpenWeapon(string weaponId) {
		if (_weapons.ContainsKey(weaponId) == false
			|| _weapons [weaponId].state != WeaponState.Developing) {
			Debug.LogWarning (weaponId + " is not exist or state is wrong.");
			return;
		}

		// A result of 1 means the weapon entered with count 0, that is, its first build from
		// schematics. Reaching upgradeList.Length means it is fully upgraded; with a length of 5,
		// going from 4 to 5 logs "MaxUpgradeWeapon".
		_weapons [weaponId].nextUpgradeCount++;
		_weapons [weaponId].state = WeaponState.Open;

		UpdateWeaponUpgradeMark (weaponId, true);

		if (_weapons [weaponId].nextUpgradeCount == 1) {
			IncreaseLog ("HaveWeapon", 1);
		} else if (_weapons [weaponId].nextUpgradeCount == GameData.Instance.m_dicWeapon [weaponId].upgradeList.Length) {
			IncreaseLog ("MaxUpgradeWeapon", 1);
		}
	}

	public ObscuredInt GetWeaponNextUpgradeCount(string weaponId) {
		if (_weapons.ContainsKey (weaponId) == false) {
			Debug.LogWarning (weaponId + " is not exist.");
			// -1 marks a weapon that is not owned.
			return -1;
		}

		return _weapons [weaponId].nextUpgradeCount;
	}

	public void RemoveWeapon(string weaponId) {
		if (_weapons.ContainsKey (weaponId)) {
			_weapons.Remove (weaponId);
		} else {
			Debug.LogWarning (weaponId + " is not exist in Weapons");
		}
	}
		
	/// <summary>
	/// Checks run in this order: upgrade index in range, required level (first build only), gold
	/// cost, then schematic count. The range check comes first so upgradeList is never indexed past
	/// its end; with a length of 3, an upgradeCount of 3 returns false.
	/// </summary>
	public bool CanDevelopWeapon(WeaponInfo weaponInfo, string weaponId, int upgradeCount) {
		if (upgradeCount >= weaponInfo.upgradeList.Length) {
			return false;
		}

		if (upgradeCount == 0) {
			if (weaponInfo.requiredLevel > level) {
				return false;
			}
		}

		if (weaponInfo.upgradeList[upgradeCount].cost > totalGold) {
			return false;
		}

		if (IsCollectCompleteSchematic (weaponId, upgradeCount) == false) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Lists owned, not fully upgraded weapons from the shop table for which CanAddSchematic
	/// accepts one more schematic.
	/// </summary>
	public List<string> GetAvailableShopSchematicList() { // Buy Schematic
		List<string> available = new List<string> ();

		foreach (var shopWeaponPair in GameData.Instance.m_dicShopWeapon) {
			string weaponId = shopWeaponPair.Value.weaponId;

			if (ContainsWeapon (weaponId) == false) {
				continue;
			}

			ObscuredInt nextUpgradeCount = GetWeapon (weaponId).nextUpgradeCount;
			int lastUpgradeCount = GameData.Instance.m_dicWeapon [weaponId].upgradeList.Length;

			if (nextUpgradeCount >= lastUpgradeCount) {
				continue;
			}

			if (CanAddSchematic (weaponId, 1) == false) {
				continue;
			}

			available.Add (weaponId);
		}

		return available;
	}

	public List<string> GetAvailableCashShopSchematicList() { // Cash Shop
		List<string> available = new List<string> ();

		// The same two ids appear in IsCashShopWeapon. Changing one list without the other would
		// let a weapon show in both the cash and normal lists.
		string[] cashShopWeapons = { "KillerSaw", "BounceCannon" };
		string cashShopWeaponId = string.Empty;
		for (int i = 0; i < cashShopWeapons.Length; i++) {
			cashShopWeaponId = cashShopWeapons [i];

			if (ContainsWeapon (cashShopWeaponId) == false) {
				continue;
			}

			ObscuredInt nextUpgradeCount = GetWeapon (cashShopWeaponId).nextUpgradeCount;
			int lastUpgradeCount = GameData.Instance.m_dicWeapon [cashShopWeaponId].upgradeList.Length;

			if (nextUpgradeCount >= lastUpgradeCount) {
				continue;
			}

			if (CanAddSchematic (cashShopWeaponId, 1) == false) {
				continue;
			}

			available.Add (cashShopWeaponId);
		}

		return available;
	}

	/// <summary>
	/// Lists Open, non-perishable, non-cash-shop weapons below max upgrade that still lack
	/// schematics for their next upgrade. The max check keeps the index passed to
	/// IsCollectCompleteSchematic in range.
	/// </summary>
	public List<string> GetAvailableNormalSchematicList() { // Collect Schematic
		List<string> available = new List<string> ();

		foreach (var ownWeaponPair in _weapons) {
			string weaponId = ownWeaponPair.Key;
			WeaponSaveData weaponSaveData = ownWeaponPair.Value;

			if (weaponSaveData.state != WeaponState.Open) {
				continue;
			}

			if (GameData.Instance.m_dicWeapon [weaponId].isPerishable == true) {
				continue;
			}

			if (IsCashShopWeapon (weaponId) == true) {
				continue;
			}
				
			ObscuredInt nextUpgradeCount = GetWeapon (weaponId).nextUpgradeCount;
			int lastUpgradeCount = GameData.Instance.m_dicWeapon [weaponId].upgradeList.Length;

			if (nextUpgradeCount >= lastUpgradeCount) {
				continue;
			}

			if (IsCollectCompleteSchematic (weaponId, nextUpgradeCount)) {
				continue;
			}
				
			available.Add (weaponId);
		}

		return available;
	}

	bool IsCashShopWeapon(string weaponId) {
		string[] cashShopWeapons = { "KillerSaw", "BounceCannon" };

		for (int i = 0; i < cashShopWeapons.Length; i++) {
			if (weaponId == cashShopWeapons [i]) {
				return true;
			}
		}

		return false;
	}



	/// <summary>
	/// Writes go only to `_resource`, and nothing here saves them.
	/// </summary>
	public bool isRookiePackStarted {
		get {
			return _resource.isRookiePackStarted;
		}
		set {
			_resource.isRookiePackStarted = value;
		}
	}

	/// <summary>
	/// The weapon must be owned and present in m_dicWeapon. The mark is removed only when the next
	/// upgrade can no longer be developed, and the method returns whether a mark was removed.
	/// </summary>
	public bool RemoveWeaponUpgradeMark(string weaponId, bool isSave = true) {
		bool isRemove = false;

		WeaponInfo weaponInfo = GameData.Instance.m_dicWeapon [weaponId];
		WeaponSaveData weaponSaveData = GetWeapon (weaponId);
		if (CanDevelopWeapon (weaponInfo, weaponId, weaponSaveData.nextUpgradeCount) == false) {
			if (weaponInfo.weaponType == "Primary") {
				isRemove = NewMarkManager.Instance.RemovePrimaryWeaponUpgrade (weaponId, isSave);
			} else {
				isRemove = NewMarkManager.Instance.RemoveSecondaryWeaponUpgrade (weaponId, isSave);
			}
		}

		return isRemove;
	}

	/// <summary>
	/// Skips Developing weapons and passes isSave false, then saves both mark lists once, and only
	/// if something was removed.
	/// </summary>
	public void RemoveWeaponUpgradeMarks() {
		int removedCount = 0;

		foreach (var weaponPair in _weapons) {
			if (weaponPair.Value.state == WeaponState.Developing) {
				continue;
			}

			if (RemoveWeaponUpgradeMark (weaponPair.Key, false) == true) {
				removedCount++;
			}
		}

		if (removedCount > 0) {
			NewMarkManager.Instance.SaveNewPrimaryWeaponUpgrades ();
			NewMarkManager.Instance.SaveNewSecondaryWeaponUpgrades ();
		}
	}
}
