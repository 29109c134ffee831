/*
 * Runs one stage session of the game scene as a scene singleton. Init resets the player, the enemy
 * and each per-stage manager from the stage's GameData entry. An entrance coroutine, or
 * SkipPlayerEnterance on a retry, then leads through the optional start dialogues into
 * DisplayStartPlay, which enables controls and calls StartGame to charge fuel or gold. LoseGame
 * and WinGame both pass through FinishGamePlay into the Finish state. A loss goes straight to the
 * fail popup, while a win chains enemy-die dialogue, event scene and clear-dialogue callbacks,
 * opens the elevator and ends in StartWinResult.
 */
using System;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class StageManager : SceneSingleton<StageManager>
{    
  /// <summary>
  /// Offset added to the enemy's position to get the default play position when none was set: an
  /// enemy at (0, 10, 0) puts the player at (0, 5.5, 0).
  /// </summary>
  private static readonly Vector3 titleDisplayPosition = new Vector3(0.0f, -4.5f, 0.0f);
  /// <summary>
  /// Only the y component is read: it is the height the player is force-moved to at the end of an
  /// intermediate shooting stage.
  /// </summary>
  private static readonly Vector3 cameraPlayEnemyOffset = new Vector3(0.0f, 7.6f, 0.0f);
  public FloatingJoystick floatingJoystick;
  public GameFailPopup gameFailPopup;
  public TutorialFailPopup tutorialFailPopup;
  public GameObject tutorialGradation;
  public NoticePanel noticePanel;
  public GameObject gameStartNoticeGroupObject;
  public GameObject finishTimerPanel;
  public Text gameStartTitleText;
  public Text gameStartSubtitleText;
  public GameObject enemyDieFadeInOutImage;
  public GameObject playerDieFadeInImage;
  public GameObject tutorialFinishFadeOutImage;
  public GameObject whiteScreenBlink;
  public DialogueController dialogueController;
  public HpBar hpBar;
  public Bounds mapBounds;
  /// <summary>
  /// Only drawn as a yellow wire box in OnDrawGizmosSelected within this class.
  /// </summary>
  public Bounds playerAttackBounds;
  public AudioClip stageTitleClip;
  public AudioClip subStageTitleClip;
  public AudioClip stageEndClip;
  public AudioClip stageAmbienceClip;
  public AudioClip snowAmbienceClip;
  public AudioClip indicatorClip;
  public GameObject schematicIconObject;
  public Text schematicCountText;
  public GameObject retryCostPanelObject;
  public GameObject reviveCostPanelObject;
  public Text retryCostPanelText;
  public Text reviveCostPanelText;
  public GameObject weaponChangeButtonObject;
  public GameObject pausePopupPanelObject;
  public Button pauseButton;
  public WeaponChangePanel weaponChangePanel;
  public ScreenTouchPanel screenTouchPanel;
  public EventSceneControlPanel eventScenePanel;
  public PoisonTimerManager poisonTimerManager;
  public TimeLimitViewer timeLimitViewer;
  /// <summary>
  /// Both cached components are fetched lazily in Init and nulled by GoNextBossRush, so the next
  /// Init fetches them again from the newly loaded objects.
  /// </summary>
  private Player m_Player;
  private EnemyObject m_Enemy;
  /// <summary>
  /// Write through the gameState property rather than this field, so the pause button and back-key
  /// handler stay in step with the state.
  /// </summary>
  private StageManager.GameState m_GameState;
  private StageManager.StageType m_StageType;
  /// <summary>
  /// True when the stage has a scenarioKeyHardMode key. It makes the first run free of fuel, uses a
  /// fade instead of the door on entry, and is passed to ItemManager and StageScoreManager.
  /// </summary>
  private bool m_IsEasyMode;
  private bool m_IsPlaying;
  /// <summary>
  /// Set by OnRetry when the helmet effect grants a free retry, then consumed and cleared by the
  /// next StartGame.
  /// </summary>
  private bool isRetryFuelFree;
  /// <summary>
  /// Holds the negated target speed once a ramp completes, for example -5 during GamePlay with the
  /// default speeds.
  /// </summary>
  private float m_ShootingMapSpeed;
  /// <summary>
  /// Kept so SetShootingMapSpeed can stop a ramp that is still running before it starts a new one.
  /// </summary>
  private Coroutine coroutineChangeShootingMapSpeed;
  /// <summary>
  /// These three callbacks are stored by the StartEnemyDie…/StartStageClearDialogue methods and run
  /// by their Finish… counterparts. WinGame nulls them first, so only callbacks registered after
  /// the win fire.
  /// </summary>
  private event StageManager.OnCallbackEvent m_OnEnemDieDialogueComplete;
  private event StageManager.OnCallbackEvent m_OnEnemDieEventSceneComplete;
  private event StageManager.OnCallbackEvent m_OnEnemyStageClearDialogueComplete;
  /// <summary>
  /// Chosen by SetClearDialogue on every Init and played by StartStageClearDialogue; an empty array
  /// skips the dialogue.
  /// </summary>
  private string[] scenarioIdsClear;
  /// <summary>
  /// Recorded only on the first run (retryCount 0) in DisplayStartPlay. SkipPlayerEnterance reuses
  /// it, so a retry skips the enemy appearance only if the first run did.
  /// </summary>
  private bool isSkipEnemyAp;
  /// <summary>
  /// Set by the free first revive. It subtracts one from the next revive cost and is cleared by
  /// Init.
  /// </summary>
  private bool isFirstRevive;
  /// <summary>
  /// These flags make each start dialogue run at most once per Init, even if the trigger is called
  /// again.
  /// </summary>
  private bool isStageStartDialogueStarted;
  private bool isStageStart2DialogueStarted;
  private bool m_PauseGame;
  
  /// <summary>
  /// Assigned from outside. SetElevatorBgPattern reads an ElevatorBgManager from it, and
  /// GoNextBossRush destroys its root.
  /// </summary>
  public GameObject mapObject { get; set; }
    
  /// <summary>
  /// Vector3.zero here means unset. Init then fills it from the elevator's entry transform, and
  /// GoNextBossRush zeroes it again.
  /// </summary>
  public Vector3 playerEntryPosition { get; set; }
    
  public Vector3 playerPlayPosition { get; set; }
    
  public ElevatorController elevatorController { get; set; }
    
  public GameObject playerObject { get; set; }
    
  public GameObject enemyObject { get; set; }
    
  public EnemyObject enemy
  {
    get
    {
      return this.m_Enemy;
    }
  }
    
  public AudioClip stageBgmClip { get; set; }
    
  public StageManager.StageType stageType
  {
    get
    {
      return this.m_StageType;
    }
  }
    
  public StageManager.StageTheme stageTheme { get; set; }
    
  /// <summary>
  /// Init sets these three to 2, 5 and 10 for the Shooting theme; SetShootingMapSpeed picks one as
  /// the ramp target.
  /// </summary>
  public float shootingMapDialogueSpeed { get; set; }
    
  public float shootingMapPlaySpeed { get; set; }
    
  public float shootingMapDamagedSpeed { get; set; }
    
  /// <summary>
  /// Negative or zero because the ramp moves toward the negated speed, e.g. -10 after an
  /// EnemyDamaged ramp finishes.
  /// </summary>
  public float shootingMapSpeed
  {
    get
    {
      return this.m_ShootingMapSpeed;
    }
  }
    
  /// <summary>
  /// When set, the next Init reloads weapons through StageLoadManager and clears it.
  /// </summary>
  public bool weaponChanged { get; set; }
    
  public bool hasGameStartNotice { get; set; }
    
  /// <summary>
  /// Any state other than Playing hides the pause button and cancels the back-key handler.
  /// CancelBackKeyEvent receives a new delegate over the same instance method, which compares equal
  /// to the registered one under C# delegate equality.
  /// </summary>
  public StageManager.GameState gameState
  {
    get
    {
      return this.m_GameState;
    }
    set
    {
      this.m_GameState = value;
      if (this.m_GameState == StageManager.GameState.Playing)
      {
        ((Component) this.pauseButton).gameObject.SetActive(true);
        ApplicationManager.Instance.SetBackKeyEvent(new ApplicationManager.OnBackEvent(this.OnPauseButtonClick));
      }
      else
      {
        ((Component) this.pauseButton).gameObject.SetActive(false);
        ApplicationManager.Instance.CancelBackKeyEvent(new ApplicationManager.OnBackEvent(this.OnPauseButtonClick));
      }
    }
  }
    
  public bool pauseGame 
  {
    get
    {
      return this.m_PauseGame;
    }
    // Pausing is refused during the tutorial while the scene loader's fade-in panel is active, and
    // outside the tutorial whenever the state is not Playing. Unpausing is always applied.
    set
    {
      if (value)
      {
        if (Global.Instance.isTutorial)
        {
          if (((Behaviour) GlobalUi.Instance.sceneLoader.fadeInPanel).isActiveAndEnabled)
            return;
        }
        else if (this.gameState != StageManager.GameState.Playing)
          return;
      }
      this.m_PauseGame = value;
      this.pausePopupPanelObject.SetActive(this.m_PauseGame);
      Input.multiTouchEnabled = !value;
      // When pausing, normal time is restored before time is stopped; unpausing resumes time with
      // PlayTime.
      if (value)
      {
        SceneSingleton<TimeScaleManager>.Instance.StartNormalTime();
        SceneSingleton<TimeScaleManager>.Instance.StopTime();
      }
      else
        SceneSingleton<TimeScaleManager>.Instance.PlayTime();
    }
  }
    
  /// <summary>
  /// Incremented by each OnRetry and reset only in Awake, so it survives Init. StartGame and
  /// DisplayStartPlay compare it with zero to tell the first run from retries.
  /// </summary>
  public int retryCount { get; private set; }
    
  public bool isPlaying 
  {
    get
    {
      return this.m_IsPlaying;
    }
    // Mirrors the value into StageScoreManager before storing it, so both agree after every write.
    private set
    {
      Singleton<StageScoreManager>.Instance.isPlaying = value;
      this.m_IsPlaying = value;
    }
  }
    
  /// <summary>
  /// Recalculated in Init and after each revive by CalRevivePlatinumCoinCost.
  /// </summary>
  public int revivePlatinumCoinCost { get; private set; }
    
  private void Awake()
  {
    // Going through the property hides the pause button until play starts.
    this.gameState = StageManager.GameState.Loading;
    this.retryCount = 0;
  }
    
  /// <summary>
  /// Called before every run, by Restart, OnRetry and OnRetryTutorial. Coroutines and Invoke timers
  /// are stopped first, so pending StayLongTime logs, bar hiding or tutorial-item polls from the
  /// last run cannot act on this one. It requires playerObject, enemyObject and elevatorController
  /// to be assigned.
  /// </summary>
  public void Init()
  {
    this.StopAllCoroutines();
    this.CancelInvoke();
    this.isPlaying = false;
    // GoNextBossRush freezes this animator at speed 0, so it is restored here.
    if (this.enemyDieFadeInOutImage.activeSelf)
      this.enemyDieFadeInOutImage.GetComponent<Animator>().speed = 1f;
    if (this.weaponChanged)
    {
      this.weaponChanged = false;
      SceneSingleton<StageLoadManager>.Instance.LoadWeapons();
    }
    // Only the Shooting theme sets map speeds; other themes keep whatever values were set earlier.
    if (this.stageTheme == StageManager.StageTheme.Shooting)
    {
      this.shootingMapDialogueSpeed = 2f;
      this.shootingMapPlaySpeed = 5f;
      this.shootingMapDamagedSpeed = 10f;
    }
    if ((UnityEngine.Object) this.m_Player == (UnityEngine.Object) null)
      this.m_Player = this.playerObject.transform.GetComponent<Player>();
    if ((UnityEngine.Object) this.m_Enemy == (UnityEngine.Object) null)
      this.m_Enemy = this.enemyObject.transform.GetComponent<EnemyObject>();
    // A stage with a nextStageID is Intermediate and leads into the linked stage instead of the
    // result screen.
    this.m_StageType = string.IsNullOrEmpty(GameData.Instance.m_dicStage[Global.Instance.stageId].nextStageID) ? StageManager.StageType.Normal : StageManager.StageType.Intermediate;
    this.m_IsEasyMode = !string.IsNullOrEmpty(GameData.Instance.m_dicStage[Global.Instance.stageId].scenarioKeyHardMode);
    // Intermediate stages show no enemy name; Normal stages show the text found under the stage's
    // info key.
    this.hpBar.SetEnemyName(this.m_StageType == StageManager.StageType.Intermediate ? string.Empty : GameData.Instance.texts[GameData.Instance.m_dicStage[Global.Instance.stageId].info]);
    this.isStageStartDialogueStarted = this.isStageStart2DialogueStarted = false;
    this.m_Player.Init();
    this.m_Enemy.Init();
    SceneSingleton<CameraManager>.Instance.Init();
    SceneSingleton<CameraManager>.Instance.SetCameraActive(false);
    SceneSingleton<TimeScaleManager>.Instance.Init();
    SoundManager.Instance.Init();
    SceneSingleton<ExplosionManager>.Instance.Init();
    SceneSingleton<WeaponManager>.Instance.Init();
    if (!Global.Instance.isBossRushMode)
      SceneSingleton<ItemManager>.Instance.Init(this.m_IsEasyMode, this.m_Enemy);
    SceneSingleton<ComboTextPanel>.Instance.Init();
    SceneSingleton<CriticalTextPanel>.Instance.Init();
    SceneSingleton<StagePopupManager>.Instance.Init();
    Singleton<StageScoreManager>.Instance.Init(this.m_IsEasyMode, this.retryCount);
    this.isFirstRevive = false;
    this.CalRevivePlatinumCoinCost();
    this.noticePanel.Init();
    this.dialogueController.Init();
    // The panel is initialised only when it has an event scene; StartEnemyDieEventScene checks the
    // same condition.
    if ((UnityEngine.Object) this.eventScenePanel.eventScene != (UnityEngine.Object) null)
      this.eventScenePanel.Init();
    this.playerDieFadeInImage.SetActive(false);
    this.finishTimerPanel.SetActive(false);
    SceneSingleton<CameraManager>.Instance.SetDieEffectDeactive();
    StageInfo stageInfo = GameData.Instance.m_dicStage[Global.Instance.stageId];
    this.timeLimitViewer.Init(stageInfo);
    ((Component) this.elevatorController).gameObject.SetActive(!stageInfo.isDirect);
    // Zero is taken as unset, so an entry or play position actually at the origin is replaced by
    // these defaults.
    if (this.playerEntryPosition.Equals(Vector3.zero))
      this.playerEntryPosition = this.elevatorController.elevatorInTransform.position;
    if (this.playerPlayPosition.Equals(Vector3.zero))
      this.playerPlayPosition = this.enemyObject.transform.position + StageManager.titleDisplayPosition;
    // The weapon change button appears only when the stage has neither a front-enemy scenario key
    // nor an info key.
    if (string.IsNullOrEmpty(stageInfo.scenarioKeyFrontEnemy) && string.IsNullOrEmpty(stageInfo.info))
      this.weaponChangeButtonObject.SetActive(true);
    else
      this.weaponChangeButtonObject.SetActive(false);
    this.gameFailPopup.Init();
    if (Global.Instance.isTutorial)
      this.tutorialFailPopup.OnDeactive();
    this.floatingJoystick.Init();
    // Joystick input stays off and the player invincible until DisplayStartPlay enables play.
    this.floatingJoystick.interactable = false;
    this.m_Player.invincible = true;
    this.m_Player.SetUserControllerInteractable(true);
    this.SetClearDialogue();
    // Only tutorial runs go on to reset the TutorialManager.
    if (!Global.Instance.isTutorial)
      return;
    SceneSingleton<TutorialManager>.Instance.Init();
  }
    
  /// <summary>
  /// Picks the clear dialogue: a stage cleared before uses clear. A first clear prefers firstClear
  /// and falls back to clear when firstClear is empty.
  /// </summary>
  private void SetClearDialogue()
  {
    StageInfo stageInfo = GameData.Instance.m_dicStage[Global.Instance.stageId];
    if (Global.Instance.GetStageTotalClearCount(Global.Instance.stageId) > 0)
      this.scenarioIdsClear = stageInfo.clear;
    else if (stageInfo.firstClear.Length > 0)
      this.scenarioIdsClear = stageInfo.firstClear;
    else
      this.scenarioIdsClear = stageInfo.clear;
  }
    
  /// <summary>
  /// Full start, with the player walking in from the elevator.
  /// </summary>
  public void Restart()
  {
    this.Init();
    this.StartCoroutine(this.DisplayPlayerEnterance());
  }
    
  /// <summary>
  /// The retry cost is the stage energyCost reduced by the helmet effect. If fuel is short, the
  /// charge popup is shown with OnRetry as its confirm callback, so a successful charge re-enters
  /// this check. Fuel is not deducted here; StartGame recomputes and charges it once play begins.
  /// </summary>
  public void OnRetry()
  {
    SceneSingleton<SocialManager>.Instance.ReleaseHasRecording();
    SoundManager.Instance.StopAllEffectLoop();
    SoundManager.Instance.StopAllEffect();
    this.dialogueController.CloseAll();
    int retryFuelCost = GameData.Instance.m_dicStage[Global.Instance.stageId].energyCost;
    int fuelCost = HelmetEffectManager.Instance.GetDecreasedRetryFuelCost(retryFuelCost);
    if ((int) Global.Instance.GetFuel() < fuelCost)
    {
      SceneSingleton<StagePopupManager>.Instance.ShowChargeFuelPopup(!GameData.Instance.m_dicGameMode.ContainsKey(Global.Instance.stageId), new BasePopup.OnConfirmCallbackEvent(this.ChargeFuelByPlatinumCoin), (BasePopup.OnCancelCallbackEvent) null, new BasePopup.OnConfirmCallbackEvent(this.OnRetry));
    }
    else
    {
      this.isPlaying = false;
      // Clears any pause so time and multi-touch are restored before the run resets.
      this.OnResumeButtonClick();
      this.gameState = StageManager.GameState.Loading;
      // A free retry shows a zero cost and leaves a flag that StartGame consumes.
      if (HelmetEffectManager.Instance.IsRetryFuelFree())
      {
        fuelCost = 0;
        this.isRetryFuelFree = true;
      }
      // Shows "-0" under unlimited fuel, otherwise the negated cost, e.g. "-4".
      this.retryCostPanelText.text = !(bool) Global.Instance.IsUnlimitedFuel() ? "-" + fuelCost.ToString() : "-0";
      this.retryCostPanelObject.SetActive(true);
      // Incremented before Init, so StageScoreManager.Init receives the new count.
      ++this.retryCount;
      Global.Instance.IncreaseLog("Retry", 1, string.Empty);
      Global.Instance.IncreaseLog("RetryReviveInStage", 1, string.Empty);
      this.Init();
      this.SkipPlayerEnterance();
      this.hpBar.ResetDisplayHp();
    }
  }
    
  public void OnRetryTutorial()
  {
    this.Init();
    SceneSingleton<TutorialManager>.Instance.SkipPlayerEnterance();
  }
    
  /// <summary>
  /// With fewer platinum coins than fuelChargePerCoin the cash shop opens. Otherwise fuel is
  /// charged, saved locally and to the cloud, and OnRetry runs again to recheck fuel.
  /// </summary>
  private void ChargeFuelByPlatinumCoin()
  {
    if ((int) Global.Instance.platinumCoin < GameData.Instance.m_etcInfo.fuelChargePerCoin)
    {
      this.OpenCashShop();
    }
    else
    {
      Global.Instance.ChargeFuelByPlatinumCoin();
      Global.Instance.SaveResources();
      NativeManager.Instance.SaveDataToCloud_Auto();
      this.OnRetry();
    }
  }
    
  private void OpenCashShop()
  {
    GlobalUi.Instance.globalPopup.ShowCashShopPopupPanel(new BasePopup.OnConfirmCallbackEvent(this.OnClosedCashShop), (BasePopup.OnCancelCallbackEvent) null);
  }
    
  /// <summary>
  /// Refreshes the coin count on the fail popup after the cash shop closes.
  /// </summary>
  private void OnClosedCashShop()
  {
    this.gameFailPopup.RefreshPlatinumCoin();
  }
    
  /// <summary>
  /// True only when the Die log count is exactly 1. LoseGame increments that log before the fail
  /// popup opens, so this holds right after the first death.
  /// </summary>
  public bool IsFirstDie()
  {
    return Global.Instance.GetLogCount("Die") == 1;
  }
    
  /// <summary>
  /// The first death outside boss rush revives for free. Otherwise boss rush stops at
  /// maxReviveCount, and a shortfall of coins opens the shop and returns without reviving. Coins
  /// are deducted before the shared restore steps re-enable music, controls, the Playing state and
  /// the stay timer.
  /// </summary>
  public void OnRevive()
  {
    if (this.IsFirstDie() && !Global.Instance.isBossRushMode)
    {
      this.reviveCostPanelText.text = "0";
      this.reviveCostPanelObject.SetActive(true);
      this.isFirstRevive = true;
    }
    else
    {
      if (Global.Instance.isBossRushMode && BossRushManager.Instance.reviveCount >= GameData.Instance.m_etcInfo.maxReviveCount)
        return;
      if ((int) Global.Instance.platinumCoin < this.revivePlatinumCoinCost)
      {
        this.OpenCashShop();
        return;
      }
      this.reviveCostPanelText.text = "-" + this.revivePlatinumCoinCost.ToString();
      this.reviveCostPanelObject.SetActive(true);
      // The return value of DecreasePlatinumCoin is forwarded to the economy analytics event as
      // its last argument.
      int num = (int) Global.Instance.DecreasePlatinumCoin((ObscuredInt) this.revivePlatinumCoinCost);
      Global.Instance.SaveResources();
      if (Global.Instance.isBossRushMode)
        GlobalUi.Instance.spectrum.EconomySinkEvent_FreeAndPaidCoin("campaign", "revive", Global.Instance.stageId + "_rush", this.revivePlatinumCoinCost, num);
      else
        GlobalUi.Instance.spectrum.EconomySinkEvent_FreeAndPaidCoin("campaign", "revive", Global.Instance.stageId, this.revivePlatinumCoinCost, num);
    }
    Global.Instance.IncreaseLog("Revive", 1, string.Empty);
    Global.Instance.IncreaseLog("RetryReviveInStage", 1, string.Empty);
    NativeManager.Instance.SaveDataToCloud_Auto();
    this.playerDieFadeInImage.SetActive(false);
    SceneSingleton<CameraManager>.Instance.SetDieEffectDeactive();
    this.gameFailPopup.Init();
    SoundManager.Instance.Init();
    if (this.enemy.canPlayMusic)
      this.PlayStageMusic();
    this.PlayJoystick();
    this.gameState = StageManager.GameState.Playing;
    this.isPlaying = true;
    this.RepeatCheckStayLongTime();
    if (this.stageTheme == StageManager.StageTheme.Shooting)
    {
      this.playerObject.GetComponent<ShootingPlayer>().StartGunFire();
      // The shooting map resumes at the damaged speed if the enemy was already in its damaged
      // state when the player died.
      if (this.enemy.damagedState == EnemyObject.DamageState.Damaged)
        this.SetShootingMapSpeed(StageManager.ShootingMapSpeedState.EnemyDamaged);
      else
        this.SetShootingMapSpeed(StageManager.ShootingMapSpeedState.GamePlay);
    }
    this.m_Player.Revive();
    this.m_Enemy.invincible = false;
    Singleton<StageScoreManager>.Instance.AddReviveCount();
    if (Global.Instance.isBossRushMode)
      ++BossRushManager.Instance.reviveCount;
    // Recomputed after the revive count grows, so the next revive is priced higher.
    this.CalRevivePlatinumCoinCost();
  }
    
  /// <summary>
  /// Boss rush uses a flat healForContinueCost. Otherwise the cost is base + min(reviveCount,
  /// maxReviveCoinCostBonusCount) × continueCountIncrease, minus one after the free first revive.
  /// For example, base 10, increase 5, cap 3: one revive with isFirstRevive set gives 10 + 5 − 1 =
  /// 14, and six revives give 10 + 15 = 25.
  /// </summary>
  private void CalRevivePlatinumCoinCost()
  {
    if (Global.Instance.isBossRushMode)
    {
      this.revivePlatinumCoinCost = GameData.Instance.m_etcInfo.healForContinueCost;
    }
      
    else
    {
      int num = Mathf.Min(Singleton<StageScoreManager>.Instance.GetReviveCount(), GameData.Instance.m_etcInfo.maxReviveCoinCostBonusCount);
      this.revivePlatinumCoinCost = GameData.Instance.m_etcInfo.healForContinueCost + num * GameData.Instance.m_etcInfo.continueCountIncrease + (!this.isFirstRevive ? 0 : -1);
    }
  }
    
  public void OnGotoMainMenu()
  {
    SceneSingleton<SocialManager>.Instance.ReleaseHasRecording();
    GlobalUi.Instance.sceneLoader.GotoMainMenu(SceneLoader.TransitionType.Door);
  }
    
  /// <summary>
  /// Boss rush goes to the result scene; every other mode returns to the main menu.
  /// </summary>
  public void GotoNextScene()
  {
    SceneSingleton<SocialManager>.Instance.ReleaseHasRecording();
    if (Global.Instance.isBossRushMode)
      GlobalUi.Instance.sceneLoader.GotoGameResult();
    else
      GlobalUi.Instance.sceneLoader.GotoMainMenu(SceneLoader.TransitionType.Door);
  }
    
  /// <summary>
  /// Does nothing unless hasGameStartNotice is set. The texts come from the stage's
  /// stageNameDescription and description keys.
  /// </summary>
  public void ShowGameStartNotice()
  {
    if (!this.hasGameStartNotice)
      return;
    this.gameStartTitleText.text = GameData.Instance.texts[GameData.Instance.m_dicStage[Global.Instance.stageId].stageNameDescription];
    this.gameStartSubtitleText.text = GameData.Instance.texts[GameData.Instance.m_dicStage[Global.Instance.stageId].description];
    this.gameStartNoticeGroupObject.SetActive(true);
  }
    
  /// <summary>
  /// Runs at the end of DisplayStartPlay and charges the entry cost. In boss rush, an ad start
  /// clears its flag and charges nothing, and gold is charged only at level 1. In other modes, the
  /// first run pays energyCost (zero in easy mode), a free retry pays zero and shows a notice, and
  /// other retries pay the helmet-reduced cost.
  /// </summary>
  private void StartGame()
  {
    this.gameState = StageManager.GameState.Playing ;
    this.isPlaying = true;
    this.RepeatCheckStayLongTime();
    if (this.stageTheme == StageManager.StageTheme.Shooting)
    {
      this.playerObject.GetComponent<ShootingPlayer>().StartGunFire();
      this.SetShootingMapSpeed(StageManager.ShootingMapSpeedState.GamePlay);
    }
    if (Global.Instance.isBossRushMode)
    {
      if (BossRushManager.Instance.isStartWithAd)
      {
        BossRushManager.Instance.isStartWithAd = false;
      }
        
      else
      {
        // Later boss rush levels return here with nothing charged.
        if (BossRushManager.Instance.currentLevel != 1)
          return;
        int needGold = GameData.Instance.m_dicBossRush[BossRushManager.Instance.bossRushId].price;
        Global.Instance.DecreaseTotalGold((ObscuredInt) needGold);
        Global.Instance.SaveResources();
        NativeManager.Instance.SaveDataToCloud_Auto();
        GlobalUi.Instance.spectrum.EconomySinkEvent("campaign", "start_boss_rush", string.Empty, "gold", needGold);
      }
    }
    else
    {
      int num1 = GameData.Instance.m_dicStage[Global.Instance.stageId].energyCost;
      if (this.retryCount == 0)
      {
        if (this.m_IsEasyMode)
          num1 = 0;
      }
      else if (this.isRetryFuelFree)
      {
        this.isRetryFuelFree = false;
        num1 = 0;
        this.AddNotice(GameData.Instance.texts["HelmetEffRun_RetryFuelFree"]);
      }
      else
        num1 = HelmetEffectManager.Instance.GetDecreasedRetryFuelCost(num1);
      // Easy mode waives only the first run; easy-mode retries still pay the reduced cost.
      Global.Instance.DecreaseFuel((ObscuredInt) num1);
      Global.Instance.SaveResources();
      NativeManager.Instance.SaveDataToCloud_Auto();
    }
  }
    
  /// <summary>
  /// Acts only in Finish and moves to GameResult at once, so a second call is ignored. A Normal win
  /// adds exp and opens the result scene. An Intermediate win saves the score and the remaining
  /// secondary weapon count, then loads nextStageID. A loss opens the tutorial or regular fail
  /// popup and sends an analytics event.
  /// </summary>
  public void StartGameResult(bool isSuccess)
  {
    if (this.gameState != StageManager.GameState.Finish)
      return;
    this.gameState = StageManager.GameState.GameResult;
    this.StopJoystick();
    this.dialogueController.CloseAll();
    if (isSuccess)
    {
      if (this.m_StageType == StageManager.StageType.Normal)
      {
        bool flag = Global.Instance.GetStageTotalClearCount(Global.Instance.stageId) == 0;
        StageInfo stageInfo = GameData.Instance.m_dicStage[Global.Instance.stageId];
        // The first-clear bonus is added only when the stage has never been cleared: exp 100 with
        // bonus 50 gives 150 on the first clear and 100 afterwards.
        int num = !flag ? 0 : stageInfo.primaryItemBonusExp;
        Singleton<StageScoreManager>.Instance.AddExp(stageInfo.exp + num);
        Global.Instance.IncreaseLog("IgnoreItem", 1, string.Empty);
        Global.Instance.IncreaseLog("IgnoreRare", 1, string.Empty);
        GlobalUi.Instance.sceneLoader.GotoGameResult();
        if (flag)
          GlobalUi.Instance.googleSheetConnector.Log(GoogleSheetConnector.LogType.StageFirstClear, string.Empty);
        UnityAnalytics.Instance.CustomEvent(Utils.GetChapterAndFloorName(Global.Instance.stageId));
      }
      else
      {
        Singleton<StageScoreManager>.Instance.SetSecondaryWeaponRemainCount(SceneSingleton<WeaponManager>.Instance.secondaryWeaponRemainedCount);
        Singleton<StageScoreManager>.Instance.SaveIntermediateStageScore();
        string linkedStageId = GameData.Instance.m_dicStage[Global.Instance.stageId].nextStageID;
        UnityAnalytics.Instance.CustomEvent(Utils.GetChapterAndFloorName(Global.Instance.stageId));
        GlobalUi.Instance.sceneLoader.GotoGamePlay(SceneLoader.TransitionType.FadeInOut, linkedStageId, false);
      }
    }
    else
    {
      if (Global.Instance.isTutorial)
      {
        SceneSingleton<TutorialManager>.Instance.StopTutorial();
        this.tutorialFailPopup.StartPopup();
      }
      else
        this.gameFailPopup.StartPopup();
      if (Global.Instance.isBossRushMode)
        GlobalUi.Instance.spectrum.ChallengeEvent("campaign", "nx_challenge_end", GameData.Instance.FindEndStageId(Global.Instance.stageId) + "_rush", BossRushManager.Instance.currentLevel, 0);
      else
        GlobalUi.Instance.spectrum.ChallengeEvent("campaign", "nx_challenge_end", GameData.Instance.FindEndStageId(Global.Instance.stageId), 0, 0);
    }
  }
    
  /// <summary>
  /// Calls from any object other than the current enemyObject are ignored.
  /// </summary>
  public void SetHpBar(GameObject targetObject, int maxHp, bool hideEnemyName = true)
  {
    if ((UnityEngine.Object) this.enemyObject != (UnityEngine.Object) targetObject)
      return;
    this.hpBar.Init(maxHp, hideEnemyName);
  }
    
  public void HideHpBar()
  {
    ((Component) this.hpBar).gameObject.SetActive(false);
  }
    
  public void DecreaseHp(int amount)
  {
    this.hpBar.DecreaseHp(amount);
  }
    
  /// <summary>
  /// Re-enables input, the bomb counter and weapon buttons; StopJoystick undoes most of this and
  /// also stops the secondary weapon.
  /// </summary>
  public void PlayJoystick()
  {
    this.floatingJoystick.interactable = true;
    this.floatingJoystick.Show(true);
    SceneSingleton<WeaponManager>.Instance.bombCounterPanel.Show(true);
    this.m_Player.SetUserControllerInteractable(true);
    this.m_Player.canUseWeaponButtons = true;
    Input.multiTouchEnabled = true;
  }
    
  public void StopJoystick()
  {
    this.floatingJoystick.interactable = false;
    this.floatingJoystick.Show(false);
    SceneSingleton<WeaponManager>.Instance.bombCounterPanel.Show(false);
    SceneSingleton<WeaponManager>.Instance.StopSecondaryWeapon();
    this.m_Player.SetUserControllerInteractable(false);
    Input.multiTouchEnabled = false;
  }
    
  /// <summary>
  /// Easy mode shows a closed elevator and fades in for one second. Other modes play the door
  /// transition, skipped after boss rush level 1, then open the elevator over the next 0.8 seconds.
  /// WaitForEndOfFrame lets the player position and camera setup apply before the transition
  /// starts.
  /// </summary>
  public IEnumerator DisplayPlayerEnterance()
  {
    if (this.m_IsEasyMode)
    {
      this.elevatorController.Closed();
      GlobalUi.Instance.sceneLoader.PrepareFadeIn();
    }
    else
    {
      this.elevatorController.BeforeOpen();
      if (!Global.Instance.isBossRushMode || BossRushManager.Instance.currentLevel == 1)
        GlobalUi.Instance.sceneLoader.PrepareOpenDoor();
    }
    this.SetStartMusicAndCameraAndPlayer(false);
    yield return new WaitForEndOfFrame();
    if (this.m_IsEasyMode)
    {
      GlobalUi.Instance.sceneLoader.FadeIn(null, 1f);
      yield return new WaitForSeconds(1f);
    }
    else
    {
      if (!Global.Instance.isBossRushMode || BossRushManager.Instance.currentLevel == 1)
        GlobalUi.Instance.sceneLoader.OpenDoor(null, 1f);
      yield return new WaitForSeconds(0.2f);
      this.elevatorController.Open();
      yield return new WaitForSeconds(0.8f);
    }
    // Physics simulation is off during the forced walk; FinishPlayerForceMove turns it back on and
    // notifies the enemy.
    this.m_Player.SetSimulated(false);
    SceneSingleton<CameraManager>.Instance.ChangeTarget(((Component) this.m_Enemy).transform, 1f, -2f);
    yield return new WaitForSeconds(0.2f);
    this.m_Player.StartForceMove(this.playerPlayPosition, new UserController.OnForceMoveArrivedEvent(this.FinishPlayerForceMove));
  }
    
  private void FinishPlayerForceMove()
  {
    this.m_Player.SetSimulated(true);
    this.m_Enemy.OnArrivedPlayerStartPosition();
  }
    
  /// <summary>
  /// Boss rush skips both start dialogues and goes straight to DisplayStartPlay. Otherwise the
  /// gameStart scenario plays after 0.5 seconds and ends in the enemy's OnFinishStageStartDialogue,
  /// which is called directly when the scenario is empty.
  /// </summary>
  public void StartStageStartDialogue(bool finishWithActiveSkipButton = true)
  {
    if (this.isStageStartDialogueStarted)
      return;
    this.isStageStartDialogueStarted = true;
    if (Global.Instance.isBossRushMode)
      this.FinishStageStart2Dialogue();
    else if (GameData.Instance.m_dicStage[Global.Instance.stageId].gameStart.Length > 0)
      this.StartCoroutine(this.DisplayStageStartDialogue(finishWithActiveSkipButton));
    else
      this.m_Enemy.OnFinishStageStartDialogue();
  }
    
  private IEnumerator DisplayStageStartDialogue(bool finishWithActiveSkipButton)
  {
    yield return new WaitForSeconds(0.5f);
    string[] scenarioIdsStart = GameData.Instance.m_dicStage[Global.Instance.stageId].gameStart;
    this.dialogueController.StartDialogue(scenarioIdsStart, new DialogueController.OnCallbackEvent(this.m_Enemy.OnFinishStageStartDialogue), finishWithActiveSkipButton);
  }
    
  /// <summary>
  /// Joystick input stops first. The gameStart2 scenario plays after 0.5 seconds; without a
  /// callback it ends in FinishStageStart2Dialogue, and an empty scenario calls the finish step at
  /// once.
  /// </summary>
  public void StartStageStart2Dialogue(DialogueController.OnCallbackEvent finishCallback = null)
  {
    if (this.isStageStart2DialogueStarted)
      return;
    this.isStageStart2DialogueStarted = true;
    this.StopJoystick();
    if (GameData.Instance.m_dicStage[Global.Instance.stageId].gameStart2.Length > 0)
      this.StartCoroutine(this.DisplayStageStart2Dialogue(finishCallback));
    else if (finishCallback == null)
      this.FinishStageStart2Dialogue();
    else
      finishCallback();
  }
    
  private IEnumerator DisplayStageStart2Dialogue(DialogueController.OnCallbackEvent finishCallback)
  {
    yield return new WaitForSeconds(0.5f);
    string[] scenarioIdsStart2 = GameData.Instance.m_dicStage[Global.Instance.stageId].gameStart2;
    if (finishCallback == null)
      this.dialogueController.StartDialogue(scenarioIdsStart2, new DialogueController.OnCallbackEvent(this.FinishStageStart2Dialogue), false);
    else
      this.dialogueController.StartDialogue(scenarioIdsStart2, finishCallback, false);
  }
     
  
  /// <summary>
  /// Always uses the full enemy appearance.
  /// </summary>
  public void FinishStageStart2Dialogue()
  {
    this.StartCoroutine(this.DisplayStartPlay(false));
  }
  
  /// <summary>
  /// On a retry the player is placed at the play position immediately, and the enemy appearance is
  /// skipped only if the first run skipped it.
  /// </summary>
  private void SkipPlayerEnterance()
  {
    this.SetStartMusicAndCameraAndPlayer(true);
    this.StartCoroutine(this.DisplayStartPlay(isSkipEnemyAp));
  }
    
  /// <summary>
  /// Starts ambience, places the player at the entry or play position and sets the theme camera
  /// animation. It then snaps the camera to the player with zero durations and activates it.
  /// </summary>
  private void SetStartMusicAndCameraAndPlayer(bool isSkipPlay)
  {
    SoundManager.Instance.PlayMusic(this.stageAmbienceClip, 0.0f);
    this.playerObject.transform.position = !isSkipPlay ? this.playerEntryPosition : this.playerPlayPosition;
    if (this.stageTheme == StageManager.StageTheme.Elevator)
    {
      this.m_Player.LookDown();
      this.SetElevatorBgPattern(false);
      if (isSkipPlay)
        SceneSingleton<CameraManager>.Instance.Animation_ElevatorMapStay();
      else
        SceneSingleton<CameraManager>.Instance.Animation_ElevatorMapUp();
    }
    else if (this.stageTheme == StageManager.StageTheme.Shooting)
    {
      this.SetShootingMapSpeed(StageManager.ShootingMapSpeedState.Dialogue);
      SceneSingleton<CameraManager>.Instance.Animation_ShootingMapIdle();
    }
    SceneSingleton<CameraManager>.Instance.ChangeTarget(((Component) this.m_Player).transform, 0.0f, 0.0f);
    SceneSingleton<CameraManager>.Instance.Zoom(1f, 0.0f);
    SceneSingleton<CameraManager>.Instance.SetCameraActive(true);
  }
    
  /// <summary>
  /// After one frame, recording starts only for Normal stages. The full branch takes 0.7 + 0.1 +
  /// provokeDurationTime + 0.5 seconds: with a provoke time of 2 s, controls return 3.3 s after the
  /// first frame. Both branches end by enabling the joystick, making the player vulnerable and
  /// calling StartGame.
  /// </summary>
  public IEnumerator DisplayStartPlay(bool skipEnemyAppear = false)
  {
    yield return null;
    if (this.m_StageType == StageManager.StageType.Normal)
      this.StartCoroutine(SceneSingleton<SocialManager>.Instance.StartRecordingWithDelay());
    else
      SceneSingleton<SocialManager>.Instance.ReleaseHasRecording();
    if (this.retryCount == 0)
      this.isSkipEnemyAp = skipEnemyAppear;
    this.dialogueController.OffSkipFunction();
    if (skipEnemyAppear)
    {
      yield return new WaitForSeconds(0.7f);
      SceneSingleton<TimeScaleManager>.Instance.SetTimeBarAlpha(1f);
    }
    else
    {
      if (this.m_Enemy.autoShowStartNotice)
        this.PlayTitleSound();
      SceneSingleton<CameraManager>.Instance.ChangeTarget(((Component) this.m_Enemy).transform, 0.3f, 0.0f);
      SceneSingleton<CameraManager>.Instance.Zoom(1.2f, 0.4f);
      this.m_Enemy.BeforeWakeUp();
      yield return new WaitForSeconds(0.7f);
      if (this.m_Enemy.autoShowStartNotice)
        this.ShowGameStartNotice();
      yield return new WaitForSeconds(0.1f);
      // Easy mode never opened the elevator, so only an opened elevator is closed here.
      if (!this.m_IsEasyMode && this.elevatorController.state == BaseDoorController.State.Opened)
        this.elevatorController.Close(null);
      this.ShowHBarAndBulletTimeBar();
      this.hpBar.SetFillMax();
      this.hpBar.VisibleEnemyName(true);
      this.m_Enemy.WakeUp();
      yield return new WaitForSeconds(this.m_Enemy.provokeDurationTime);
      SceneSingleton<CameraManager>.Instance.Zoom(1f, 0.3f);
      SceneSingleton<CameraManager>.Instance.ChangeTarget(((Component) this.m_Player).transform, 0.25f, 0.0f);
      yield return new WaitForSeconds(0.5f);
    }
    if (this.m_Enemy.canPlayMusic)
      this.PlayStageMusic();
    this.PlayJoystick();
    this.timeLimitViewer.Show(true);
    this.m_Player.invincible = false;
    this.m_Enemy.StartPlay();
    this.StartGame();
  }
    
  private void PlayTitleSound()
  {
    if (this.m_StageType == StageManager.StageType.Intermediate)
      SoundManager.Instance.PlaySteadyEffect(this.subStageTitleClip);
    else
      SoundManager.Instance.PlaySteadyEffect(this.stageTitleClip);
  }
    
  /// <summary>
  /// Does nothing when no stage BGM clip is assigned.
  /// </summary>
  public void PlayStageMusic()
  {
    if (!((UnityEngine.Object) this.stageBgmClip != (UnityEngine.Object) null))
      return;
    SoundManager.Instance.PlayMusic(this.stageBgmClip, 0.0f);
  }
    
  /// <summary>
  /// Keeps the boss background pattern for 0.9 + 0.7 + provokeDurationTime + 2.5 seconds before
  /// restoring the normal pattern.
  /// </summary>
  public IEnumerator DisplayElevatorMapEnemyAppearance()
  {
    this.SetElevatorBgPattern(true);
    this.ShowHBarAndBulletTimeBar();
    this.hpBar.SetFillMax();
    this.hpBar.VisibleEnemyName(true);
    this.timeLimitViewer.Show(true);
    this.m_Enemy.WakeUp();
    yield return new WaitForSeconds(0.9f);
    this.PlayTitleSound();
    yield return new WaitForSeconds(0.7f);
    this.ShowGameStartNotice();
    yield return new WaitForSeconds(this.m_Enemy.provokeDurationTime);
    SceneSingleton<CameraManager>.Instance.Zoom(1f, 0.3f);
    SceneSingleton<CameraManager>.Instance.ChangeTarget(((Component) this.m_Player).transform, 0.25f, 0.0f);
    this.PlayJoystick();
    yield return new WaitForSeconds(2.5f);
    this.SetElevatorBgPattern(false);
  }
    
  /// <summary>
  /// Maps without an ElevatorBgManager are left unchanged.
  /// </summary>
  private void SetElevatorBgPattern(bool isBossAppear)
  {
    ElevatorBgManager component = this.mapObject.GetComponent<ElevatorBgManager>();
    if ((UnityEngine.Object) component != (UnityEngine.Object) null)
      component.SetPattern(isBossAppear);
  }
    
  /// <summary>
  /// Entering Finish makes later LoseGame and WinGame calls no-ops. Both sides become invincible,
  /// bullet time stops taking input, music fades over one second, and the StayLongTime log stops.
  /// </summary>
  private void FinishGamePlay()
  {
    this.gameState = StageManager.GameState.Finish;
    if (this.stageTheme == StageManager.StageTheme.Shooting)
    {
      this.playerObject.GetComponent<ShootingPlayer>().StopGunFire();
      this.SetShootingMapSpeed(StageManager.ShootingMapSpeedState.Dialogue);
    }
    this.m_Player.invincible = true;
    SceneSingleton<WeaponManager>.Instance.StopSecondaryWeapon();
    this.m_Enemy.invincible = true;
    SceneSingleton<TimeScaleManager>.Instance.interactable = false;
    SoundManager.Instance.StopMusic(1f);
    this.CancelInvoke("CheckStayLongTime");
  }
    
  /// <summary>
  /// Ignored once Finish is reached, so a loss after a win, or a second loss, is dropped. The Die
  /// log is incremented before the result step, so IsFirstDie sees the new count.
  /// </summary>
  public void LoseGame()
  {
    if (this.gameState == StageManager.GameState.Finish)
      return;
    SceneSingleton<CameraManager>.Instance.ChangeTarget(((Component) this.m_Player).transform, 0.5f, 0.0f);
    this.isPlaying = false;
    this.FinishGamePlay();
    this.playerDieFadeInImage.SetActive(true);
    Global.Instance.IncreaseLog("Die", 1, string.Empty);
    Global.Instance.IncreaseLog("DieQuickly", 1, string.Empty);
    if (this.m_Player.IsSuicide())
      Global.Instance.IncreaseLog("Suicide", 1, string.Empty);
    this.DisplayLoseResult();
  }
    
  private void DisplayLoseResult()
  {
    this.StartGameResult(false);
  }
    
  /// <summary>
  /// Ignored once Finish is reached. Old callbacks are cleared, and the bars hide after 1.5 seconds
  /// through a name-based Invoke. The fade-in-out path lets DisplayEnemyDie continue, and a stage
  /// without enemy-die dialogue finishes immediately. Otherwise the dialogue waits for
  /// StartEnemyDieDialogue.
  /// </summary>
  public void WinGame(bool isEnemyDieFadeInOut , HitInfo lastHitInfo, Transform lastHitTarget)
  {
    if (this.gameState != StageManager.GameState.Finish)
    {
      SceneSingleton<SocialManager>.Instance.SaveScreenShot(lastHitTarget);
      this.isPlaying = false;
      this.FinishGamePlay();
      this.m_OnEnemDieDialogueComplete = (StageManager.OnCallbackEvent) null;
      this.m_OnEnemDieEventSceneComplete = (StageManager.OnCallbackEvent) null;
      this.m_OnEnemyStageClearDialogueComplete = (StageManager.OnCallbackEvent) null;
      this.Invoke("HideHpBarAndBulletTimeBar", 1.5f);
      if (isEnemyDieFadeInOut )
        this.StartCoroutine(this.DisplayEnemyDie());
      else if (GameData.Instance.m_dicStage[Global.Instance.stageId].enemyDie.Length == 0)
        this.FinishEnemyDieDialogue();
      MissionManager.Instance.EndStage(lastHitInfo);
      this.timeLimitViewer.EndStage();
      Global.Instance.IncreaseLog("KillBoss", 1, string.Empty);
    }
  }
    
  public void HideHpBarAndBulletTimeBar()
  {
    this.hpBar.SetAlpha(0.0f);
    SceneSingleton<TimeScaleManager>.Instance.SetTimeBarAlpha(0.0f);
  }
    
  public void ShowHBarAndBulletTimeBar()
  {
    this.hpBar.SetAlpha(1f);
    SceneSingleton<TimeScaleManager>.Instance.SetTimeBarAlpha(1f);
  }
    
  /// <summary>
  /// Boss rush stops after the zoom onto the enemy. Other modes hold for eight seconds before the
  /// camera returns to the player.
  /// </summary>
  private IEnumerator DisplayEnemyDie()
  {
    this.enemyDieFadeInOutImage.SetActive(true);
    SceneSingleton<CameraManager>.Instance.ChangeTarget(this.enemyObject.transform, 0.5f, 1f);
    SceneSingleton<CameraManager>.Instance.Zoom(1.2f, 3f);
    if (Global.Instance.isBossRushMode)
      yield break;
    yield return new WaitForSeconds(8f);
    SceneSingleton<CameraManager>.Instance.ChangeTarget(((Component) this.m_Player).transform, 0.5f, 0.0f);
    SceneSingleton<CameraManager>.Instance.Zoom(1f, 0.1f);
    if (GameData.Instance.m_dicStage[Global.Instance.stageId].enemyDie.Length == 0)
      this.FinishEnemyDieDialogue();
  }
    
  /// <summary>
  /// The callback is stored even when the stage has no enemy-die scenario, and the finish step then
  /// runs immediately.
  /// </summary>
  public void StartEnemyDieDialogue(StageManager.OnCallbackEvent callbackFunciton, bool finishWithActiveSkipButton = true)
  {
    this.m_OnEnemDieDialogueComplete = callbackFunciton;
    if (GameData.Instance.m_dicStage[Global.Instance.stageId].enemyDie.Length > 0)
    {
      this.StopJoystick();
      string[] scenarioIdsBossDie = GameData.Instance.m_dicStage[Global.Instance.stageId].enemyDie;
      this.dialogueController.StartDialogue(scenarioIdsBossDie, new DialogueController.OnCallbackEvent(this.FinishEnemyDieDialogue), finishWithActiveSkipButton);
    }
    else
      this.FinishEnemyDieDialogue();
  }
    
  /// <summary>
  /// The camera always returns to the player, even when no callback was registered.
  /// </summary>
  private void FinishEnemyDieDialogue()
  {
    SceneSingleton<CameraManager>.Instance.ChangeTarget(((Component) this.m_Player).transform, 0.3f, 0.0f);
    if (this.m_OnEnemDieDialogueComplete == null)
      return;
    this.m_OnEnemDieDialogueComplete();
  }
    
  /// <summary>
  /// Without an event scene, the finish step and its callback run immediately.
  /// </summary>
  public void StartEnemyDieEventScene(StageManager.OnCallbackEvent callbackFunciton)
  {
    this.m_OnEnemDieEventSceneComplete = callbackFunciton;
    if ((UnityEngine.Object) this.eventScenePanel.eventScene != (UnityEngine.Object) null)
    {
      this.StopJoystick();
      ((Component) this.eventScenePanel).gameObject.SetActive(true);
      this.eventScenePanel.SetValues(new EventSceneControlPanel.OnCallbackEvent(this.FinishEnemyDieEventScene));
    }
    else
      this.FinishEnemyDieEventScene();
  }
    
  private void FinishEnemyDieEventScene()
  {
    SceneSingleton<CameraManager>.Instance.ChangeTarget(((Component) this.m_Player).transform, 0.3f, 0.0f);
    if (this.m_OnEnemDieEventSceneComplete == null)
      return;
    this.m_OnEnemDieEventSceneComplete();
  }
    
  /// <summary>
  /// Skipped in boss rush or when the chosen clear scenario is empty, in which case the finish step
  /// runs at once.
  /// </summary>
  public void StartStageClearDialogue(StageManager.OnCallbackEvent callbackFunction = null)
  {
    this.m_OnEnemyStageClearDialogueComplete = callbackFunction;
    if (this.scenarioIdsClear.Length > 0 && !Global.Instance.isBossRushMode)
    {
      this.StopJoystick();
      this.dialogueController.StartDialogue(this.scenarioIdsClear, new DialogueController.OnCallbackEvent(this.FinishStageClearDialogue), false);
    }
    else
      this.FinishStageClearDialogue();
  }
    
  /// <summary>
  /// The stored callback runs before controls return. A stage cleared before opens the elevator at
  /// once, while a first clear checks for the tutorial item first.
  /// </summary>
  private void FinishStageClearDialogue()
  {
    if (this.m_OnEnemyStageClearDialogueComplete != null)
      this.m_OnEnemyStageClearDialogueComplete();
    SceneSingleton<CameraManager>.Instance.ChangeTarget(((Component) this.m_Player).transform, 0.3f, 0.0f);
    this.PlayJoystick();
    this.dialogueController.OffSkipFunction();
    if (Global.Instance.GetStageTotalClearCount(Global.Instance.stageId) > 0)
      this.StartCoroutine(this.DisplayElevatorOpen());
    else
      this.CheckObtainTutorialItem();
  }
    
  /// <summary>
  /// On stage "Otto" the elevator waits until any item is collected, and on "Buffy" until a
  /// schematic is held. Both poll once per second through Invoke, which Init's CancelInvoke stops.
  /// </summary>
  private void CheckObtainTutorialItem()
  {
    if (Global.Instance.stageId == "Otto")
    {
      if (Singleton<StageScoreManager>.Instance.GetItems().Count > 0)
        this.StartCoroutine(this.DisplayElevatorOpen());
      else
        this.Invoke("CheckObtainTutorialItem", 1f);
    }
    else if (Global.Instance.stageId == "Buffy")
    {
      if (Singleton<StageScoreManager>.Instance.HasSchematic())
        this.StartCoroutine(this.DisplayElevatorOpen());
      else
        this.Invoke("CheckObtainTutorialItem", 1f);
    }
    else
      this.StartCoroutine(this.DisplayElevatorOpen());
  }
    
  /// <summary>
  /// Boss rush does nothing here. After the end clip and a two-second wait, Normal stages stop
  /// recording, open the enemy's elevator and show the finish timer. Intermediate shooting stages
  /// force-move the player up, keeping x, and call StartWinResult on arrival.
  /// </summary>
  private IEnumerator DisplayElevatorOpen()
  {
    if (Global.Instance.isBossRushMode)
      yield break;
    SoundManager.Instance.PlayEffect(this.stageEndClip);
    yield return new WaitForSeconds(2f);
    if (this.m_StageType == StageManager.StageType.Normal)
    {
      SceneSingleton<SocialManager>.Instance.StopRecording();
      yield return new WaitForEndOfFrame();
      this.m_Enemy.GetElevatorController(this.elevatorController).Open();
      this.finishTimerPanel.SetActive(true);
    }
    else if (this.stageTheme == StageManager.StageTheme.Shooting)
    {
      this.StopJoystick();
      this.m_Player.SetUserControllerInteractable(true);
      this.m_Player.StartForceMove(new Vector3(((Component) this.m_Player).transform.position.x, StageManager.cameraPlayEnemyOffset.y, 0.0f), new UserController.OnForceMoveArrivedEvent(this.StartWinResult));
      this.m_Player.SetSimulated(false);
    }
    else
      this.m_Enemy.GetElevatorController(this.elevatorController).Open();
  }
    
  /// <summary>
  /// Acts only in Finish, and the enemy can still decline the result. Elevator maps play the close
  /// animation for 0.5 seconds before the result.
  /// </summary>
  public void StartWinResult()
  {
    if (this.gameState != StageManager.GameState.Finish)
      return;
    this.finishTimerPanel.SetActive(false);
    if (!this.enemy.CanStartWinResult())
      return;
    if (this.stageTheme == StageManager.StageTheme.Elevator)
      this.StartCoroutine(this.FinishElevatorMap());
    else
      this.StartGameResult(true);
  }
    
  private IEnumerator FinishElevatorMap()
  {
    SceneSingleton<CameraManager>.Instance.Animation_ElevatorMapClose();
    yield return new WaitForSeconds(0.5f);
    this.StartGameResult(true);
  }
    
  /// <summary>
  /// A count of zero hides the icon; otherwise 3 shows as "X 3".
  /// </summary>
  public void SetGainSchematicCount(int count)
  {
    if (count == 0)
    {
      this.OffGainSchematicCount();
    }
    else
    {
      this.schematicIconObject.SetActive(true);
      this.schematicCountText.text = "X " + (object) count;
    }
  }
    
  public void OffGainSchematicCount()
  {
    this.schematicIconObject.SetActive(false);
  }
    
  /// <summary>
  /// Schematics get a generic notice, items with rank 1 or higher use the rare-item format, and the
  /// rest use the plain format. Each item name is looked up as a text key.
  /// </summary>
  public void AddItemNotice(string itemName)
  {
    ItemInfo item = GameData.Instance.items[itemName];
    if (item.itemType == "Schematic")
      this.noticePanel.AddNotice(GameData.Instance.texts["GamePlay_GainSchematic"]);
    else if (item.rank >= 1)
      this.noticePanel.AddNotice(string.Format(GameData.Instance.texts["GamePlay_GainRareItem"], (object) GameData.Instance.texts[item.name]));
    else
      this.noticePanel.AddNotice(string.Format(GameData.Instance.texts["GamePlay_GainItem"], (object) GameData.Instance.texts[item.name]));
  }
    
  public void OnWeaponChangeButtonClick()
  {
    this.weaponChangePanel.Init();
  }
    
  public void StartScreenTouch(Action touchEvent, bool showFocusLine)
  {
    this.screenTouchPanel.StartScreenTouch(touchEvent, showFocusLine);
  }
    
  public void EndScreenTouch()
  {
    this.screenTouchPanel.EndScreenTouch();
  }
    
  public void AddNotice(string str)
  {
    this.noticePanel.AddNotice(str);
  }
    
  public void OnPauseButtonClick()
  {
    this.pauseGame = true;
  }
    
  public void OnResumeButtonClick()
  {
    this.pauseGame = false;
  }
   
  /// <summary>
  /// Any running ramp is stopped so two ramps never fight over the speed. PlayerDie, like any
  /// unlisted state, targets zero.
  /// </summary>
  public void SetShootingMapSpeed(StageManager.ShootingMapSpeedState shootingMapSpeedState)
  {
    if (this.coroutineChangeShootingMapSpeed != null)
      this.StopCoroutine(this.coroutineChangeShootingMapSpeed);
    float speed = 0.0f;
    switch (shootingMapSpeedState)
    {
      case StageManager.ShootingMapSpeedState.Dialogue:
        speed = this.shootingMapDialogueSpeed;
        break;
      case StageManager.ShootingMapSpeedState.GamePlay:
        speed = this.shootingMapPlaySpeed;
        break;
      case StageManager.ShootingMapSpeedState.EnemyDamaged:
        speed = this.shootingMapDamagedSpeed;
        break;
      case StageManager.ShootingMapSpeedState.PlayerDie:
        speed = 0.0f;
        break;
    }
    this.coroutineChangeShootingMapSpeed = this.StartCoroutine(this.ChangeShootingMapSpeed(speed));
  }
    
  /// <summary>
  /// Moves 0.02 per frame toward the negated speed, so going from 0 to -5 takes 250 frames. Because
  /// yield return null keeps running while the time scale is zero, the ramp continues during a
  /// pause. After arriving, it waits one more frame and snaps to the exact value.
  /// </summary>
  private IEnumerator ChangeShootingMapSpeed(float speed)
  {
    while (!Utils.IsArrived(this.m_ShootingMapSpeed, -speed, 0.02f))
    {
      this.m_ShootingMapSpeed = Mathf.MoveTowards(this.m_ShootingMapSpeed, -speed, 0.02f);
      yield return null;
    }
    yield return null;
    this.m_ShootingMapSpeed = -speed;
  }
    
  /// <summary>
  /// Cancels first so repeated calls, such as on revive, never stack. It then logs StayLongTime
  /// every 60 seconds of play, starting 60 seconds in.
  /// </summary>
  private void RepeatCheckStayLongTime()
  {
    this.CancelInvoke("CheckStayLongTime");
    this.InvokeRepeating("CheckStayLongTime", 60f, 60f);
  }
    
  private void CheckStayLongTime()
  {
    Global.Instance.IncreaseLog("StayLongTime", 1, string.Empty);
  }
    
  public void ShareButtonClick()
  {
    SceneSingleton<SocialManager>.Instance.ShareScreenShot();
  }
    
  /// <summary>
  /// Acts only in Finish. It advances the stage id, freezes the die-fade animator (Init restores
  /// speed 1) and destroys the enemy, player, map and elevator roots. References are nulled and
  /// positions zeroed so the next Init refetches and recomputes them, and Loading hides the pause
  /// button before StageLoadManager loads the next boss.
  /// </summary>
  public void GoNextBossRush()
  {
    if (this.gameState != StageManager.GameState.Finish)
      return;
    Global.Instance.stageId = BossRushManager.Instance.GetNextBoss(true);
    this.enemyDieFadeInOutImage.GetComponent<Animator>().speed = 0.0f;
    UnityEngine.Object.Destroy((UnityEngine.Object) ((Component) this.enemyObject.transform.root).gameObject);
    UnityEngine.Object.Destroy((UnityEngine.Object) ((Component) this.playerObject.transform.root).gameObject);
    UnityEngine.Object.Destroy((UnityEngine.Object) ((Component) this.mapObject.transform.root).gameObject);
    UnityEngine.Object.Destroy((UnityEngine.Object) ((Component) this.elevatorController.transform.root).gameObject);
    this.elevatorController = (ElevatorController) null;
    this.enemyObject = (GameObject) null;
    this.playerObject = (GameObject) null;
    this.m_Player = (Player) null;
    this.m_Enemy = (EnemyObject) null;
    this.mapObject = (GameObject) null;
    this.playerEntryPosition = Vector3.zero;
    this.playerPlayPosition = Vector3.zero;
    this.gameState = StageManager.GameState.Loading;
    SceneSingleton<StageLoadManager>.Instance.OnDownloadEnemy();
  }
    
  public void OnCheatKeyClick()
  {
  }
    
  public void OnDrawGizmosSelected()
  {
    Gizmos.color = Color.yellow;
    Gizmos.DrawWireCube(this.playerAttackBounds.center, this.playerAttackBounds.size);
  }
    
  /// <summary>
  /// A run moves Loading → Playing → Finish → GameResult; OnRevive returns from GameResult to
  /// Playing, and OnRetry and GoNextBossRush go back to Loading.
  /// </summary>
  public enum GameState
  {
    Loading,
    Playing,
    Finish,
    GameResult,
  }

  public delegate void OnCallbackEvent();

  /// <summary>
  /// Each value selects a target speed in SetShootingMapSpeed; PlayerDie stops the map.
  /// </summary>
  public enum ShootingMapSpeedState
  {
    Dialogue,
    GamePlay,
    EnemyDamaged,
    PlayerDie,
  }

  public enum StageTheme
  {
    Normal,
    Elevator,
    Shooting,
  }

  /// <summary>
  /// Derived in Init from whether the stage has a nextStageID.
  /// </summary>
  public enum StageType
  {
    Normal,
    Intermediate,
  }
}
