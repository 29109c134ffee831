/*
 * Shows the stage-failure popup: StartPopup decides whether the free first-death revive applies,
 * SetData fills the stat, fuel and cost texts, and a timed coroutine reveals the panel. For that
 * free revive, the coroutine also plays a dialogue whose callback locks the main and retry
 * buttons. The flag canUsePromotionReviveButton_ is read by SetData, RefreshPlatinumCoin and the
 * coroutine, so StartPopup must set it first. Boss rush mode hides retry and the dialogue group
 * and caps revives instead. Update calls SetFuelText again whenever the whole-number fuel value
 * changes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameFailPopup : MonoBehaviour
{
    public GameObject yuiCommunicationGroup;
    public Image profileImage;
    public Sprite profileLeo;
    public Text yuiNameText;
    public Text yuiCommunicationText;

    public Text stageLevelText;
    public Text bombUsedText;
    public Text servivedText;
    public Text hitLandedText;
    public Text totalDamageText;
    public Text totalDeathText;
    public Text reviveLimitCountText;

    public AudioClip stageFailClip;

    public CanvasGroup canvasGroup;

    public Text fuelCostText;

    public Text myFuelText;
    public Text reviveCostText;
    public Text myPlatinumCoinText;
    public Text reviveCostPanelText;

    public int bossRushModeButtonSpacing = 150;

    public HorizontalLayoutGroup buttonHorizontalLayoutGroup;
    public Button mainButton;
    public Button retryButton;
    public Button reviveButton;
    public Text reviveText;

    private int maxFuel_;
    private int fuelNeedToRetry_;

    public GameObject freeCoinIndicatorGroup;

    private bool canUsePromotionReviveButton_;

    /// <summary>
    /// Undoes what SetFreeCoinAnimation sets (disabled main and retry buttons, shown coin
    /// indicator), re-enables raycasts and hides the popup.
    /// </summary>
    public void Init()
    {
        canvasGroup.blocksRaycasts = true;
        mainButton.interactable = true;
        retryButton.interactable = true;
        freeCoinIndicatorGroup.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Boss rush is checked first and shows the fixed heal-for-continue cost; the free first-death
    /// revive shows 0; otherwise the stage manager's platinum coin cost is shown.
    /// </summary>
    public void RefreshPlatinumCoin()
    {
        if (Global.Instance.isBossRushMode)
        {
            reviveCostText.text = GameData.Instance.m_etcInfo.healForContinueCost.ToString();
            return;
        }

        if (canUsePromotionReviveButton_)
        {
            reviveCostText.text = "0";
            return;
        }
        reviveCostText.text = SceneSingleton<StageManager>.Instance.revivePlatinumCoinCost.ToString();
    }

    public void StartPopup()
    {
        // The free revive applies only on the first death outside boss rush, and SetData below
        // depends on this value.
        canUsePromotionReviveButton_ = SceneSingleton<StageManager>.Instance.IsFirstDie() && !Global.Instance.isBossRushMode;
        // Raycasts stay off while the free-revive dialogue plays, so the buttons can't be pressed;
        // SetFreeCoinAnimation turns them back on.
        canvasGroup.blocksRaycasts = !canUsePromotionReviveButton_;
        SetData();
        gameObject.SetActive(true);
        // The panel stays hidden until ShowPopupAnimation shows it 1.7 seconds later.
        canvasGroup.gameObject.SetActive(false);
        StartCoroutine(ShowPopupAnimation());
    }

    public void OnGotoNextScene()
    {
        // Turning off raycasts stops further button presses once the scene change starts.
        canvasGroup.blocksRaycasts = false;
        SceneSingleton<StageManager>.Instance.GotoNextScene();
    }

    private void SetData()
    {
        var stageId = Global.Instance.stageId;
        // Intermediate stages use their end stage's id for the score, stats and fuel cost below;
        // the fail message lookup still uses Global's stageId.
        if (SceneSingleton<StageManager>.Instance.stageType == StageManager.StageType.Intermediate)
            stageId = GameData.Instance.FindEndStageId(Global.Instance.stageId);
        
        var stageScoreManager = Singleton<StageScoreManager>.Instance;
        if (Global.Instance.isBossRushMode)
        {
            totalDeathText.text = string.Empty;
            yuiCommunicationGroup.SetActive(false);
            retryButton.gameObject.SetActive(false);
            reviveText.gameObject.SetActive(false);
            buttonHorizontalLayoutGroup.spacing = bossRushModeButtonSpacing;

            // Remaining revives: with a max of 3 and 1 used, this shows "x 2"; the button is
            // disabled once reviveCount reaches the max.
            reviveLimitCountText.text = "x " + (GameData.Instance.m_etcInfo.maxReviveCount - BossRushManager.Instance.reviveCount);
            reviveButton.interactable = BossRushManager.Instance.reviveCount < GameData.Instance.m_etcInfo.maxReviveCount;
        }
        else
        {
            retryButton.gameObject.SetActive(true);
            reviveLimitCountText.text = string.Empty;
            
            // The failure score and death log are recorded only outside boss rush, before the
            // total death count is read for display.
            Global.Instance.AddStageFailScore(stageId, stageScoreManager.GetMoveDistance(), stageScoreManager.GetPrimaryWeaponUseCount());
            Global.Instance.SaveStages();

            Global.Instance.IncreaseLog("DieInStage", 1, string.Empty);
            totalDeathText.text = GameData.Instance.texts["GamePlay_TotalDeath"] + Global.Instance.GetStageTotalDeath(stageId).ToString("#,##0");
            var comments = GameData.Instance.m_dicStage[Global.Instance.stageId].failMessage;
            // The dialogue group is hidden when the stage has no fail messages or when the
            // free-revive dialogue will play instead.
            if (comments.Length == 0 || canUsePromotionReviveButton_ == true)
                yuiCommunicationGroup.SetActive(false);
            else
            {
                if (Global.Instance.IsNormalDifficulty())
                    yuiNameText.text = GameData.Instance.texts["Dialogue_CharacterName_Yui"];
                else
                {
                    // Non-normal difficulty swaps in the Leo portrait and name.
                    profileImage.sprite = profileLeo;
                    yuiNameText.text = GameData.Instance.texts["Dialogue_CharacterName_RetiredLeo"];
                }
                yuiCommunicationGroup.SetActive(true);
                // Picks a random fail message key; for example, Random.value 0.7 with 3 messages
                // gives index 2.
                yuiCommunicationText.text = GameData.Instance.texts[comments[(int)(Random.value * comments.Length)]];
            }
        }
        stageLevelText.text = Utils.GetFloorString(GameData.Instance.m_dicStage[stageId].stageLevel);
        bombUsedText.text = stageScoreManager.GetPrimaryWeaponUseCount().ToString();
        servivedText.text = Utils.TimeToStringMMSS(stageScoreManager.GetPlayTimeToFloor());
        hitLandedText.text = stageScoreManager.GetGivenDamageCount().ToString("#,##0");
        // Damage dealt as a fraction of the enemy's HP, for normal stages only: 250 of 1000 HP
        // left gives 0.75, shown as 75.0%. Other stage types show 0.0%.
        var hpPercent = 0.0f;
        if (SceneSingleton<StageManager>.Instance.stageType == StageManager.StageType.Normal)
            hpPercent = 1.0f - ((float)SceneSingleton<StageManager>.Instance.enemy.currentHp / SceneSingleton<StageManager>.Instance.enemy.hp);
        totalDamageText.text = hpPercent.ToString("#,##0.0%");

        // Caching the fuel as an int lets Update detect changes.
        maxFuel_ = (int)Global.Instance.GetFuel();
        fuelNeedToRetry_ = GameData.Instance.m_dicStage[stageId].energyCost;
        // The retry cost is the stage's energy cost after any helmet reduction.
        fuelNeedToRetry_ = HelmetEffectManager.Instance.GetDecreasedRetryFuelCost(fuelNeedToRetry_);
        
        SetFuelText();

        RefreshPlatinumCoin();
        // Makes the same three-way choice as RefreshPlatinumCoin, this time for the revive cost
        // panel.
        if (Global.Instance.isBossRushMode)
            reviveCostPanelText.text = GameData.Instance.m_etcInfo.healForContinueCost.ToString();
        else if (canUsePromotionReviveButton_)
            reviveCostPanelText.text = "0";
        else
            reviveCostPanelText.text = SceneSingleton<StageManager>.Instance.revivePlatinumCoinCost.ToString();
    }

    private void Update()
    {
        // The truncated fuel is compared each frame, so only a change in the whole number triggers
        // SetFuelText.
        if (maxFuel_ != (int)Global.Instance.GetFuel())
        {
            maxFuel_ = (int)Global.Instance.GetFuel();
            SetFuelText();
        }
    }

    private IEnumerator ShowPopupAnimation()
    {
        // Timing: the death effect plays after 1 s, the fail sound, low-pass filter and panel come
        // 0.7 s later, and the free-revive dialogue starts 0.5 s after that.
        yield return new WaitForSeconds(1f);
        SceneSingleton<CameraManager>.Instance.SetDieEffectActive();

        yield return new WaitForSeconds(0.7f);
        SoundManager.Instance.PlaySteadyEffect(stageFailClip);
        SoundManager.Instance.SetLowPassFilter(true);
        canvasGroup.gameObject.SetActive(true);

        if (canUsePromotionReviveButton_)
        {
            yield return new WaitForSeconds(0.5f);
            // SetFreeCoinAnimation is handed to StartDialogue as a callback.
            SceneSingleton<StageManager>.Instance.dialogueController.StartDialogue(GameData.Instance.dialogueForFirstDie, SetFreeCoinAnimation, false);
        }
    }

    /// <summary>
    /// Re-enables input but keeps main and retry disabled, leaving revive as the usable button, and
    /// shows the free coin indicator.
    /// </summary>
    private void SetFreeCoinAnimation()
    {
        canvasGroup.blocksRaycasts = true;
        mainButton.interactable = false;
        retryButton.interactable = false;
        freeCoinIndicatorGroup.SetActive(true);
    }

    private void SetFuelText()
    {
        fuelCostText.text = fuelNeedToRetry_.ToString();
    }
}
