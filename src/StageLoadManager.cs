/*
 * Builds a stage scene from stage data through a chain of callbacks. Start waits for
 * GameDataParser, then downloads the enemy asset bundle, then the map bundle, then the BGM bundle,
 * and finally runs the OnStartLoad coroutine. That coroutine spawns the player, elevator, weapons
 * and tutorial UI, works out movement and attack bounds, and starts StageManager. stageId and
 * mapName are set once in OnDownloadEnemy and read by every later step, so that method must run
 * before the rest. Each bundle's assets are extracted before UnloadLoadedAssetbundle is called and
 * the next download begins.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using CodeStage.AntiCheat.Detectors;

public class StageLoadManager : SceneSingleton<StageLoadManager> {
	public GameObject uiCanvas;
	public BoundaryController boundaryController;
	public Image gameStartTitleEnemyImage;	// ゲーム開始前の敵画像 2016/12/08
	public CommunicationTextBalloonController communicationController;
	/// <summary>
	/// Set in OnStartLoad to the second SpriteLateUpdater found under the player, which is loaded
	/// from the helmet resource path.
	/// </summary>
	public SpriteLateUpdater playerHelmetLateUpdater { get; set; }

	/// <summary>
	/// Called once a BGM bundle has been handled; the clip is null when no BGM name was given.
	/// </summary>
	public delegate void OnBgmDownloadCallbackEvent(AudioClip audioClip);
	/// <summary>
	/// Holds the callback of the BGM request in progress, so a second OnDownloadBgm call before the
	/// first finishes replaces it.
	/// </summary>
	private OnBgmDownloadCallbackEvent onBgmDownloadCallback;
	/// <summary>
	/// Asset name used by OnFinishDownloadBgm to extract the clip; kept in its original case, while
	/// the bundle file name is lower-cased.
	/// </summary>
	private string bgmName;
	/// <summary>
	/// Copied from Global in OnDownloadEnemy and used as the GameData.m_dicStage key by all later
	/// steps.
	/// </summary>
	private string stageId;
	private string mapName;

	private void Start () {
		// GameData.csvから各ステージの初期データ取得
		SceneSingleton<GameDataParser>.Instance.StartLoadingSequence(OnResetUiText);
	}

	/// <summary>
	/// Callback from GameDataParser, so the stage table is filled before any download reads it.
	/// </summary>
	private void OnResetUiText() {
		// 敵のダウンロードと敵表示
		OnDownloadEnemy ();
	}

	/// <summary>
	/// Destroys any existing weapon controllers, then creates new ones. A stage id of "Empty" means
	/// no weapon in that slot, and a null or empty id falls back to the player's choice in Global.
	/// For example, an empty secondaryWeaponId with Global.secondaryWeaponId "X" loads
	/// "Weapons/SecondaryWeapons/XController".
	/// </summary>
	public void LoadWeapons() {
		// 武器に関する初期化
		if (SceneSingleton<WeaponManager>.Instance.primaryWeaponControllerObject != null) {
			Destroy (SceneSingleton<WeaponManager>.Instance.primaryWeaponControllerObject);
		}
		if (SceneSingleton<WeaponManager>.Instance.secondaryWeaponControllerObject != null) {
			Destroy (SceneSingleton<WeaponManager>.Instance.secondaryWeaponControllerObject);
		}
		string weaponName = string.Empty;
		string primaryWeaponId = GameData.Instance.m_dicStage [stageId].primaryWeaponId;
		if (primaryWeaponId != "Empty") {
			if (!string.IsNullOrEmpty (primaryWeaponId)) {
				weaponName = primaryWeaponId;
			} else {
				weaponName = Global.Instance.primaryWeaponId;
			}
			GameObject primaryWeaponControllerObject = Instantiate(Resources.Load<GameObject>("Weapons/PrimaryWeapons/" + weaponName + "Controller"));
			SceneSingleton<WeaponManager>.Instance.primaryWeaponControllerObject = primaryWeaponControllerObject;
		}
		// The same local now holds the secondary id; the rules match the primary slot.
		primaryWeaponId = GameData.Instance.m_dicStage [stageId].secondaryWeaponId;
		if (primaryWeaponId != "Empty") {
			if (!string.IsNullOrEmpty (primaryWeaponId)) {
				weaponName = primaryWeaponId;
			} else {
				weaponName = Global.Instance.secondaryWeaponId;
			}
			GameObject secondaryWeaponControllerObject = Instantiate(Resources.Load<GameObject>("Weapons/SecondaryWeapons/" + weaponName + "Controller"));
			SceneSingleton<WeaponManager>.Instance.secondaryWeaponControllerObject = secondaryWeaponControllerObject;
		}
	}

	/// <summary>
	/// Last step of the chain, run only after enemies, map and BGM exist, because the bounds code
	/// below reads StageManager.mapObject.
	/// </summary>
	private IEnumerator OnStartLoad() {
		// プレイヤー生成
		string playerName = GameData.Instance.m_dicStage [stageId].gamePlayerPrefabName + "PlayerGroup";
		GameObject playerObject = Instantiate (Resources.Load<GameObject> ("Player/" + playerName));
		SceneSingleton<StageManager>.Instance.playerObject = playerObject.GetComponentInChildren<Player> ().gameObject;

		// プレイヤーエフェクトの指定
		string playerEffectName = GameData.Instance.m_dicStage [stageId].playerEffectName;
		if (!string.IsNullOrEmpty(playerEffectName)) {
			string playerEffectPrefabName = "PlayerEffects/" + playerEffectName;
			GameObject playerEffectPrefab = Resources.Load<GameObject>(playerEffectPrefabName);
			PlayerEffectController controller = playerObject.GetComponentInChildren<PlayerEffectController>();
			controller.Load(playerEffectPrefab);
		}

		// プレイヤーグラフィックの指定
		SpriteLateUpdater[] playerSpriteUpdaterList = playerObject.GetComponentsInChildren<SpriteLateUpdater>();
		// The body, helmet and optional shadow are picked by their position in
		// GetComponentsInChildren order, so the player prefab needs at least two
		// SpriteLateUpdaters in that order.
		SpriteLateUpdater bodySpriteLateUpdater = playerSpriteUpdaterList[0];
		string bodySpriteResourceName = "Player/Bodies/" + Global.Instance.playerId;
		bodySpriteLateUpdater.Load(bodySpriteResourceName);
		playerHelmetLateUpdater = playerSpriteUpdaterList[1];
		string helmetSpriteResourceName = "Player/Helmets/" + Global.Instance.helmetIdForResourceLoad;
		playerHelmetLateUpdater.Load (helmetSpriteResourceName);

		if (playerSpriteUpdaterList.Length >= 3) {
			SpriteLateUpdater shadowSpriteLateUpdater = playerSpriteUpdaterList[2];
			string shadowSpriteResourceName = "Player/Shadows/" + Global.Instance.playerId;
			shadowSpriteLateUpdater.Load(shadowSpriteResourceName);
		}

		// エレベータを登場させる
		bool isStageDoorExit = string.IsNullOrEmpty(GameData.Instance.m_dicStage [stageId].stageDoorExitPopupMessageText) ? false : true;
		// Instantiated before LoadWeapons and bounds setup, because its left wall serves as the
		// bottom attack limit below.
		GameObject elevatorObject = Instantiate (Resources.Load<GameObject> (isStageDoorExit ? "Elevators/ElevatorStageDoor" : "Elevators/ElevatorNormal"));
		ElevatorController elevatorController = elevatorObject.GetComponent<ElevatorController> ();
		SceneSingleton<StageManager>.Instance.elevatorController = elevatorController;

		// 武器関連の準備
		LoadWeapons ();
		SceneSingleton<StageManager>.Instance.weaponChangePanel.Load ();
		// 会話プラグインの初期化
		communicationController.Load ();

		// チュートリアル用のグラデーション済みの背景のInstantiate 2015/12/3
		if (Global.Instance.isTutorial) {
			GameObject gradation = Instantiate(Resources.Load<GameObject>("Tutorials/TutorialGradation"));
			// As first sibling the gradation draws behind every other canvas child.
			gradation.transform.SetParent (uiCanvas.transform, false);
			gradation.transform.SetAsFirstSibling ();
			SceneSingleton<StageManager>.Instance.tutorialGradation = gradation;

			// #レベルデザイン
			// チュートリアル中リトライポップアップ 2016/12/2
			GameObject rtryPopup = Instantiate(Resources.Load<GameObject>("Tutorials/TutorialFailPopup"));
			rtryPopup.transform.SetParent(uiCanvas.transform, false);
			// Placed right after the regular fail popup so it draws just above it.
			rtryPopup.transform.SetSiblingIndex(SceneSingleton<StageManager>.Instance.gameFailPopup.transform.GetSiblingIndex() + 1);
			SceneSingleton<StageManager>.Instance.tutorialFailPopup = rtryPopup.GetComponent<TutorialFailPopup>();

			GameObject tutorialMoviePanel = Instantiate(Resources.Load<GameObject>("Tutorials/TutorialMoviePanel"));
			// TutorialMoviePanelをPopups直下に置く 2017/04/02
			tutorialMoviePanel.transform.SetParent( SceneSingleton<StagePopupManager>.Instance.popupController.transform, false);
			// The hand-select popup below is also made first sibling later, so it ends up before
			// the movie panel.
			tutorialMoviePanel.transform.SetAsFirstSibling();
			SceneSingleton<StagePopupManager>.Instance.tutorialMoviePanel = tutorialMoviePanel.GetComponent<TutorialMoviePanel>();

			GameObject tutorialHandSelectPopup = Instantiate(Resources.Load<GameObject>("Tutorials/TutorialHandSelectPopup"));
			// TutorialHandSelectPopupをPopups直下に置く 2017/04/02
			tutorialHandSelectPopup.transform.SetParent ( SceneSingleton<StagePopupManager>.Instance.popupController.transform, false);
			tutorialHandSelectPopup.transform.SetAsFirstSibling();
			SceneSingleton<StagePopupManager>.Instance.tutorialHansSelectPanel = tutorialHandSelectPopup.GetComponent<TutorialHandSelectPopup>();
		}

		// マップ境界線作成
		Bounds mapBounds = SetPlayerBounds();
		SceneSingleton<StageManager>.Instance.mapBounds = mapBounds;
		boundaryController.Init(mapBounds);
		Bounds attackBounds = boundaryController.GetObstacleBounds();
		// ゲートのサイズ設定
		elevatorController.Init (mapBounds);
		// 攻撃制限範囲設定 2017/02/20 ウネウネダムで上画面への攻撃が出来てしまうバグへの対応
		Transform stageTransform = SceneSingleton<StageManager>.Instance.mapObject.transform;
		// Transform.Find without a path only looks at direct children of the map root; a missing
		// TopWall leaves the top edge unclipped.
		Transform topLimitTransform = stageTransform.Find("TopWall");
		attackBounds = SetAttackBounds (attackBounds, topLimitTransform, elevatorController.elevatorWallLeft.transform);
		SceneSingleton<StageManager>.Instance.playerAttackBounds = attackBounds;

		// 登場位置設定
		Transform enteranceTransform = stageTransform.Find("PlayerEntryPosition");
		// Without these children StageManager keeps whatever positions it already had.
		if (enteranceTransform != null) {
			SceneSingleton<StageManager>.Instance.playerEntryPosition = enteranceTransform.position;
		}

		// プレイヤー登場位置設定 #ゲーム中タイトル撮り対応 2017/05/18
		Transform playPositionTransform = stageTransform.Find("PlayerPlayPosition");
		if (playPositionTransform != null) {
			SceneSingleton<StageManager>.Instance.playerPlayPosition = playPositionTransform.position;
		}

		// #ウネウネ対応のためにsituationを個別でセットしていたがこのタイミングで1stageに1つ決めるようにします 2016/11/01
		if (stageTransform.GetComponentInChildren<ElevatorBgController> () != null) {
			SceneSingleton<StageManager>.Instance.stageTheme = StageManager.StageTheme.Elevator;
		}
		else if (stageTransform.GetComponentInChildren<ShootingBgController> () != null) {
			SceneSingleton<StageManager>.Instance.stageTheme = StageManager.StageTheme.Shooting;
		}
		else {
			SceneSingleton<StageManager>.Instance.stageTheme = StageManager.StageTheme.Normal;
		}

		// 待機
		WaitForEndOfFrame delay = new WaitForEndOfFrame();
		// StageManager.Init runs only after the end of this frame, after everything above has been
		// instantiated.
		yield return delay;

		// 初期化処理
		SceneSingleton<StageManager>.Instance.Init ();

		/* プレイヤー入場演出 2016/06/09 */
		if (Global.Instance.isTutorial) {
			StartCoroutine (SceneSingleton<TutorialManager>.Instance.DisplayPlayerEnterance ());
		} else {
			StartCoroutine (SceneSingleton<StageManager>.Instance.DisplayPlayerEnterance ());
		}
		// Speed-hack detection starts outside boss rush, and in boss rush only on level 0.
		if ( !Global.Instance.isBossRushMode || BossRushManager.Instance.currentLevel == 0 ){
			SpeedHackDetector.StartDetection (Global.Instance.SpeedHackDetected);
		}
	}

	public void OnDownloadEnemy() {
		stageId = Global.Instance.stageId;
		// mapName names both the enemy bundle and, later, the map prefab and title sprite.
		mapName = Utils.RemoveStageVersionString (stageId);
		// 敵のダウンロード開始
		string cachedStageName = mapName.ToLower () + ".assetbundle";
		StartCoroutine (AssetBundleLoader.LoadFromCachedOrDownloadAssetBundle (cachedStageName, OnFinishDownloadEnemy));
	}

	/// <summary>
	/// 敵のダウンロード完了
	/// </summary>
	private void OnFinishDownloadEnemy() {
		/* 敵＆イベント生成 */
		{ // 2016/01/07 アセットバンドルからの直接取得に変更になった
			string enemyName = stageId + "Group";
			GameObject loadObject = AssetBundleLoader.ExtractAsset<GameObject> (enemyName);
			GameObject groupObject = Instantiate (loadObject);
			// Only the first child of the instantiated group is kept as the enemy object.
			SceneSingleton<StageManager>.Instance.enemyObject = groupObject.transform.GetChild (0).gameObject;
		}

		{
			if (Global.Instance.ShowEventScene()) {
				string eventName = stageId + "Event";
				GameObject loadObject = AssetBundleLoader.ExtractAsset<GameObject> (eventName);
				// A stage with no event prefab in the bundle just skips the event scene.
				if (loadObject != null) {
					GameObject eventObject = Instantiate (loadObject);
					SceneSingleton<StageManager>.Instance.eventScenePanel.SetEventScene (eventObject);
				}
			}
		}
		// ゲーム開始前の敵画像生成 2016/12/08
		{
			// Event/以下にエリア名(MicrowaveDam34)Title画像がある場合はそれを参照し、なければ敵ごとのTitlePrefabを参照する 2017/02/17
			string enemyTitleName = mapName + "Title";
			// The map-wide title sprite is tried first, then the stage-specific one;
			// hasGameStartNotice records whether either exists.
			Sprite enemyTitleSprite = AssetBundleLoader.ExtractAsset<Sprite> (enemyTitleName);
			if ( enemyTitleSprite == null ) {
				enemyTitleName = stageId + "Title";
				enemyTitleSprite = AssetBundleLoader.ExtractAsset<Sprite> (enemyTitleName);
			}
			if ( enemyTitleSprite != null ) {
				SceneSingleton<StageManager>.Instance.hasGameStartNotice = true;
				gameStartTitleEnemyImage.sprite = AssetBundleLoader.ExtractAsset<Sprite> (enemyTitleName);
				gameStartTitleEnemyImage.SetNativeSize ();
			} else {
				SceneSingleton<StageManager>.Instance.hasGameStartNotice = false;
			}

		}

		// 登場演出終了後に戦闘開始するため、この値の方が終わり間に合わない
		AssetBundleLoader.UnloadLoadedAssetbundle();

		// マップのダウンロードと表示
		OnDownloadMap();
		/* ゲームスタートアップ処理の登場演出はマップ表示後にする visual bug 対策 2016/10/18 */
	}

	/// <summary>
	/// The map bundle name comes from the stage's sceneList entry, lower-cased, with ".assetbundle"
	/// appended.
	/// </summary>
	private void OnDownloadMap() {
		// マップのダウンロード開始
		string cachedMapName = GameData.Instance.m_dicStage [stageId].sceneList.ToLower () + ".assetbundle";
		StartCoroutine (AssetBundleLoader.LoadFromCachedOrDownloadAssetBundle(cachedMapName, OnFinishDownloadMap));
	}

	private void OnFinishDownloadMap() {
		// マップの生成
		string stagePrefabName = "Map_" + mapName;
		GameObject loadObject = AssetBundleLoader.ExtractAsset<GameObject> (stagePrefabName);
		// The map is instantiated before the bundle is unloaded, and must exist before OnStartLoad
		// computes bounds.
		SceneSingleton<StageManager>.Instance.mapObject = Instantiate (loadObject);
		AssetBundleLoader.UnloadLoadedAssetbundle();

		string bgmName = GameData.Instance.m_dicStage [stageId].bgmAudioClip;
		OnDownloadBgm(bgmName, StartLoad);
	}

	/// <summary>
	/// Public entry for loading any BGM by name. An empty name invokes the callback with null at
	/// once, without a download.
	/// </summary>
	public void OnDownloadBgm(string bgmName, OnBgmDownloadCallbackEvent bgmCallback) {
		onBgmDownloadCallback = bgmCallback;
		this.bgmName = bgmName;
		if (string.IsNullOrEmpty(bgmName)) {
			onBgmDownloadCallback(null);
			return;
		}

		// BGMのダウンロード開始
		string cachedBgmName = bgmName.ToLower () + ".assetbundle";
		StartCoroutine (AssetBundleLoader.LoadFromCachedOrDownloadAssetBundle(cachedBgmName, OnFinishDownloadBgm));
	}

	private void OnFinishDownloadBgm() {
		AudioClip bgmClip = AssetBundleLoader.ExtractAsset<AudioClip>(bgmName);
		AssetBundleLoader.UnloadLoadedAssetbundle();
		onBgmDownloadCallback(bgmClip);
	}

	/// <summary>
	/// Stores the clip, which may be null, on StageManager before player and stage setup begins.
	/// </summary>
	private void StartLoad(AudioClip bgmClip) {
		SceneSingleton<StageManager>.Instance.stageBgmClip = bgmClip;

		StartCoroutine (OnStartLoad ());
	}



	/// <summary>
	/// プレイヤーの移動範囲を決定する
	/// </summary>
	/// <returns></returns>
	private Bounds SetPlayerBounds() {
		MapBoundraryMaker mapBoundraryMaker = SceneSingleton<StageManager>.Instance.mapObject.GetComponent<MapBoundraryMaker> ();
		if (mapBoundraryMaker != null) {
			return mapBoundraryMaker.bounds;
		}

		Bounds bounds = new Bounds ();
		SpriteRenderer mapSpriteRenderer = SceneSingleton<StageManager>.Instance.mapObject.GetComponent<SpriteRenderer> ();
		if (mapSpriteRenderer == null) {
			Transform boundaryTransform = SceneSingleton<StageManager>.Instance.mapObject.transform.Find ("Boundary");
			if (boundaryTransform != null) {
				mapSpriteRenderer = boundaryTransform.GetComponent<SpriteRenderer> ();
			}
		}
		if (mapSpriteRenderer != null) {
			bounds = mapSpriteRenderer.bounds;
		}
		return bounds;
	}

	// #ウネウネ対応でアタックバウンドズを上下蓋ゲートでも絞れるように変更する 2016/07/24
	private Bounds SetAttackBounds( Bounds attackBounds, Transform topLimitTransform, Transform bottomLitmitTransform ) {
		if (topLimitTransform != null) {
			BoxCollider2D boxCollider = topLimitTransform.GetComponent<BoxCollider2D>();
			float offsetY = topLimitTransform.position.y + boxCollider.offset.y - boxCollider.size.y * 0.5f * topLimitTransform.parent.localScale.y;
			attackBounds.max = new Vector3( attackBounds.max.x, Mathf.Min(attackBounds.max.y, offsetY), attackBounds.max.z );
		}

		if (bottomLitmitTransform != null) {
			BoxCollider2D boxCollider = bottomLitmitTransform.GetComponent<BoxCollider2D>();
			float offsetY = bottomLitmitTransform.position.y + boxCollider.offset.y + boxCollider.size.y * 0.5f * bottomLitmitTransform.parent.localScale.y;
			attackBounds.min = new Vector3( attackBounds.min.x, Mathf.Max(attackBounds.min.y, offsetY) , attackBounds.min.z );
		}

		return attackBounds;
	}
}
