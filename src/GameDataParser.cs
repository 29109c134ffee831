/*
 * Runs the startup chain and turns the tab-separated text tables of the game-data asset bundle
 * into the lookup tables held by GameData. Each step starts the next one through a callback.
 * StartLoadingSequence downloads the manifest, DownloadGameData loads the bundle and OnDataParsing
 * fills every table, OnLoadPlayerData loads the save and checks the license, and
 * OnInitPlatformRelatives either passes the stored callback to a text-only reload or calls it
 * directly. SplitGrid splits every table into a column-major grid, which is then read row by row
 * from row 0. Many parsers look up entries made by earlier ones, so the call order in
 * OnDataParsing is part of the contract.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Networking;
using System;
using System.Linq;
using System.Globalization;

public class GameDataParser : SceneSingleton<GameDataParser> {

	private const int MAX_UPGRADE_COUNT = 5;

	/// <summary>
	/// Set by DownloadGameData and ReloadTextLanguage and invoked once the bundle has been parsed.
	/// A second load started before the first one finishes overwrites it, so only the callback set
	/// last is invoked.
	/// </summary>
	AssetBundleLoader.OnDownloadCompleteEvent downloadAndSetGameDataCallback;
	/// <summary>
	/// The caller's callback from StartLoadingSequence, kept until OnInitPlatformRelatives ends the
	/// chain.
	/// </summary>
	AssetBundleLoader.OnDownloadCompleteEvent downloadCompleteCallback;

	/// <summary>
	/// GameData and ApplicationManager are initialised first. The other managers and the manifest
	/// download start only when CheckRemainDeviceSpace returns true; when it returns false, nothing
	/// in this class goes on to invoke downloadCompleteCallback.
	/// </summary>
	public void StartLoadingSequence(AssetBundleLoader.OnDownloadCompleteEvent downloadCompleteCallback){
		this.downloadCompleteCallback = downloadCompleteCallback;
		GameData.Instance.Init();
		ApplicationManager.Instance.Init ();
		if (ApplicationManager.Instance.CheckRemainDeviceSpace ()) {
			NativeManager.Instance.Init ();
			UnityAnalytics.Instance.Init ();
			NewMarkManager.Instance.Init ();
			// DownloadManifest runs as a coroutine on this component and calls OnDownloadGameData
			// when it is done, so this method returns before any data exists.
			StartCoroutine (AssetBundleLoader.DownloadManifest (OnDownloadGameData));
		}
	}

	void OnDownloadGameData()
	{
		// OnLoadPlayerData is the completion callback, so player data is loaded only after the
		// game data.
		DownloadGameData (OnLoadPlayerData);
	}

	void OnLoadPlayerData(){
		// Init runs before LoadOrSaveFirst, and the saved language loaded here decides in
		// OnInitPlatformRelatives whether the text table must be reparsed.
		Global.Instance.Init ();
		Global.Instance.LoadOrSaveFirst ();
		NativeManager.Instance.VerifyAndroidSecurity ();
		// Check the app license, and then initialize platform relatives
		NativeManager.Instance.CheckAppLicense (OnInitPlatformRelatives);
	}

	/// <summary>
	/// Runs after the license check. It initialises the platform SDKs and achievements, then ends
	/// the chain in one of two ways depending on the language.
	/// </summary>
	void OnInitPlatformRelatives()
	{
		GlobalUi.Instance.adjustSdk.Init ();
		GlobalUi.Instance.spectrum.Init ();
		GlobalUi.Instance.fyberSdk.Init ();
		GlobalUi.Instance.unityInAppPurchasing.Init ();
		AchievementManager.Instance.Init ();

		// The Text table was parsed with the language from Utils.GetLanguage before the save was
		// loaded. When the saved language differs, the language is switched and only the text is
		// reparsed, and downloadCompleteCallback becomes the callback of that reload.
		if (Utils.GetLanguage () != Global.Instance.language) {
			Utils.SetLanguage (Global.Instance.language);
			ReloadTextLanguage (downloadCompleteCallback);
		} else {
			downloadCompleteCallback.Invoke ();
		}
	}

	/// <summary>
	/// Public entry for loading the tables. The callback runs either at once, when the tables
	/// already exist, or after OnDataParsing has filled them.
	/// </summary>
	public void DownloadGameData(AssetBundleLoader.OnDownloadCompleteEvent downloadAndSetGameDataCallback){
		this.downloadAndSetGameDataCallback = downloadAndSetGameDataCallback;
		// Filled tables are not parsed again: the callback runs synchronously and no bundle is
		// loaded.
		if (GameData.Instance.isInitialized) {
			this.downloadAndSetGameDataCallback.Invoke ();
			return;
		}
		var assetbundleName = "gamedata.assetbundle";
		// LoadFromCachedOrDownloadAssetBundle runs as a coroutine and calls OnDataParsing once the
		// bundle is available. LoadAndParsingData then extracts every sheet from that loaded
		// bundle.
		StartCoroutine(AssetBundleLoader.LoadFromCachedOrDownloadAssetBundle(assetbundleName, OnDataParsing));
	}

	/// <summary>
	/// Loads the same bundle again but parses only the Text sheet. It does not check isInitialized,
	/// so it also works after a full load.
	/// </summary>
	void ReloadTextLanguage(AssetBundleLoader.OnDownloadCompleteEvent downloadAndSetGameDataCallback){
		this.downloadAndSetGameDataCallback = downloadAndSetGameDataCallback;
		var assetbundleName = "gamedata.assetbundle";
		StartCoroutine(AssetBundleLoader.LoadFromCachedOrDownloadAssetBundle(assetbundleName, OnDataParsing_TextOnly));
	}

	/// <summary>
	/// Parses every sheet of the loaded bundle in a fixed order, each argument being the asset name
	/// inside the bundle. Weapons comes before Difficulties, Items, ShopWeapons and Achievements,
	/// which look weapons up. Difficulties comes before Chapters, and Chapters before Stages.
	/// Stages comes before GameModes, whose entries join m_dicStage after the stage links are
	/// built, and both come before the dialogue, drop and mission sheets. Items comes before
	/// BonusStages, and Levels before Etc. A missing key or an unparsable cell throws and stops the
	/// sequence before isInitialized is set.
	/// </summary>
	void OnDataParsing()
	{
		DataParsing_Text ("Text");
		DataParsing_Weapons ("Weapons");
		DataParsing_Helmets ("Helmets");
		DataParsing_Difficulties ("Difficulties");
		DataParsing_Chapters ("Chapters");
		DataParsing_Stages ("Stages");
		DataParsing_GameModes ("GameModes");
		DataParsing_BossRushModes ("BossRushModes");
		DataParsing_Dialogues ("Dialogues");
		DataParsing_StageFailMessages ("StageFailMessages");
		DataParsing_MenuDialogues ("MenuDialogues");
		DataParsing_ShopDialogues ("ShopDialogues");
		DataParsing_RadioDialogues ("RadioDialogues");
		DataParsing_MandatoryRadioDialogues ("MandatoryRadioDialogues");
		DataParsing_ShopWeapons ("ShopWeapons");
		DataParsing_Achievements ("Achievements");
		DataParsing_Items ("Items");
		DataParsing_BonusStages ("BonusStages");
		DataParsing_ItemDrops ("ItemDrops");
		DataParsing_Missions ("Missions");
		DataParsing_Levels ("Levels");
		DataParsing_Etc ("Etc");
		// Set only after every parser has returned, so DownloadGameData skips loading only when
		// every table is complete.
		GameData.Instance.isInitialized = true;
		// Every sheet has been copied into GameData by now, so nothing here reads the bundle after
		// it is unloaded.
		AssetBundleLoader.UnloadLoadedAssetbundle ();
		downloadAndSetGameDataCallback.Invoke ();
	}

	/// <summary>
	/// Reparses only the Text sheet with the language now set by Utils.SetLanguage; every other
	/// table keeps its contents.
	/// </summary>
	void OnDataParsing_TextOnly()
	{
		// Dictionary.Add throws on a duplicate key, so the old texts are cleared before the
		// reparse writes the same ids in the new language.
		GameData.Instance.texts.Clear ();
		DataParsing_Text ("Text");
		AssetBundleLoader.UnloadLoadedAssetbundle ();
		downloadAndSetGameDataCallback.Invoke ();
	}

	/// <summary>
	/// Reads a TextAsset through AssetBundleLoader.ExtractAsset, so it is called only between the
	/// bundle load and UnloadLoadedAssetbundle.
	/// </summary>
	string[,] LoadAndParsingData(string assetName)
	{
		TextAsset data = AssetBundleLoader.ExtractAsset<TextAsset> (assetName);
		return SplitGrid (data.text);
	}

	/// <summary>
	/// Turns tab-separated text into a grid indexed [column, row], taking the column count from the
	/// first line. Example: "a&lt;tab&gt;b&lt;CR&gt;&lt;LF&gt;c&lt;tab&gt;d" loses its CR, splits
	/// into two lines and gives grid[0,1] = "c" and grid[1,1] = "d". A later line with more cells
	/// than the first throws IndexOutOfRangeException, and one with fewer leaves null in the
	/// missing cells. An empty line, such as one after a trailing newline, becomes a row whose
	/// first cell is "" and whose other cells are null.
	/// </summary>
	string[,] SplitGrid(string data)
	{
		data = data.Replace ("\r", string.Empty);
		string[] lines = data.Split (new char[] { '\n' });
		int columnCount = lines [0].Split (new char[] { '\t' }).Length;
		string[,] grid = new string[columnCount, lines.Length];
		for (int y = 0; y < lines.Length; y++) {
			string[] cells = lines [y].Split (new char[] { '\t' });
			for (int x = 0; x < cells.Length; x++) {
				grid [x, y] = cells [x];
				// A two-character backslash-n in a cell becomes a real line break, so sheet cells
				// can hold multi-line text.
				grid [x, y] = grid [x, y].Replace ("\\n", "\n");
			}
		}
		return grid;
	}

	/// <summary>
	/// Builds one WeaponInfo per row, keyed by column 0. Five fixed columns are followed by six
	/// upgrade groups. The first group has four columns and no target id; the other five have five
	/// columns each, starting with the id to change to, so a row spans 34 columns.
	/// </summary>
	void DataParsing_Weapons(string assetName)
	{
		string[,] rawData = LoadAndParsingData (assetName);
		int lineCount = rawData.GetLength(1);
		string id, last_idx;
		last_idx = string.Empty;
		string changeToId = string.Empty;
		WeaponInfo weaponData;
		int idx;
		int amount;
		int need_ring;
		int need_chest;
		List<UpgradeInfo> upgradeList = new List<UpgradeInfo>();

		for (int i = 0; i < lineCount; i++)
		{
			idx = 0;
			// upgradeList is shared across rows, and ToArray below copies it, so clearing it here
			// keeps each weapon's upgrades separate.
			upgradeList.Clear ();
			id              = rawData[idx++, i];
			weaponData      = new WeaponInfo();
			weaponData.name = rawData[idx++, i];
			weaponData.weaponType = rawData[idx++, i];
			weaponData.description = rawData[idx++, i];
			// int.Parse here, as everywhere in this class, uses the current culture; an empty cell
			// throws FormatException and a null one ArgumentNullException.
			weaponData.price        = int.Parse(rawData[idx++, i]);
			weaponData.upgradeList = new UpgradeInfo[0];
			weaponData.locked = false;
			// Group 0 is always added, with an empty changeToId, so every weapon has between one
			// and six upgrade entries.
			for (int u = 0; u < 6; u++) {
				if (u == 0) {
					changeToId = string.Empty;
					last_idx = rawData [idx++, i];
					need_ring   = int.Parse (rawData [idx++, i]);
					need_chest  = int.Parse (rawData [idx++, i]);
					amount 		= int.Parse (rawData [idx++, i]);
					upgradeList.Add (new UpgradeInfo (changeToId, last_idx, need_ring, need_chest, amount));
				} else {
					changeToId = rawData [idx++, i];
					last_idx = rawData [idx++, i];
					need_ring   = int.Parse (rawData [idx++, i]);
					need_chest  = int.Parse (rawData [idx++, i]);
					amount 		= int.Parse (rawData [idx++, i]);
					// An empty group's columns are consumed before the skip, so the next group
					// still starts at the right column. For example, with only group u = 3 filled,
					// the array holds groups 0 and 3.
					if (string.IsNullOrEmpty (changeToId)) {
						continue;
					}
					upgradeList.Add(new UpgradeInfo(changeToId, last_idx, need_ring, need_chest, amount));
				}
			}
			weaponData.upgradeList = upgradeList.ToArray ();
			// A duplicate weapon id throws ArgumentException from Dictionary.Add.
			GameData.Instance.m_dicWeapon.Add(id, weaponData);
		}
	}

	/// <summary>
	/// Column 0 holds the text id and column k+1 the text for language index k; when
	/// GetGameLanguageIndex returns -1, column 1 is used. Example: language index 2 reads column 3.
	/// </summary>
	void DataParsing_Text(string assetName)
	{
		string[,] rawData = LoadAndParsingData (assetName);
		int lineCount = rawData.GetLength(1);
		string id, ko;
		int gameLanguageIndex = 1;
		int IndexCalc = GameData.GetGameLanguageIndex(Utils.GetLanguage());
		if (IndexCalc != -1)
		{
			gameLanguageIndex = IndexCalc + 1;
		}
		
		for (int i = 0; i < lineCount; i++)
		{
			id                  = rawData[0, i];
			ko                  = rawData[gameLanguageIndex, i];

			// A repeated id throws from Add, which is also why OnDataParsing_TextOnly clears texts
			// first.
			GameData.Instance.texts.Add(id, ko);
		}
	}

	/// <summary>
	/// Every helmet field is stored as the raw cell string, so in this sheet only a duplicate id or
	/// a short row can make parsing throw.
	/// </summary>
	void DataParsing_Helmets(string assetName)
	{
		string[,] rawData = LoadAndParsingData (assetName);
		int lineCount = rawData.GetLength(1);
		string id;
		HelmetInfo helmetData;
		int idx;
		
		for (int i = 0; i < lineCount; i++)
		{
			idx = 0;
			id              = rawData[idx++, i];
			helmetData      = new HelmetInfo();
			helmetData.textId = rawData[idx++, i];
			helmetData.heegungLevel = rawData[idx++, i];
			helmetData.peabodyHp = rawData[idx++, i];
			helmetData.delgadoHp = rawData[idx++, i];
			helmetData.howardHp = rawData[idx++, i];
			helmetData.idAndLevel = rawData[idx++, i];
			helmetData.powerSpeed = rawData[idx++, i];
			helmetData.teleportSpeed = rawData[idx++, i];
			helmetData.resurrectionCount = rawData[idx++, i];
			helmetData.icon = rawData[idx++, i];
			helmetData.descriptionTextId = rawData[idx++, i];

			GameData.Instance.m_dicHelmet.Add(id, helmetData);
		}
	}

	/// <summary>
	/// One DifficultyInfo per row, with difficultyIndex taken from the row number starting at 0, so
	/// the sheet's row order defines the index. The chapter array and accessPreviousDifficulty
	/// start empty and are filled in by DataParsing_Chapters.
	/// </summary>
	void DataParsing_Difficulties(string assetName)
	{
		string[,] rawData = LoadAndParsingData (assetName);
		int lineCount = rawData.GetLength(1);
		string id;
		DifficultyInfo difficultyData;
		int idx;
		
		for (int i = 0; i < lineCount; i++)
		{
			idx = 0;
			id              = rawData[idx++, i];
			difficultyData      = new DifficultyInfo();
			difficultyData.name = rawData[idx++, i];
			difficultyData.nameInfo = rawData[idx++, i];
			difficultyData.description = rawData[idx++, i];
			difficultyData.playerId        = rawData[idx++, i];
			difficultyData.levelIncreasePerChapter = int.Parse(rawData[idx++, i]);
			difficultyData.changeByClearedId = rawData[idx++, i];
			difficultyData.icon = rawData[idx++, i];

			// The table names no starting weapons: a difficulty starts with the first weapon of
			// each type in the Weapons table, which is parsed before this one.
			difficultyData.primaryWeaponId = FindFirstWeaponId (MetaData.PrimaryWeaponXY);
			difficultyData.secondaryWeaponId = FindFirstWeaponId (MetaData.SecondaryWeaponXY);
			difficultyData.chapter = new string[0];
			difficultyData.difficultyIndex = i;
			difficultyData.accessPreviousDifficulty = string.Empty;
			GameData.Instance.m_dicDifficulty.Add(id, difficultyData);
		}
	}

	/// <summary>
	/// Returns the key of the first weapon in m_dicWeapon's enumeration whose weaponType equals the
	/// argument. It returns an empty string when none matches, which leaves the difficulty's
	/// starting weapon id empty.
	/// </summary>
	string FindFirstWeaponId(string weaponType)
	{
		foreach (KeyValuePair<string, WeaponInfo> weapon in GameData.Instance.m_dicWeapon) {
			if (weapon.Value.weaponType == weaponType) {
				return weapon.Key;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Besides the chapters themselves, this fills each difficulty's chapter list and the
	/// back-links between difficulties and between chapters, so Difficulties must already be
	/// parsed.
	/// </summary>
	void DataParsing_Chapters(string assetName)
	{
		string[,] rawData = LoadAndParsingData (assetName);
		int lineCount = rawData.GetLength(1);
		string id;
		ChapterInfo chapterData;
		int idx;
		// Groups chapter ids by difficulty id in sheet row order, so each difficulty's chapter
		// array follows the row order.
		Dictionary<string, List<string>> table_difficultyId = new Dictionary<string, List<string>>();

		for (int i = 0; i < lineCount; i++)
		{
			idx = 0;
			id              = rawData[idx++, i];
			chapterData      = new ChapterInfo();
			chapterData.name = rawData[idx++, i];
			chapterData.difficultyId = rawData[idx++, i];
			chapterData.chapterNameDescription = rawData[idx++, i];
			chapterData.description = rawData[idx++, i];
			chapterData.unlockChapterId = rawData[idx++, i];
			chapterData.stageFailMessageId = rawData[idx++, i];
			chapterData.cutSceneId = rawData[idx++, i];
			chapterData.textIdHelpChapterInfoUseKey = rawData[idx++, i];
			
			chapterData.stage = new string[0];
			chapterData.nextChapterId = string.Empty;
			GameData.Instance.m_dicChapter.Add (id, chapterData);
			if (!table_difficultyId.ContainsKey (chapterData.difficultyId)) {
				table_difficultyId.Add (chapterData.difficultyId, new List<string> ());
			}
			table_difficultyId [chapterData.difficultyId].Add (id);
		}
		var e_difficulty = table_difficultyId.GetEnumerator ();
		while (e_difficulty.MoveNext ()) {
			var p = e_difficulty.Current;
			// A difficultyId missing from m_dicDifficulty throws KeyNotFoundException here.
			// Difficulties that no chapter names keep the empty array set in
			// DataParsing_Difficulties.
			GameData.Instance.m_dicDifficulty [p.Key].chapter = p.Value.ToArray ();
		}
		// Each difficulty opened by clearing another one points back at it, and each chapter
		// unlocked by another one is that one's next chapter.
		foreach (var p in GameData.Instance.m_dicDifficulty) {
			if (!string.IsNullOrEmpty (p.Value.changeByClearedId)) {
				// The referenced difficulty must exist or the indexer throws. Example: difficulty
				// "Hard" with changeByClearedId "Normal" sets Normal's accessPreviousDifficulty to
				// "Hard".
				GameData.Instance.m_dicDifficulty [p.Value.changeByClearedId].accessPreviousDifficulty = p.Key;
			}
		}
		foreach (var p in GameData.Instance.m_dicChapter) {
			if (!string.IsNullOrEmpty (p.Value.unlockChapterId)) {
				// The unlockChapterId must name an existing chapter or the indexer throws
				// KeyNotFoundException.
				GameData.Instance.m_dicChapter [p.Value.unlockChapterId].nextChapterId = p.Key;
			}
		}
	}

	/// <summary>
	/// One StageInfo per row across 30 columns; bool.Parse accepts only true or false, in any
	/// letter case. The arrays that later parsers fill start empty here. After the rows, three
	/// passes link the stages, give each chapter its stage list and player, and pick the tutorial
	/// stage.
	/// </summary>
	void DataParsing_Stages(string assetName)
	{
		string[,] rawData = LoadAndParsingData (assetName);
		int lineCount = rawData.GetLength(1);
		string id;
		StageInfo stageData;
		int idx;
		Dictionary<string, List<string>> chapterTable = new Dictionary<string, List<string>>();

		for (int i = 0; i < lineCount; i++)
		{
			idx = 0;
			id              = rawData[idx++, i];
			stageData      = new StageInfo();
			stageData.previewBeforeId = rawData[idx++, i];
			stageData.nextStageID = rawData[idx++, i];
			stageData.chapterId = rawData[idx++, i];
			stageData.stageNameDescription = rawData[idx++, i];
			stageData.description = rawData[idx++, i];
			stageData.info = rawData[idx++, i];
			stageData.bgmAudioClip = rawData[idx++, i];
			stageData.sceneList = rawData[idx++, i];
			stageData.unlockStageId = rawData[idx++, i];
			stageData.lockStageMessage = rawData[idx++, i];
			stageData.locked = bool.Parse(rawData[idx++, i]);
			stageData.imageId = rawData[idx++, i];
			stageData.stageLevel = int.Parse(rawData[idx++, i]);
			stageData.timeLimit = int.Parse(rawData[idx++, i]);
			stageData.bonusGameId = rawData[idx++, i];
			stageData.score1 = int.Parse(rawData[idx++, i]);
			stageData.score2 = int.Parse(rawData[idx++, i]);
			stageData.score3 = int.Parse(rawData[idx++, i]);
			stageData.weaponId = int.Parse(rawData[idx++, i]);
			stageData.clearGold = int.Parse(rawData[idx++, i]);
			stageData.maxScore = int.Parse(rawData[idx++, i]);
			stageData.sachikaCoupon = int.Parse(rawData[idx++, i]);
			stageData.rewardItemId = rawData[idx++, i];
			stageData.rewardWeaponId = rawData[idx++, i];
			stageData.isBoss = bool.Parse(rawData[idx++, i]);
			stageData.clearable = bool.Parse(rawData[idx++, i]);
			stageData.energyCost = int.Parse(rawData[idx++, i]);
			stageData.exp = int.Parse(rawData[idx++, i]);
			stageData.coin = int.Parse(rawData[idx++, i]);
			stageData.primaryItemBonusExp = int.Parse(rawData[idx++, i]);
			stageData.gameStart = new string[0];
			stageData.gameStart2 = new string[0];
			stageData.enemyDie = new string[0];
			stageData.events = new string[0];
			stageData.firstClear = new string[0];
			stageData.clear = new string[0];
			stageData.failMessage = new string[0];
			stageData.missionId = new string[0];
			stageData.dropItem = new string[0];
			GameData.Instance.m_dicStage.Add(id, stageData);
			// A stage with an empty chapterId joins no chapter list and gets no
			// gamePlayerPrefabName below.
			if (!string.IsNullOrEmpty (stageData.chapterId)) {
				if (!chapterTable.ContainsKey (stageData.chapterId)) {
					chapterTable.Add (stageData.chapterId, new List<string> ());
				}
				chapterTable [stageData.chapterId].Add (id);
			}
		}

		// The links are built only once every stage exists, so a stage may point at one defined in
		// a later row. The loop changes only fields of existing values, never the dictionary's
		// keys, so writing while enumerating is allowed.
		var e = GameData.Instance.m_dicStage.GetEnumerator ();
		while (e.MoveNext ()) {
			var p = e.Current;
			if(!string.IsNullOrEmpty(p.Value.nextStageID)){
				// nextStageID must name an existing stage or this throws. previewBeforeId is
				// checked first, and an unknown one is ignored.
				GameData.Instance.m_dicStage [p.Value.nextStageID].previousStageID = p.Key;
			}
			var prevPartId = p.Value.previewBeforeId;
			if (!string.IsNullOrEmpty (prevPartId) && GameData.Instance.m_dicStage.ContainsKey (prevPartId)) {
				GameData.Instance.m_dicStage [prevPartId].previewNextId = p.Key;
			}
			// When FindEndStageId returns another stage, this stage takes that stage's name,
			// description, music, info and maxScore in place of its own cells. For example, a
			// stage "A" whose end stage is "C" shows C's maxScore.
			var endStageId = GameData.Instance.FindEndStageId (p.Key);
			if (endStageId != p.Key) {
				var endStage = GameData.Instance.m_dicStage [endStageId];
				p.Value.stageNameDescription = endStage.stageNameDescription;
				p.Value.description = endStage.description;
				p.Value.bgmAudioClip = endStage.bgmAudioClip;
				p.Value.info = endStage.info;
				p.Value.maxScore = endStage.maxScore;
			}
		}

		var ec = chapterTable.GetEnumerator ();
		while (ec.MoveNext ()) {
			var p = ec.Current;
			// The chapter id must already be in m_dicChapter, and its difficulty in
			// m_dicDifficulty, or these lookups throw.
			GameData.Instance.m_dicChapter [p.Key].stage = p.Value.ToArray ();
			// A stage is played with the player of its chapter's difficulty.
			var playerId = GameData.Instance.m_dicDifficulty [GameData.Instance.m_dicChapter [p.Key].difficultyId].playerId;
			foreach (var stageId in p.Value) {
				GameData.Instance.m_dicStage [stageId].gamePlayerPrefabName = playerId;
			}
		}
		// A new game starts on the first stage of the first chapter of the first difficulty.
		GameData.Instance.m_etcInfo.tutorialStageId = GameData.Instance.GetFirstStageId (GameData.Instance.GetFirstChapterId (GameData.Instance.GetFirstDifficulty ()));
	}

	/// <summary>
	/// Game modes share the stage layout. Each entry goes into m_dicGameMode and, as a StageInfo,
	/// into m_dicStage under the same id, so an id already used by a stage throws on the second
	/// Add.
	/// </summary>
	void DataParsing_GameModes(string assetName)
	{
		string[,] rawData = LoadAndParsingData (assetName);
		int lineCount = rawData.GetLength(1);
		string id;
		GameModeInfo gameModeData;
		int idx;

		for (int i = 0; i < lineCount; i++)
		{
			idx = 0;
			id              = rawData[idx++, i];
			gameModeData      = new GameModeInfo();
			gameModeData.nextStageID = rawData[idx++, i];
			gameModeData.stageNameDescription = rawData[idx++, i];
			gameModeData.description = rawData[idx++, i];
			gameModeData.info = rawData[idx++, i];
			gameModeData.bgmAudioClip = rawData[idx++, i];
			gameModeData.sceneList = rawData[idx++, i];
			gameModeData.lockStageMessage = rawData[idx++, i];
			gameModeData.locked = bool.Parse(rawData[idx++, i]);
			gameModeData.imageId = rawData[idx++, i];
			gameModeData.timeLimit = int.Parse(rawData[idx++, i]);
			gameModeData.bonusGameId = rawData[idx++, i];
			gameModeData.score1 = int.Parse(rawData[idx++, i]);
			gameModeData.score2 = int.Parse(rawData[idx++, i]);
			gameModeData.score3 = int.Parse(rawData[idx++, i]);
			gameModeData.clearGold = int.Parse(rawData[idx++, i]);
			gameModeData.maxScore = int.Parse(rawData[idx++, i]);
			gameModeData.damagePenalty = int.Parse(rawData[idx++, i]);
			gameModeData.noDestroy = bool.Parse(rawData[idx++, i]);
			gameModeData.energyCost = int.Parse(rawData[idx++, i]);
			gameModeData.exp = int.Parse(rawData[idx++, i]);
			gameModeData.coin = int.Parse(rawData[idx++, i]);
			gameModeData.primaryItemBonusExp = int.Parse(rawData[idx++, i]);
			gameModeData.rewardItemId = string.Empty;
			gameModeData.gameStart = new string[0];
			gameModeData.gameStart2 = new string[0];
			gameModeData.enemyDie = new string[0];
			gameModeData.events = new string[0];
			gameModeData.firstClear = new string[0];
			gameModeData.clear = new string[0];
			gameModeData.failMessage = new string[0];
			gameModeData.missionId = new string[0];
			gameModeData.dropItem = new string[0];
			GameData.Instance.m_dicGameMode.Add(id, gameModeData);
			// Because game modes are in m_dicStage, Dialogues, StageFailMessages, ItemDrops and
			// Missions can attach data to them through the stage table.
			GameData.Instance.m_dicStage.Add(id, gameModeData);
		}

		var e = GameData.Instance.m_dicGameMode.GetEnumerator ();
		while (e.MoveNext ()) {
			var p = e.Current;
			var nextId = p.Value.nextStageID;
			if (!string.IsNullOrEmpty (nextId)) {
				// previousStageID links stay inside the game modes: nextStageID must name another
				// game mode, not a plain stage, or the lookup throws.
				GameData.Instance.m_dicGameMode [nextId].previousStageID = p.Key;
			}
		}
	}

	void DataParsing_BossRushModes(string assetName)
	{
		string[,] rawData = LoadAndParsingData (assetName);
		{
			int lineCount = rawData.GetLength(1);
			string id;
			BossRushInfo bossRushData;
			int idx;
			for (int i = 0; i < lineCount; i++)
			{
				idx = 0;
				id = rawData [idx++, i];
				bossRushData = new BossRushInfo ();
				bossRushData.name = rawData [idx++, i];
				bossRushData.bossList = rawData [idx++, i];
				bossRushData.description = rawData [idx++, i];
				bossRushData.subTitle = rawData [idx++, i];
				// A non-numeric price cell throws FormatException.
				bossRushData.price = int.Parse (rawData [idx++, i]);
				bossRushData.info = rawData [idx++, i];
				bossRushData.bossRushIcon = rawData [idx++, i];
				// The bosses are stage ids separated by commas; the mode belongs to the chapter of
				// its last boss.
				string[] bosses = bossRushData.bossList.Split (new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				// Only the two boss rush ids from BossRushSelectState set the per-stage flags;
				// other rows still parse but mark no stage. Each boss id must exist in m_dicStage.
				// Example: bossList "S1,,S3" splits to S1 and S3, flags both and takes chapterId
				// from S3; an empty list gives an empty chapterId.
				foreach (var bossStageId in bosses) {
					if (id == BossRushSelectState.BOSSRUSH1_ID) {
						GameData.Instance.m_dicStage [bossStageId].isActiveInBossRush1 = true;
					} else if (id == BossRushSelectState.BOSSRUSH2_ID) {
						GameData.Instance.m_dicStage [bossStageId].isActiveInBossRush2 = true;
					}
				}
				bossRushData.chapterId = bosses.Length > 0 ? GameData.Instance.m_dicStage [bosses [bosses.Length - 1]].chapterId : string.Empty;
				GameData.Instance.m_dicBossRush.Add (id, bossRushData);
			}
		}
	}

	/// <summary>
	/// Needs Items to be parsed already, because each row checks for a matching cartridge item.
	/// </summary>
	void DataParsing_BonusStages(string assetName)
	{
		string[,] rawData = LoadAndParsingData (assetName);
		{
			int lineCount = rawData.GetLength(1);
			string id;
			BonusStageInfo bonusStageData;
			int idx;
			for (int i = 0; i < lineCount; i++)
			{
				idx = 0;
				id = rawData [idx++, i];
				bonusStageData = new BonusStageInfo ();
				bonusStageData.name = rawData [idx++, i];
				bonusStageData.type = rawData [idx++, i];
				bonusStageData.description = rawData [idx++, i];
				bonusStageData.info = rawData [idx++, i];
				bonusStageData.icon = rawData [idx++, i];
				// Both floats are read with the invariant culture, so these cells use '.' as the
				// decimal separator whatever the device locale.
				bonusStageData.starCount = float.Parse (rawData [idx++, i], CultureInfo.InvariantCulture);
				bonusStageData.gammeOverScore = float.Parse (rawData [idx++, i], CultureInfo.InvariantCulture);
				// The cartridge that plays it is the item "X_<id>" when Items has one.
				bonusStageData.cartridgeItemId = GameData.Instance.items.ContainsKey ("X_" + id) ? "X_" + id : string.Empty;
				GameData.Instance.m_dicBonusStage.Add (id, bonusStageData);
			}
		}
	}

	/// <summary>
	/// Stores each dialogue by id and also indexes it by its scenario column. Six scenarios are
	/// grouped per stage and become that stage's arrays. Eight tutorial scenarios and FirstDie
	/// become global arrays. Any other scenario value is stored only in m_dicDialogue. Within a
	/// group, ids keep their sheet row order.
	/// </summary>
	void DataParsing_Dialogues(string assetName)
	{
		string[,] rawData = LoadAndParsingData (assetName);
		int lineCount = rawData.GetLength(1);
		string id;
		DialogueInfo dialogueInfo;
		int idx;
		Dictionary<string, List<string>> start_dic = new Dictionary<string, List<string>>();
		Dictionary<string, List<string>> start2_dic = new Dictionary<string, List<string>>();
		Dictionary<string, List<string>> enemyDie_dic = new Dictionary<string, List<string>>();
		Dictionary<string, List<string>> event_horn_dic = new Dictionary<string, List<string>>();
		Dictionary<string, List<string>> firstClear_dic = new Dictionary<string, List<string>>();
		Dictionary<string, List<string>> clear_dic = new Dictionary<string, List<string>>();
		List<string> tutorial_start_list = new List<string>();
		List<string> tutorial_weapon_list = new List<string>();
		List<string> tutorial_bomb_list = new List<string>();
		List<string> tutorial_object_list = new List<string>();
		List<string> tutorial_enemycome_list = new List<string>();
		List<string> tutorial_enemyattack_list = new List<string>();
		List<string> tutorial_enemysecattack_list = new List<string>();
		List<string> tutorial_upgrade_list = new List<string>();
		List<string> playerDie_list = new List<string>();

		for (int i = 0; i < lineCount; i++) {
			idx = 0;
			id = rawData [idx++, i];
			dialogueInfo = new DialogueInfo ();
			dialogueInfo.stageId = rawData [idx++, i];
			dialogueInfo.scenarioId = rawData [idx++, i];
			dialogueInfo.dialogueType = rawData [idx++, i];
			dialogueInfo.characterName = rawData [idx++, i];
			dialogueInfo.speakerInfo = rawData [idx++, i];
			dialogueInfo.characterExpression = rawData [idx++, i];
			dialogueInfo.speakerPosition = rawData [idx++, i];
			dialogueInfo.hold = bool.Parse (rawData [idx++, i]);
			dialogueInfo.audioClip = rawData [idx++, i];
			dialogueInfo.messageTextId = rawData [idx++, i];
			GameData.Instance.m_dicDialogue.Add (id, dialogueInfo);

			var telegraph = dialogueInfo.scenarioId;
			// The scenario strings are compared exactly, including case.
			if (telegraph == "GameStart") {
				if (!start_dic.ContainsKey (dialogueInfo.stageId)) {
					start_dic.Add (dialogueInfo.stageId, new List<string> ());
				}
				start_dic [dialogueInfo.stageId].Add (id);
			} else if (telegraph == "GameStart2") {
				if (!start2_dic.ContainsKey (dialogueInfo.stageId)) {
					start2_dic.Add (dialogueInfo.stageId, new List<string> ());
				}
				start2_dic [dialogueInfo.stageId].Add (id);
			} else if (telegraph == "EnemyDie") {
				if (!enemyDie_dic.ContainsKey (dialogueInfo.stageId)) {
					enemyDie_dic.Add (dialogueInfo.stageId, new List<string> ());
				}
				enemyDie_dic [dialogueInfo.stageId].Add (id);
			} else if (telegraph == "EventScene") {
				if (!event_horn_dic.ContainsKey (dialogueInfo.stageId)) {
					event_horn_dic.Add (dialogueInfo.stageId, new List<string> ());
				}
				event_horn_dic [dialogueInfo.stageId].Add (id);
			} else if (telegraph == "StageSuccessFirst") {
				if (!firstClear_dic.ContainsKey (dialogueInfo.stageId)) {
					firstClear_dic.Add (dialogueInfo.stageId, new List<string> ());
				}
				firstClear_dic [dialogueInfo.stageId].Add (id);
			} else if (telegraph == "StageSuccess") {
				if (!clear_dic.ContainsKey (dialogueInfo.stageId)) {
					clear_dic.Add (dialogueInfo.stageId, new List<string> ());
				}
				clear_dic [dialogueInfo.stageId].Add (id);
			} else if (telegraph == "Tutorial_Start") {
				tutorial_start_list.Add (id);
			} else if (telegraph == "Tutorial_GivePrimaryWeapon") {
				tutorial_weapon_list.Add (id);
			} else if (telegraph == "Tutorial_AfterPlantBomb") {
				tutorial_bomb_list.Add (id);
			} else if (telegraph == "Tutorial_AfterDestoryObject") {
				tutorial_object_list.Add (id);
			} else if (telegraph == "Tutorial_EnemyAppeared") {
				tutorial_enemycome_list.Add (id);
			} else if (telegraph == "Tutorial_EnemyAttack") {
				tutorial_enemyattack_list.Add (id);
			} else if (telegraph == "Tutorial_EnemySecondAttack") {
				tutorial_enemysecattack_list.Add (id);
			} else if (telegraph == "Tutorial_GiveSecondaryWeapon") {
				tutorial_upgrade_list.Add (id);
			} else if (telegraph == "FirstDie") {
				playerDie_list.Add (id);
			}
		}
		// Each stage id collected above must exist in m_dicStage, which holds the game modes too;
		// an unknown one throws KeyNotFoundException. Stages without dialogues keep the empty
		// arrays set by their own parser.
		Dictionary<string, StageInfo> tStagesTable = GameData.Instance.m_dicStage;
		var ed = start_dic.GetEnumerator ();
		while (ed.MoveNext ()) {
			var p = ed.Current;
			var key = p.Key;
			tStagesTable [key].gameStart = p.Value.ToArray ();
		}
		ed = start2_dic.GetEnumerator ();
		while (ed.MoveNext ()) {
			var p = ed.Current;
			var key = p.Key;
			tStagesTable [key].gameStart2 = p.Value.ToArray ();
		}
		ed = enemyDie_dic.GetEnumerator ();
		while (ed.MoveNext ()) {
			var p = ed.Current;
			var key = p.Key;
			tStagesTable [key].enemyDie = p.Value.ToArray ();
		}
		ed = event_horn_dic.GetEnumerator ();
		while (ed.MoveNext ()) {
			var p = ed.Current;
			var key = p.Key;
			tStagesTable [key].events = p.Value.ToArray ();
		}
		ed = clear_dic.GetEnumerator ();
		while (ed.MoveNext ()) {
			var p = ed.Current;
			var key = p.Key;
			tStagesTable [key].clear = p.Value.ToArray ();
		}
		ed = firstClear_dic.GetEnumerator ();
		while (ed.MoveNext ()) {
			var p = ed.Current;
			var key = p.Key;
			tStagesTable [key].firstClear = p.Value.ToArray ();
		}
		// Each tutorial step gets an array even when no row names it, in which case the array is
		// empty.
		GameData.Instance.m_tutorialInfo.stage_1 = tutorial_start_list.ToArray();
		GameData.Instance.m_tutorialInfo.stage_2 = tutorial_weapon_list.ToArray();
		GameData.Instance.m_tutorialInfo.stage_3 = tutorial_bomb_list.ToArray();
		GameData.Instance.m_tutorialInfo.stage_4 = tutorial_object_list.ToArray();
		GameData.Instance.m_tutorialInfo.stage_5 = tutorial_enemycome_list.ToArray();
		GameData.Instance.m_tutorialInfo.stage_6 = tutorial_enemyattack_list.ToArray();
		GameData.Instance.m_tutorialInfo.stage_7 = tutorial_enemysecattack_list.ToArray ();
		GameData.Instance.m_tutorialInfo.stage_8 = tutorial_upgrade_list.ToArray ();
		GameData.Instance.dialogueForFirstDie = playerDie_list.ToArray();
	}

	/// <summary>
	/// Rows may only refer back. PrevCompleted and PrevConfirmed look up the achievement named in
	/// completeConditionValue, which must come from an earlier row, and write this id as its
	/// nextAchievementId.
	/// </summary>
	void DataParsing_Achievements(string assetName)
	{
		string[,] rawData = LoadAndParsingData (assetName);
		{
			int lineCount = rawData.GetLength(1);
			string id;
			AchievementInfo achievementInfo;
			int idx;
			for (int i = 0; i < lineCount; i++)
			{
				idx = 0;
				id = rawData [idx++, i];
				achievementInfo = new AchievementInfo ();
				achievementInfo.withReward = bool.Parse (rawData [idx++, i]);
				achievementInfo.completeConditionType = rawData [idx++, i];
				achievementInfo.completeConditionValue = rawData [idx++, i];
				achievementInfo.completeConditionValue_2 = rawData [idx++, i];
				achievementInfo.stageNum = int.Parse (rawData [idx++, i]);
				achievementInfo.starCount = int.Parse (rawData [idx++, i]);
				achievementInfo.descriptionTextId = rawData [idx++, i];
				achievementInfo.reward = int.Parse (rawData [idx++, i]);
				achievementInfo.rewardItemId = rawData [idx++, i];
				achievementInfo.titleTextId = rawData [idx++, i];
				achievementInfo.category = rawData [idx++, i];
				achievementInfo.androidId = rawData [idx++, i];
				achievementInfo.nextAchievementId = string.Empty;
				achievementInfo.preAchievementId = string.Empty;
				achievementInfo.subCondition = string.Empty;
				// For UseWeapon, a completeConditionValue that is a weapon id is used as is.
				// Otherwise the achievement found by FindStartAchievementId for that value
				// supplies its completeConditionValue. The result is appended, so "UseWeapon" with
				// "W1" becomes "UseWeaponW1".
				if (achievementInfo.completeConditionValue_2 == "UseWeapon") {
					if (GameData.Instance.m_dicWeapon.ContainsKey (achievementInfo.completeConditionValue)) {
						achievementInfo.subCondition = achievementInfo.completeConditionValue;
					} else {
						achievementInfo.subCondition = GameData.Instance.m_dicAchievement [GameData.Instance.FindStartAchievementId (achievementInfo.completeConditionValue)].completeConditionValue;
					}
					achievementInfo.completeConditionValue_2 += achievementInfo.subCondition;
				}
				if (achievementInfo.completeConditionType == "PrevCompleted" || achievementInfo.completeConditionType == "PrevConfirmed") {
					// Only the earlier achievement is changed through the dictionary; this one
					// gets preAchievementId, so the link runs both ways.
					GameData.Instance.m_dicAchievement [achievementInfo.completeConditionValue].nextAchievementId = id;
					achievementInfo.preAchievementId = achievementInfo.completeConditionValue;
				}
				GameData.Instance.m_dicAchievement.Add (id, achievementInfo);
			}
		}
	}

	/// <summary>
	/// Column 0 is skipped and column 1 is the group id. Rows sharing an id, wherever they sit, are
	/// collected in row order into one array. Assigning through the indexer replaces an existing
	/// entry for that id instead of throwing.
	/// </summary>
	void DataParsing_RadioDialogues(string assetName)
	{
		string[,] rawData = LoadAndParsingData (assetName);
		int lineCount = rawData.GetLength(1);
		string id;
		RadioDialogueInfo dialogueInfo;
		int idx;
		Dictionary<string, List<RadioDialogueInfo>> table = new Dictionary<string, List<RadioDialogueInfo>> ();
		for (int i = 0; i < lineCount; i++) {
			idx = 0;
			++idx;
			id = rawData [idx++, i];
			var tp = rawData [idx++, i];
			var ds = rawData [idx++, i];
			var vn = rawData [idx++, i];
			var op = rawData [idx++, i];
			var rp = rawData [idx++, i];
			var ex = rawData [idx++, i];
			dialogueInfo = new RadioDialogueInfo (tp, ds, vn, rp, ex, op, string.Empty);
			if (!table.ContainsKey(id)) {
				table.Add (id, new List<RadioDialogueInfo>());
			}
			table [id].Add (dialogueInfo);
		}
		var e = table.GetEnumerator ();
		while (e.MoveNext ()) {
			var p = e.Current;
			id = p.Key;
			GameData.Instance.radioDialogues[id] = p.Value.ToArray ();
		}
	}

	/// <summary>
	/// Same layout as RadioDialogues with one more column, which becomes the last constructor
	/// argument.
	/// </summary>
	void DataParsing_MandatoryRadioDialogues(string assetName)
	{
		string[,] rawData = LoadAndParsingData (assetName);
		int lineCount = rawData.GetLength(1);
		string id;
		RadioDialogueInfo dialogueInfo;
		int idx;
		Dictionary<string, List<RadioDialogueInfo>> list = new Dictionary<string, List<RadioDialogueInfo>> ();
		for (int i = 0; i < lineCount; i++) {
			idx = 0;
			++idx;
			id = rawData [idx++, i];
			var tp = rawData [idx++, i];
			var ds = rawData [idx++, i];
			var vn = rawData [idx++, i];
			var op = rawData [idx++, i];
			var rp = rawData [idx++, i];
			var ex = rawData [idx++, i];
			var ev = rawData [idx++, i];
			dialogueInfo = new RadioDialogueInfo (tp, ds, vn, op, rp, ex, ev);
			if (!list.ContainsKey(id)) {
				list.Add (id, new List<RadioDialogueInfo>());
			}
			list [id].Add (dialogueInfo);
		}
		var e = list.GetEnumerator ();
		while (e.MoveNext ()) {
			var p = e.Current;
			id = p.Key;
			GameData.Instance.mandatoryRadioDialogues[id] = p.Value.ToArray ();
		}
	}

	/// <summary>
	/// Column 0 is skipped. Column 1 is a stage or game-mode id and column 2 one message, so
	/// several rows build one id's message list in row order.
	/// </summary>
	void DataParsing_StageFailMessages(string assetName)
	{
		string[,] rawData = LoadAndParsingData (assetName);
		int lineCount = rawData.GetLength(1);
		string chId;
		string messageText;
		int idx;
		Dictionary<string, List<string>> dic = new Dictionary<string, List<string>>();
		for (int i = 0; i < lineCount; i++) {
			idx = 0;
			++idx;
			chId = rawData [idx++, i];
			messageText = rawData [idx++, i];
			if (!dic.ContainsKey (chId)) {
				dic.Add (chId, new List<string>());
			}
			dic [chId].Add (messageText);
		}


		Dictionary<string, StageInfo> tStagesTable = GameData.Instance.m_dicStage;
		Dictionary<string, GameModeInfo> tGameModeTable = GameData.Instance.m_dicGameMode;
		var ed = dic.GetEnumerator ();
		while (ed.MoveNext ()) {
			var p = ed.Current;
			chId = p.Key;
			// Game modes are also in m_dicStage, so the first branch serves them as well; an id
			// found in neither table throws from the second lookup.
			if (tStagesTable.ContainsKey (chId)) {
				tStagesTable [chId].failMessage = p.Value.ToArray ();
			} else {
				tGameModeTable [chId].failMessage = p.Value.ToArray ();
			}
		}
	}

	/// <summary>
	/// Column 0 is skipped and rows are grouped by the screen id in column 1, keeping row order.
	/// The arrays replace any existing entry for that screen.
	/// </summary>
	void DataParsing_MenuDialogues(string assetName)
	{
		string[,] rawData = LoadAndParsingData (assetName);
		int lineCount = rawData.GetLength(1);
		string screenId;
		int idx;
		string telegraph;
		string dialogueHead;
		string dialogueMessage;
		string speakerName;
		string speakerInfo;
		string expression;
		string audioClip;
		MenuDialogueInfo dialogueInfo;
		Dictionary<string, List<MenuDialogueInfo>> list = new Dictionary<string, List<MenuDialogueInfo>> ();
		for (int i = 0; i < lineCount; i++) {
			idx = 0;
			++idx;
			screenId = rawData [idx++, i];
			telegraph = rawData [idx++, i];
			dialogueHead = rawData [idx++, i];
			speakerName = rawData [idx++, i];
			speakerInfo = rawData [idx++, i];
			expression = rawData [idx++, i];
			audioClip = rawData [idx++, i];
			dialogueMessage = rawData [idx++, i];

			// telegraph names the tutorial button to point at, speakerInfo the balloon's shake,
			// audioClip the gesture to play; menu dialogues have no difficulty column.
			dialogueInfo = new MenuDialogueInfo(speakerName, expression, dialogueMessage, telegraph, speakerInfo, audioClip, string.Empty);
			// Category is set after construction, from the column read as dialogueHead.
			dialogueInfo.Category = dialogueHead;
			if (!list.ContainsKey (screenId)) {
				list.Add (screenId, new List<MenuDialogueInfo>());
			}
			list [screenId].Add (dialogueInfo);
		}


		var e = list.GetEnumerator ();
		while (e.MoveNext ()) {
			var p = e.Current;
			screenId = p.Key;
			GameData.Instance.m_dicMenuDialogue [screenId] = p.Value.ToArray ();
		}
	}

	/// <summary>
	/// Only column 0 is kept. The array length equals the row count, including an empty row left by
	/// a trailing newline.
	/// </summary>
	void DataParsing_ShopDialogues(string assetName)
	{
		string[,] rawData = LoadAndParsingData (assetName);
		int lineCount = rawData.GetLength(1);
		string[] shopMemberDialogueCount = new string[lineCount];
		for (int i = 0; i < lineCount; i++) {
			shopMemberDialogueCount [i] = rawData [0, i];
		}
		GameData.Instance.shopMessageCount = shopMemberDialogueCount;
	}

	/// <summary>
	/// Each row sells a weapon whose weaponId must be in m_dicWeapon, or the lookup throws. An
	/// empty stageId cell becomes "Waltz".
	/// </summary>
	void DataParsing_ShopWeapons(string assetName)
	{
		string[,] rawData = LoadAndParsingData (assetName);
		{
			int lineCount = rawData.GetLength(1);
			string id;
			ShopWeaponInfo shopWeaponData;
			int idx;
			for (int i = 0; i < lineCount; i++)
			{
				idx = 0;
				id = rawData [idx++, i];
				shopWeaponData = new ShopWeaponInfo ();
				shopWeaponData.weaponId = rawData [idx++, i];
				shopWeaponData.level = int.Parse (rawData [idx++, i]);
				shopWeaponData.purchasePrice = int.Parse (rawData [idx++, i]);
				shopWeaponData.trialDays = int.Parse (rawData [idx++, i]);
				shopWeaponData.stageId = rawData [idx++, i];
				if (string.IsNullOrEmpty (shopWeaponData.stageId)) {
					shopWeaponData.stageId = "Waltz";
				}

				// The weapon entry gets locked, the row's level as requiredLevel, and isPerishable
				// when trialDays is above 0 (0 gives false, 3 gives true). Its price is copied
				// into platinumCoin. Weapons never sold here keep the locked value false set in
				// DataParsing_Weapons.
				var shopWeapon = GameData.Instance.m_dicWeapon [shopWeaponData.weaponId];
				shopWeapon.locked = true;
				shopWeapon.requiredLevel = shopWeaponData.level;
				shopWeapon.isPerishable = shopWeaponData.trialDays > 0;
				shopWeaponData.platinumCoin = shopWeapon.price;
				GameData.Instance.m_dicShopWeapon.Add (id, shopWeaponData);
			}
		}
	}

	/// <summary>
	/// One ItemDropInfo per row, with drop ids grouped per stage id in row order.
	/// </summary>
	void DataParsing_ItemDrops(string assetName)
	{
		string[,] rawData = LoadAndParsingData (assetName);
		int lineCount = rawData.GetLength(1);
		string id;
		ItemDropInfo itemDropInfo;
		int idx;
		Dictionary<string, List<string>> stageTable = new Dictionary<string, List<string>> ();
		for (int i = 0; i < lineCount; i++) {
			idx = 0;
			id = rawData [idx++, i];
			itemDropInfo = new ItemDropInfo ();
			itemDropInfo.stageId = rawData [idx++, i];
			itemDropInfo.spawnPositionId = rawData[idx++, i];
			itemDropInfo.item = rawData [idx++, i];
			itemDropInfo.probability = int.Parse(rawData[idx++, i]);
			itemDropInfo.tickCountToFallThrough = int.Parse( rawData[idx++, i] );
			itemDropInfo.onlyOnceOnEachStage = bool.Parse( rawData[idx++, i] );
			itemDropInfo.onlyCheckOnVictory = bool.Parse( rawData[idx++, i] );
			// The single probability column goes into the field for its spawn position, and the
			// other two get 0. For example, "DamagedHit" with probability 30 gives DamagedHitProb
			// 30. Any other spawnPositionId leaves all three at 0.
			itemDropInfo.NormalHitProb = itemDropInfo.spawnPositionId == "NormalHit" ? itemDropInfo.probability : 0;
			itemDropInfo.DamagedHitProb = itemDropInfo.spawnPositionId == "DamagedHit" ? itemDropInfo.probability : 0;
			itemDropInfo.DestroyedProb = itemDropInfo.spawnPositionId == "Destroyed" ? itemDropInfo.probability : 0;
			if (!stageTable.ContainsKey (itemDropInfo.stageId)) {
				stageTable.Add (itemDropInfo.stageId, new List<string> ());
			}
			// rawData[0, i] is the same cell as id.
			stageTable [itemDropInfo.stageId].Add (rawData [0, i]);
			GameData.Instance.m_dicItemDrop.Add (id, itemDropInfo);
		}

		Dictionary<string, StageInfo> tStagesTable = GameData.Instance.m_dicStage;
		Dictionary<string, GameModeInfo> tGameModeTable = GameData.Instance.m_dicGameMode;
		var ed = stageTable.GetEnumerator ();
		while (ed.MoveNext ()) {
			var p = ed.Current;
			StageInfo dropStage;
			// Game modes are also in m_dicStage, so the first branch serves them as well; a stage
			// id found in neither table throws.
			if (tStagesTable.ContainsKey (p.Key)) {
				dropStage = tStagesTable [p.Key];
			} else {
				dropStage = tGameModeTable [p.Key];
			}
			dropStage.dropItem = p.Value.ToArray ();
			// How many drops fall on each kind of hit.
			foreach (var dropId in p.Value) {
				var drop = GameData.Instance.m_dicItemDrop [dropId];
				if (drop.spawnPositionId == "NormalHit") {
					dropStage.NormalHitRewardCount++;
				} else if (drop.spawnPositionId == "DamagedHit") {
					dropStage.DamagedHitRewardCount++;
				} else if (drop.spawnPositionId == "Destroyed") {
					dropStage.DestroyedRewardCount++;
				}
			}
		}
	}

	/// <summary>
	/// Groups mission ids by stageId in row order. Each stageId must be in m_dicStage, which
	/// includes the game modes, or the final loop throws.
	/// </summary>
	void DataParsing_Missions(string assetName)
	{
		string[,] rawData = LoadAndParsingData (assetName);
		{
			int lineCount = rawData.GetLength(1);
			string id;
			MissionInfo missionInfo;
			int idx;
			Dictionary<string, List<string>> dic = new Dictionary<string, List<string>> ();
			for (int i = 0; i < lineCount; i++)
			{
				idx = 0;
				id = rawData [idx++, i];
				missionInfo = new MissionInfo ();
				missionInfo.stageId = rawData [idx++, i];
				missionInfo.category = rawData [idx++, i];
				missionInfo.detailTextId = rawData [idx++, i];
				missionInfo.improvementValue = int.Parse (rawData [idx++, i]);
				missionInfo.reward = int.Parse (rawData [idx++, i]);
				missionInfo.condition = rawData [idx++, i];
				missionInfo.targetType = rawData [idx++, i];
				if (!dic.ContainsKey (missionInfo.stageId)) {
					dic.Add (missionInfo.stageId, new List<string> ());
				}
				dic [missionInfo.stageId].Add (rawData[0, i]);
				GameData.Instance.m_dicMission.Add (id, missionInfo);
			}
			var ed = dic.GetEnumerator ();
			while (ed.MoveNext ()) {
				var p = ed.Current;
				GameData.Instance.m_dicStage [p.Key].missionId = p.Value.ToArray ();
			}
		}
	}

	/// <summary>
	/// Public and separate from OnDataParsing: it reads "Pretext" from Resources rather than from
	/// the bundle, so it needs no download. It uses the same column rule as DataParsing_Text. An id
	/// already in pretexts throws from Add, so a second call without clearing that dictionary
	/// fails.
	/// </summary>
	public void DataParsing_Pretext()
	{
		var data = Resources.Load<TextAsset> ("Pretext");
		string[,] rawData = SplitGrid (data.text);
		int lineCount = rawData.GetLength (1);
		string id, ko;
		int gameLanguageIndex = 1;
		int IndexCalc = GameData.GetGameLanguageIndex (Utils.GetLanguage ());
		if (IndexCalc != -1) {
			gameLanguageIndex = IndexCalc + 1;
		}

		for (int i = 0; i < lineCount; i++) {
			id = rawData [0, i];
			ko = rawData [gameLanguageIndex, i];

			GameData.Instance.pretexts.Add (id, ko);
		}
	}

	/// <summary>
	/// The item type comes from the id rather than from a column, and the weapon check comes first:
	/// an id that is a weapon id is a Schematic even if it starts with "X_". Weapons must therefore
	/// be parsed before this.
	/// </summary>
	void DataParsing_Items(string assetName)
	{
		string[,] rawData = LoadAndParsingData (assetName);
		{
			int lineCount = rawData.GetLength(1);
			string id;
			ItemInfo itemData;
			int idx;
			for (int i = 0; i < lineCount; i++)
			{
				idx = 0;
				id = rawData [idx++, i];
				itemData = new ItemInfo ();
				itemData.name = rawData [idx++, i];
				itemData.description = rawData [idx++, i];
				itemData.icon = rawData [idx++, i];
				itemData.price = int.Parse (rawData [idx++, i]);
				itemData.needGold = int.Parse (rawData [idx++, i]);
				// Schematic ids are weapon ids and cartridge ids read X_<bonus stage id>.
				if (GameData.Instance.m_dicWeapon.ContainsKey (id)) {
					itemData.itemType = "Schematic";
				} else if (id.StartsWith ("X_")) {
					itemData.itemType = "Cartridge";
				} else {
					itemData.itemType = "Material";
				}

				GameData.Instance.items.Add (id, itemData);
			}
		}
	}

	/// <summary>
	/// Column 0 is the integer key into m_dicLevel, not the row number, so rows may come in any
	/// order but keys must be unique. goldReward is filled later by DataParsing_Etc.
	/// </summary>
	void DataParsing_Levels(string assetName)
	{
		string[,] rawData = LoadAndParsingData (assetName);
		int lineCount = rawData.GetLength (1);
		int tableIndex;
		LevelInfo levelInfo;
		int idx;
		int perLv = -1;

		for (int i = 0; i < lineCount; i++) {
			idx = 0;
			tableIndex = int.Parse (rawData [idx++, i]);
			levelInfo = new LevelInfo ();
			levelInfo.currExp = int.Parse (rawData [idx++, i]);
			levelInfo.nextExp = int.Parse (rawData [idx++, i]);
			levelInfo.start_sachika = int.Parse (rawData [idx++, i]);
			levelInfo.end_sachika = int.Parse (rawData [idx++, i]);
			levelInfo.maxFuel = int.Parse (rawData [idx++, i]);
			levelInfo.coinReward = int.Parse (rawData [idx++, i]);
			GameData.Instance.m_dicLevel.Add (tableIndex, levelInfo);
			perLv = levelInfo.currExp;
		}
	}

	void ValidateData(string sheetName, int lineCount, string target, string[] compareArray)
	{
	}
	/// <summary>
	/// The sheet is a list of single values, one per row. Only column 1 is read, and lineIndex
	/// walks the rows in the fixed order below. Inserting or removing a row shifts every later
	/// value onto the wrong field and can make a later Parse throw.
	/// </summary>
	void DataParsing_Etc(string assetName)
	{
		string[,] rawData = LoadAndParsingData (assetName);
		{
			int lineIndex = 0;
			EtcInfo etcData = GameData.Instance.m_etcInfo;
			// bool.Parse accepts only true or false, in any letter case.
			etcData.showPhrases = bool.Parse (rawData [1, lineIndex++]); 
			etcData.ten = rawData [1, lineIndex++];
			etcData.thousand = int.Parse (rawData [1, lineIndex++]);
			etcData.fuelChargePerCoin = int.Parse (rawData [1, lineIndex++]);
			etcData.fuelChargeTime = int.Parse (rawData [1, lineIndex++]);
			etcData.healForContinueCost = int.Parse (rawData [1, lineIndex++]);
			etcData.healForContinuePercent = int.Parse (rawData [1, lineIndex++]);
			etcData.timeOverScore = int.Parse (rawData [1, lineIndex++]);
			etcData.clearHp = int.Parse (rawData [1, lineIndex++]);
			etcData.continueCountIncrease = int.Parse (rawData [1, lineIndex++]);
			etcData.dailyBoxChargeTime = int.Parse (rawData [1, lineIndex++]);
			etcData.equalSourceOfHealForContinue = int.Parse (rawData [1, lineIndex++]);
			etcData.regenerationForContinueCost = int.Parse (rawData [1, lineIndex++]);
			etcData.regenerationForContinuePercent = int.Parse (rawData [1, lineIndex++]);
			etcData.bossAppearTime = int.Parse (rawData [1, lineIndex++]);
			etcData.addScore = int.Parse (rawData [1, lineIndex++]);
			etcData.deadLineOffset = int.Parse (rawData [1, lineIndex++]);
			etcData.appearScore = int.Parse (rawData [1, lineIndex++]);
			etcData.consoleText = int.Parse (rawData [1, lineIndex++]); 
			etcData.addHpOnGetMedicin = int.Parse (rawData [1, lineIndex++]);
			etcData.bossAppearNoAtk = int.Parse (rawData [1, lineIndex++]);
			etcData.bossAppearDestoryAtk = int.Parse (rawData [1, lineIndex++]);
			etcData.checkReset = int.Parse (rawData [1, lineIndex++]);
			etcData.leftCoupon = int.Parse (rawData [1, lineIndex++]);
			etcData.gamemode_damagePenalty = int.Parse (rawData [1, lineIndex++]);
			etcData.missionChangeCost = int.Parse (rawData [1, lineIndex++]);
			etcData.missionOpenCost = int.Parse (rawData [1, lineIndex++]);
			etcData.pvpMatchingTime = int.Parse (rawData [1, lineIndex++]);
			etcData.levelUpRewardGold = int.Parse (rawData [1, lineIndex++]);
			etcData.trialWeaponDays = int.Parse (rawData [1, lineIndex++]);
			etcData.dailyMissionCount = int.Parse (rawData [1, lineIndex++]);
			// float.Parse uses the invariant culture, so this cell uses '.' as the decimal
			// separator.
			etcData.changeTelegraphOffset = float.Parse (rawData [1, lineIndex++], CultureInfo.InvariantCulture);
			etcData.resurrectionRequireCost = int.Parse (rawData [1, lineIndex++]);
			etcData.resurrectionRequirePercent = int.Parse (rawData [1, lineIndex++]);
			etcData.realMoneyMultiplicationFactor = int.Parse (rawData [1, lineIndex++]);
			etcData.resurrectionString = rawData [1, lineIndex++];
			etcData.prologue_stage6 = rawData [1, lineIndex++];
			etcData.epilogue6 = rawData [1, lineIndex++];
			etcData.encod = rawData [1, lineIndex++];
			etcData.formatProductPrice = rawData [1, lineIndex++];
			etcData.adRewardId = rawData [1, lineIndex++];
			etcData.twitter = rawData [1, lineIndex++];
			etcData.facebook = rawData [1, lineIndex++];
			etcData.prevShop = rawData [1, lineIndex++];
			etcData.purchase = rawData [1, lineIndex++];
			etcData.exchange = rawData [1, lineIndex++];
			etcData.canNotTrial = rawData [1, lineIndex++];
			etcData.real = rawData [1, lineIndex++];
			etcData.bossrush_title = rawData [1, lineIndex++];
			etcData.bossrush_style = rawData [1, lineIndex++];
			etcData.mission = rawData [1, lineIndex++];
			etcData.mission_onlyCompleted = rawData [1, lineIndex++];
			etcData.mission_fail = rawData [1, lineIndex++];
			etcData.mission_change = rawData [1, lineIndex++];
			etcData.mission_open = rawData [1, lineIndex++];
			etcData.pvp_text_18 = rawData [1, lineIndex++];
			etcData.pvp_text_18_strong = rawData [1, lineIndex++];
			etcData.pvp_desc_matched = rawData [1, lineIndex++];
			etcData.pvp_desc_matching = rawData [1, lineIndex++];
			etcData.datetime_format = rawData [1, lineIndex++];
			etcData.gamemode_noDestory = rawData [1, lineIndex++];
			etcData.old_weapon_trial = rawData [1, lineIndex++];
			etcData.level_up_text_version = rawData [1, lineIndex++];
			etcData.level_up_text_version_plural = rawData [1, lineIndex++];
			etcData.userAgreementsUpdateVersion = int.Parse (rawData [1, lineIndex++]);
			etcData.initTotalGold = int.Parse (rawData [1, lineIndex++]);
			etcData.initPlatinumCoin = int.Parse (rawData [1, lineIndex++]);
			etcData.missionGoldBonus = int.Parse (rawData [1, lineIndex++]);
			etcData.first10thGold = int.Parse (rawData [1, lineIndex++]);
			etcData.first10thBluePlatinumCoinCount = int.Parse (rawData [1, lineIndex++]);
			etcData.dailyBoxBluePlatinumGrantRequiredCount = int.Parse (rawData [1, lineIndex++]);
			etcData.dailyBoxBluePlatinumGrantCountMin = int.Parse (rawData [1, lineIndex++]);
			etcData.dailyBoxBluePlatinumGrantCountMax = int.Parse (rawData [1, lineIndex++]);
			etcData.returnGoldMin = int.Parse (rawData [1, lineIndex++]);
			etcData.returnGoldMax = int.Parse (rawData [1, lineIndex++]);
			etcData.schematicReturnProbabilityCount = int.Parse (rawData [1, lineIndex++]);
			etcData.ministoneReturnProbabilityCount = int.Parse (rawData [1, lineIndex++]);
			etcData.gemToSkipSecond = int.Parse (rawData [1, lineIndex++]);
			etcData.weaponDevelopSkipGem = int.Parse (rawData [1, lineIndex++]);
			etcData.shopSchematicRefreshSeconds = int.Parse (rawData [1, lineIndex++]);
			etcData.refreshSchematicShopGold = int.Parse (rawData [1, lineIndex++]);
			etcData.schematicDiscount = int.Parse (rawData [1, lineIndex++]);
			etcData.adFuelReward = int.Parse (rawData [1, lineIndex++]);
			etcData.cartridgeChargeCount = int.Parse (rawData [1, lineIndex++]);
			etcData.enableFuelNotificationCount = int.Parse (rawData [1, lineIndex++]);
			etcData.goldToResetGameModeStage = int.Parse (rawData [1, lineIndex++]);
			etcData.maxReviveCount = int.Parse (rawData [1, lineIndex++]);
			etcData.maxReviveCoinCostBonusCount = int.Parse (rawData [1, lineIndex++]);
			// Read with the invariant culture, like changeTelegraphOffset.
			etcData.ItemFallRandomPercent = float.Parse (rawData [1, lineIndex++], CultureInfo.InvariantCulture);
			etcData.readForeignSaves = bool.Parse (rawData [1, lineIndex++]);
			etcData.rookiePackDelayTime = int.Parse (rawData [1, lineIndex++]);
			etcData.rookiePackPeriod = int.Parse (rawData [1, lineIndex++]);
			etcData.diegoPackDelayTime = int.Parse (rawData [1, lineIndex++]);
			etcData.diegoPackPeriod = int.Parse (rawData [1, lineIndex++]);
			etcData.cobraPackPeriod = int.Parse (rawData [1, lineIndex++]);
			// Levels must be parsed first; every level gets the same goldReward from this sheet.
			foreach (var level in GameData.Instance.m_dicLevel.Values) {
				level.goldReward = etcData.levelUpRewardGold;
			}
		}
	}
}
