/*
 * Runs the result screen shown after a stage or boss-rush run ends. Init picks the mode, fills the
 * panel from score and table data, grants gold, missions, items and the helmet, and saves
 * progress. It then starts a timed coroutine that plays the elevator, panel and medal sequence.
 * _finished stays false until that sequence ends, and CanPopup uses it to hold back both finish
 * buttons. The retry path can go through fuel or gold popups before DisplayFinishGameResult hides
 * the panel and loads the main menu or the same stage again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameResultManager : SceneSingleton<GameResultManager>
{
    public AudioClip medalClip;
    public GameObject gameResultPanel;
    public Animator gameResultPanelAnimator;
    public RuntimeAnimatorController animatorController;
    public RuntimeAnimatorController bossRushAnimatorController;
    public GameObject leftBarObject;
    public GameObject firstKillObject;
    public GameObject playerObject;
    public GameResultElevatorController elevatorController;
    public AudioClip stageSuccessClip;
    public AudioClip stageSuccessClip_BossRush;
    public AudioClip elevatorDownClip;
    public AudioClip bgmClip;
    public Text textStageLevel;
    public Text firstKillText;
    public GameObject firstKillExpRewardObject;
    public Text clearTimeText;
    public GameObject clearTimeNewMarObject;
    public Text deadBodyText;
    public Text missionBonusText;
    public Text moveDistanceText;
    public Text expText;
    public Text totalGoldText;
    public MissionInfoBox[] missionInfoBoxArray;
    public Transform medalGroupTransform;
    public GameObject medalPrefab;
    public Sprite medalObtainedSprite;
    public Image fuelImage;
    public Sprite fuelIcon;
    public Sprite goldIcon;
    public Text fuelCostText;
    public GameObject replayCostPanel;
    public Text replayCostText;
    public Button replayButton;

    public Image helmetImage;
    public GameObject helmetBox;
    public GameObject helmetCheckImage;
    public ObjectPool itemIconPool;
    public GameObject itemIconPrefab;
    public RawImage getItemBackImage;
    /// <summary>
    /// Set to the stage's reward helmet id while the panel is filled, then reset to empty unless
    /// AddHelmet accepts it, so a non-empty value means a helmet was just granted.
    /// </summary>
    public string gainHelmetId {get; set;}
    /// <summary>
    /// Holds the bool that SetSachikaCouponCount returns for this stage's coupon value.
    /// </summary>
    public bool gainSachikaCoupon {get; private set;}

    Player _player;
    /// <summary>
    /// False from Init until DisplayStartGameResult completes; CanPopup needs it true.
    /// </summary>
    bool _finished;
    /// <summary>
    /// Last fuel amount Update saw, cut to an int, so the text is only refreshed when that whole
    /// number changes.
    /// </summary>
    int _prevFuel;
    /// <summary>
    /// Stage energy cost in normal mode or the boss-rush table price; shown by SetFuelText.
    /// </summary>
    int _replayCost;
    /// <summary>
    /// Counts missions newly cleared this run. It sets how many medals animate and how long the
    /// start sequence waits before popups.
    /// </summary>
    int _newMissionClearCount;

    /// <summary>
    /// Both medal coroutines and DisplayStartGameResult are started from Init in the same frame, so
    /// these delays share one time base.
    /// </summary>
    const float ShowingTimeToShowMedals = 3.5f;
    const float ShowingTimeBetweenMedals = 0.4f;

    public GameObject bossRushBest;
    public Text bossRushTitleText;
    public Text bossRushClearTimeText;
    public Text bossRushBombsUsedText;
    public Text bossRushMoveDistanceText;

    public GameObject bossRushReplayCostPanel;
    public Text bossRushReplayCostText;

    /// <summary>
    /// Filled only in SetAndSaveData: every schematic item, and cartridges only when none are owned
    /// and the cartridge is not in old state.
    /// </summary>
    public Queue<string> gainSchematics {get; set;}
    public Queue<string> gainCartridges { get; set; }

    /// <summary>
    /// Creates the queues here so the Enqueue calls in SetAndSaveData never hit null; Awake
    /// therefore has to run before Init.
    /// </summary>
    void Awake()
    {
        _player = playerObject.GetComponent<Player>();
        _player.transform.position = _player.transform.parent.transform.position;

        gainHelmetId = string.Empty;
        gainSchematics = new Queue<string>();
        gainCartridges = new Queue<string>();
    }

    /// <summary>
    /// Both finish buttons do nothing until the start sequence is over and no result popup is
    /// queued.
    /// </summary>
    private bool CanPopup()
    {
        return _finished && SceneSingleton<GameResultPopupManager>.Instance.GetPopupCount() == 0;
    }

    /// <summary>
    /// Called from outside to begin the result screen. The data step runs before the popup manager
    /// is initialised and before the start coroutine begins.
    /// </summary>
    public void Init()
    {
        SoundManager.Instance.Init();
        itemIconPool.Init();

        _finished = false;
        // Boss-rush replays are paid in gold, so the cost icon changes from fuel to gold and the
        // boss-rush animator is used.
        if (Global.Instance.isBossRushMode)
        {
            fuelImage.sprite = goldIcon;
            fuelImage.SetNativeSize();
            gameResultPanelAnimator.runtimeAnimatorController = bossRushAnimatorController;
            SetAndSaveData_BossRush();
        }
        else
        {
            fuelImage.sprite = fuelIcon;
            fuelImage.SetNativeSize();
            gameResultPanelAnimator.runtimeAnimatorController = animatorController;
            SetAndSaveData();
        }
        SceneSingleton<GameResultPopupManager>.Instance.Init();

        _player.Init();
        _player.transform.position = _player.transform.parent.transform.position;
        _player.LookDown();

        // ElevatorDown
        SoundManager.Instance.PlaySteadyEffect(elevatorDownClip);

        StartCoroutine(DisplayStartGameResult());
    }

    void SetAndSaveData_BossRush()
    {
        // The best badge shows only when the current level is strictly above the previous high.
        // For example, previous 5 and current 5 hides it, and current 6 shows it.
        bossRushBest.SetActive(BossRushManager.Instance.prevHighLevel >= BossRushManager.Instance.currentLevel ? false : true);
        bossRushTitleText.text = string.Format(GameData.Instance.texts["BossRush_ResultTitle"], BossRushManager.Instance.currentLevel);
        bossRushBombsUsedText.text = BossRushManager.Instance.bombsUsed.ToString();
        bossRushClearTimeText.text = Utils.TimeToStringMMSS(Mathf.FloorToInt(BossRushManager.Instance.clearTime));
        bossRushMoveDistanceText.text = Utils.GetDistanceString(BossRushManager.Instance.moveDistance);

        // Looked up by bossRushId; a missing id makes the dictionary index throw.
        _replayCost = GameData.Instance.m_dicBossRush[BossRushManager.Instance.bossRushId].price;
        bossRushReplayCostText.text = "-" + _replayCost.ToString();
        SetFuelText();
    }

    /// <summary>
    /// Works out every normal-mode reward, writes it to the panel and to Global, saves, and sends
    /// analytics events.
    /// </summary>
    void SetAndSaveData()
    {
        // 기본 보상 저장하기
        StageScoreManager ssm = StageScoreManager.Instance;
        string stageId = Global.Instance.stageId;
        StageInfo stageInfo = GameData.Instance.m_dicStage[stageId];

        // The return value of SetStageNewClearTime decides the new-record mark and the ClearTime
        // new icon.
        bool isNewClear = Global.Instance.SetStageNewClearTime(stageId,ssm.GetPlayTimeToFloor());
        Global.Instance.AddStageClearScore(stageId, ssm.GetMoveDistance(), ssm.GetPrimaryWeaponUseCount());

        //사치카(보급형 엑시드) 쿠폰 사용권 획득
        gainSachikaCoupon = Global.Instance.SetSachikaCouponCount(stageInfo.sachikaCoupon);

        if (isNewClear)
            NewMarkManager.Instance.AddNew(NewMarkManager.NewIconMarkType.ClearTime, stageId, true);

        // Read after AddStageClearScore has run, and pays clearGold only when the total clear
        // count is exactly 1.
        int firstKillGold = (Global.Instance.GetStageTotalClearCount(stageId) == 1) ? stageInfo.clearGold : 0;
        int deadBodyGold = stageInfo.coin;

        //헬멧 efe
        firstKillGold = HelmetEffectManager.Instance.GetIncreasedGold(firstKillGold);
        // Both gold amounts go through the helmet bonus before display and summing; mission gold
        // gets the same treatment later.
        deadBodyGold = HelmetEffectManager.Instance.GetIncreasedGold(deadBodyGold);

        // STAGE
        textStageLevel.text = Utils.GetFloorString(stageInfo.stageLevel);
        // 일반 처치
        clearTimeText.text = Utils.TimeToStringMMSS(ssm.GetPlayTimeToFloor());
        clearTimeNewMarObject.SetActive(isNewClear);

        moveDistanceText.text = Utils.GetDistanceString(ssm.GetMoveDistance());

        bool isFirstClear = false;
        // A stage listed in m_dicGameMode never counts as a first clear here, even at a count of
        // 1.
        if (Global.Instance.GetStageTotalClearCount(stageId) == 1 && !GameData.Instance.m_dicGameMode.ContainsKey(stageId))
            isFirstClear = true;

        // 보스 처치
        if (isFirstClear)
        {
            firstKillText.text = firstKillGold.ToString("#,##0");
            firstKillObject.SetActive(true);
            // The bar sits at 276 when the first-kill row is visible and at 330 when it is hidden,
            // a 54-unit shift.
            leftBarObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 276f, 0f);
            firstKillExpRewardObject.SetActive(true);
        }
        else
        {
            firstKillObject.SetActive(false);
            leftBarObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 330f, 0f);
            firstKillExpRewardObject.SetActive(false);
        }

        deadBodyText.text = deadBodyGold.ToString("#,##0");
        expText.text = ssm.Exp().ToString("#,##0");

        // ITEM
        var arrItem = StageScoreManager.Instance.GetItems();
        // Schematic items are only queued; they get no icon and do not add to cnt. Every other
        // item takes a pooled icon.
        if (arrItem.Count > 0)
        {
            getItemBackImage.gameObject.SetActive(true);

            var i = arrItem.GetEnumerator();
            int cnt = 0;
            while (i.MoveNext())
            {
                var item = i.Current;

                string itemType = GameData.Instance.items[item.Key].itemType;

                // 도면
                if(itemType == "Schematic")
                {
                    gainSchematics.Enqueue(item.Key);
                }
                else
                {
                    if (itemType == "Cartridge" && Global.Instance.GetItemCount(item.Key) == 0
                        && NewMarkManager.Instance.IsCartridgeOldState(item.Key) == false)
                    {
                        gainCartridges.Enqueue(item.Key);
                    }

                    cnt ++;
                    GameResultItemIcon icon = itemIconPool.GetObjectForType(itemIconPrefab.name).GetComponent<GameResultItemIcon>();
                    icon.SetData(item.Key, item.Value);
                }
            }

            // Enlarges the item backdrop only when the icons overflow one grid row. For example, 5
            // icons with a constraintCount of 4 sets the height delta to 94.
            if(cnt > getItemBackImage.GetComponent<GridLayoutGroup>().constraintCount)
            {
                getItemBackImage.rectTransform.sizeDelta = new Vector2(0, 94f);
            }
            
        }
        else
        {
            getItemBackImage.gameObject.SetActive(false);
        }

        // 해당 스테이지 미션 배열
        string[] missionArray = stageInfo.missionId;
        gainHelmetId = stageInfo.rewardItemId;

        // The helmet box shows only when the stage has missions and a reward id.
        bool enableRewardHelmetClear = (missionArray.Length > 0 && !string.IsNullOrEmpty(gainHelmetId));

        if (enableRewardHelmetClear)
        {
            helmetImage.sprite = SceneSingleton<GameResultLoadManager>.Instance.GetSprite("Ui/HelmetIcons", stageInfo.rewardItemId);
            helmetImage.GetComponent<AtlasPivotToPositionOnce>().Init();
        }
        else
        {
            helmetBox.SetActive(false);
        }

        // 미션 (x)
        int missionBonusGold = 0;
        int alreadyMissionClearCount = 0;
        _newMissionClearCount = 0;
        // Missions beyond the available boxes are skipped, and the spare boxes are deactivated
        // after the loop.
        int len = Mathf.Min(missionInfoBoxArray.Length, missionArray.Length);
        
        for (int i=0; i<len; ++i)
        {
            string missionCode = missionArray[i];
            MissionInfo missionInfo = GameData.Instance.m_dicMission[missionCode];

            // Returns NoClear, AlreadyClear or NewClear. Only NewClear pays the bonus and records
            // the mission clear in Global.
            MissionManager.MissionClearType clearType = MissionManager.Instance.IsCompleteMission(missionInfo, missionCode, stageId);
            if (clearType != MissionManager.MissionClearType.NoClear)
            {
                missionInfoBoxArray[i].SetInfo(true, Utils.GetMissionDescription(missionInfo, true));
            }
            else
            {
                missionInfoBoxArray[i].SetInfo(false, Utils.GetMissionDescription(missionInfo, false));
            }
            
            if (clearType == MissionManager.MissionClearType.NewClear)
            {
                missionBonusGold += GameData.Instance.m_etcInfo.missionGoldBonus;
                Global.Instance.AddStageMissionClear(stageId, missionCode);

                ++_newMissionClearCount;
            }
            else if (clearType == MissionManager.MissionClearType.AlreadyClear)
            {
                ++alreadyMissionClearCount;
            }
            // Once any mission is NoClear this stays false, so the helmet is granted only when
            // every listed mission is cleared, old or new.
            enableRewardHelmetClear = (clearType != MissionManager.MissionClearType.NoClear) ? enableRewardHelmetClear : false;

            // 결과 메달 추가
            GameObject medal = Instantiate(medalPrefab);
            medal.transform.SetParent(medalGroupTransform, false);
        }

        for (int i = len; i<missionInfoBoxArray.Length; ++i)
            missionInfoBoxArray[i].Deactive();

        int medalDisplayCount = 0;
        
        // Medals are filled by count, not by mission position, and child indexes assume the group
        // holds only these medals. For example, with one old, one new and one uncleared mission,
        // child 0 gets the obtained sprite, child 1 animates at 3.5s, and child 2 stays blank.
        for(int i=0; i < (alreadyMissionClearCount + _newMissionClearCount); ++i)
        {
            // 이미 달성
            if (i < alreadyMissionClearCount)
            {
                medalGroupTransform.GetChild(i).GetComponent<Image>().sprite = medalObtainedSprite;
                continue;
            }
            // 신규 달성
            StartCoroutine(DisplayMedalObtain(i, medalDisplayCount++));
        }

        // 해금 피니쉬도 헬멧 적용됨
        missionBonusGold = HelmetEffectManager.Instance.GetIncreasedGold(missionBonusGold);
        
        // 총 골드
        int sumGold = missionBonusGold + firstKillGold + deadBodyGold;
        totalGoldText.text = sumGold.ToString("#,##0");

        Global.Instance.IncreaseTotalGold(sumGold);
        missionBonusText.text = missionBonusGold.ToString("#,##0");

        
        // Add Helimet gift
        // 이미 보유한 헬멧인지를 AddHelmet 함수에서 체크함
        if ((enableRewardHelmetClear || missionArray.Length == 0) && Global.Instance.AddHelmet(gainHelmetId, false))
        {
            Global.Instance.SaveHelmets();
        }
        else
        {
            gainHelmetId = string.Empty;
        }

        // The check mark reflects ownership after this run, including helmets owned earlier.
        helmetCheckImage.SetActive(Global.Instance.ContainsHelmet(stageInfo.rewardItemId));
        // Replay is turned off for stages that are in m_dicGameMode.
        replayButton.interactable = GameData.Instance.m_dicGameMode.ContainsKey(Global.Instance.stageId) ? false : true;

        if (isFirstClear)
        {
            Global.Instance.lastClearedStageId = stageId;
        }
    
        // save
        if (StageScoreManager.Instance.SaveItemsAndExp())
        {
            Global.Instance.SaveWeapons();
        }

        Global.Instance.SaveStages();
        Global.Instance.SaveItems();
        Global.Instance.SaveResources();
        Global.Instance.SaveDifficulties();

        Global.Instance.ResetAllWeaponUpgradeMarks(); //무기 신규 합성 체크 리셋 (최초 1회)

        NativeManager.Instance.SaveDataToCloud_Auto();

        // spectrum
        if (isFirstClear)
        {
            // The progression event fires only on a first clear. The challenge and economy events
            // fire every time, with the new mission count, the gold gained and the new total.
            GlobalUi.Instance.spectrum.ProgressionEvent(
                "campaign", 0, 0, 1, Global.Instance.GetClearStageCount());
        }

        GlobalUi.Instance.spectrum.ChallengeEvent(
            "campaign", "nx_challenge_end", stageId, _newMissionClearCount, 1);

        GlobalUi.Instance.spectrum.EconomySourceEvent("campaign", "complete_level", stageId,
            "gold", sumGold, (int)Global.Instance.totalGold);

        // Seeding _prevFuel here stops Update from refreshing on its first frame.
        _prevFuel = (int)Global.Instance.GetFuel();
        _replayCost = stageInfo.energyCost;

        // With unlimited fuel the label shows -0, while _replayCost keeps the stage cost.
        replayCostText.text = Global.Instance.IsUnlimitedFuel() ? "-0" : "-" + _replayCost.ToString();

        SetFuelText();
    }

    /// <summary>
    /// Polls fuel every frame in normal mode only and refreshes the text when the whole-number
    /// value changes. It waits until Global is initialised.
    /// </summary>
    private void Update()
    {
        if (!Global.Instance.isInitialized)
            return;

        if (Global.Instance.isBossRushMode)
            return;

        if (_prevFuel != (int)Global.Instance.GetFuel())
        {
            _prevFuel = (int)Global.Instance.GetFuel();
            SetFuelText();
        }
    }

    private void SetFuelText()
    {
        fuelCostText.text = _replayCost.ToString();
    }

    /// <summary>
    /// The medal at childIndex animates after 3.5s plus 0.4s per earlier new medal. For example,
    /// the third new medal (count 2) fires at 4.3s.
    /// </summary>
    IEnumerator DisplayMedalObtain(int childIndex, int medalAniCount)
    {
        yield return new WaitForSeconds(ShowingTimeToShowMedals 
            + medalAniCount * ShowingTimeBetweenMedals);

        Animator animator = medalGroupTransform.GetChild(childIndex).GetComponent<Animator>();
        animator.enabled = true;

        animator.SetTrigger(MetaData.Obtain);
        SoundManager.Instance.PlayEffect(medalClip);
    }

    /// <summary>
    /// Plays music and the elevator, slides in the panel at 1.5s, and then waits until the last
    /// medal is due before checking popups and setting _finished.
    /// </summary>
    IEnumerator DisplayStartGameResult()
    {
        SoundManager.Instance.PlayMusic(bgmClip, 0f);

        elevatorController.Appear();
        float delay = 1.5f;
        yield return new WaitForSeconds(delay);

        // Panel Slide In
        gameResultPanel.SetActive(true);

        if (Global.Instance.isBossRushMode)
        {
            SoundManager.Instance.PlaySteadyEffect(stageSuccessClip_BossRush);
        }
        else
        {
            SoundManager.Instance.PlaySteadyEffect(stageSuccessClip);
        }

        // Example: with 2 new missions it waits 3.5 - 1.5 + 0.8 = 2.8s more, so popups open at
        // 4.3s, 0.4s after the last medal starts.
        yield return new WaitForSeconds(ShowingTimeToShowMedals - delay
            + (_newMissionClearCount * ShowingTimeBetweenMedals));

        SceneSingleton<GameResultPopupManager>.Instance.CheckPopups();
        _finished = true;
    }

    public void OnFinishAndGotoMainMenu()
    {
        if (!CanPopup())
            return;

        StartCoroutine(DisplayFinishGameResult(true));
    }

    /// <summary>
    /// In boss rush, confirming the popup goes through CheckGold, while the ads callback replays
    /// directly. In normal mode, too little fuel opens the charge popup, whose retry callback
    /// re-enters this method.
    /// </summary>
    public void OnFinishAndRetrySameLevel()
    {
        if (!CanPopup())
            return;

        if (Global.Instance.isBossRushMode)
        {
            SceneSingleton<GameResultPopupManager>.Instance.ShowBossRushPopup(BossRushManager.Instance.bossRushId,
                new BasePopup.OnConfirmCallbackEvent(CheckGold), 
                null,
                new BossRushPopupPanel.OnWatchAdsCallbackEvent(ShowReplayCostAndStartFinishGameResult));

            return;
        }

        int replayCost = GameData.Instance.m_dicStage[Global.Instance.stageId].energyCost;
        if (replayCost > (int)Global.Instance.GetFuel())
        {
            SceneSingleton<GameResultPopupManager>.Instance.ShowChargeFuelPopup(true,
                new BasePopup.OnConfirmCallbackEvent(ChargeFuelByPlatinumCoin),
                null,
                new BasePopup.OnConfirmCallbackEvent(OnFinishAndRetrySameLevel));
            return;
        }

        ShowReplayCostAndStartFinishGameResult();
    }

    /// <summary>
    /// With fewer platinum coins than fuelChargePerCoin it opens the cash shop instead. Otherwise
    /// it charges, saves locally and to the cloud, and retries, which checks the fuel again.
    /// </summary>
    public void ChargeFuelByPlatinumCoin()
    {
        if ((int)Global.Instance.platinumCoin < GameData.Instance.m_etcInfo.fuelChargePerCoin)
        {
            GlobalUi.Instance.globalPopup.ShowCashShopPopupPanel(null, null);
            return;
        }

        Global.Instance.ChargeFuelByPlatinumCoin();

        Global.Instance.SaveResources();
        NativeManager.Instance.SaveDataToCloud_Auto();

        OnFinishAndRetrySameLevel();
    }

    /// <summary>
    /// Only compares the boss-rush price with total gold; it deducts nothing here.
    /// </summary>
    private void CheckGold()
    {
        if (GameData.Instance.m_dicBossRush[BossRushManager.Instance.bossRushId].price > (int)Global.Instance.totalGold)
        {
            SceneSingleton<GameResultPopupManager>.Instance.ShowNormalPopup(GameData.Instance.texts["Popup_InsufficientGold"], true, null, null);
            return;
        }

        ShowReplayCostAndStartFinishGameResult();
    }

    /// <summary>
    /// Shows the cost panel for the current mode, then starts the finish sequence in replay mode.
    /// </summary>
    private void ShowReplayCostAndStartFinishGameResult()
    {
        if (Global.Instance.isBossRushMode)
        {
            bossRushReplayCostPanel.SetActive(true);
        }
        else
        {
            replayCostPanel.SetActive(true);
        }

        StartCoroutine(DisplayFinishGameResult(false));
    }

    /// <summary>
    /// Hides the panel, waits 0.2s and sends the elevator away. It then resets stageId to
    /// FindStartStageId's result, so both the main menu and a replay use that id.
    /// </summary>
    IEnumerator DisplayFinishGameResult(bool gotoMainMenu)
    {
        gameResultPanel.SetActive(false);

        yield return new WaitForSeconds(0.2f);

        elevatorController.Disappear();

        string stageId = GameData.Instance.FindStartStageId(Global.Instance.stageId);
        Global.Instance.stageId = stageId;
        if (gotoMainMenu)
        {
            GlobalUi.Instance.sceneLoader.GotoMainMenu(SceneLoader.TransitionType.Door);
        }
        else
        {
            if (Global.Instance.isBossRushMode)
            {
                // The next scene loads only when MakeBossRushList returns true; otherwise nothing
                // is loaded after the panel hides.
                if (BossRushManager.Instance.MakeBossRushList(BossRushManager.Instance.bossRushId, true))
                    GlobalUi.Instance.sceneLoader.GotoGamePlay(SceneLoader.TransitionType.Door, BossRushManager.Instance.GetNextBoss(true), true);
            }
            else
            {
                GlobalUi.Instance.sceneLoader.GotoGamePlay(SceneLoader.TransitionType.Door, Global.Instance.stageId, false);
            }
        }
    }
}
