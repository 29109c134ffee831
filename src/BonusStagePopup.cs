/*
 * Shows a bonus stage confirm/cancel popup with the cartridge reward count and the stage's
 * cartridge icon, and stores both callbacks. On a retry with no cartridges left, confirming is
 * only possible through a rewarded video. The video grants cartridges, saves them, and then
 * confirms. Confirm and cancel both run their callback, drop the back-key hook, and start the hide
 * animation. The object itself is deactivated only when OnDeactive runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusStagePopup : MonoBehaviour
{
    public AudioClip initClip;
    public Animator animator;
    public Button confirmButton;
    public Text descriptionText;
    public Image cartridgeImage;
    public Text cartridgeCountText;
    public GameObject adsGroupObject;

    private System.Action confirmCallBack;
    private System.Action cancelCallBack;

    public void Show(string text, bool isRetryPopup, System.Action confirmCallBack, System.Action cancelCallBack)
    {
        descriptionText.text = text;
        cartridgeCountText.text = "x " + GameData.Instance.m_etcInfo.cartridgeChargeCount;
        cartridgeImage.sprite = SceneSingleton<BonusStageLoadManager>.Instance.GetSprite("Ui/BonusStageThumbnail", "Cartridge_" + SceneSingleton<BonusStageManager>.Instance.bonusStageId);
        this.confirmCallBack = confirmCallBack;
        this.cancelCallBack = cancelCallBack;
        // 카트리지 제공 기능 판단
        if (isRetryPopup && GetRemainCatridgeCount() <= 0)
        {
            adsGroupObject.SetActive(true);
            confirmButton.interactable = false;
        }
        else
        {
            adsGroupObject.SetActive(false);
            confirmButton.interactable = true;
        }
        gameObject.SetActive(true);
        // While the popup is open, the back key acts like the cancel button. Both close paths
        // unregister this handler before hiding.
        ApplicationManager.Instance.SetBackKeyEvent(OnCancelClick);
        animator.SetTrigger(MetaData.ShowTrigger);
        SoundManager.Instance.PlaySteadyEffect(initClip);
    }

    public void OnConfirmClick()
    {
        if (confirmCallBack != null)
        {
            // The callback runs before the back-key hook is removed and before the hide trigger
            // fires.
            confirmCallBack();
        }
        ApplicationManager.Instance.CancelBackKeyEvent(OnCancelClick);
        Close();
    }
    private void Close()
    {
        // Only the hide animation starts here; the popup stays active until OnDeactive is called.
        animator.SetTrigger(MetaData.HideTrigger);
    }

    public void OnDeactive()
    {
        gameObject.SetActive(false);
    }

    public void OnWatchedAd()
    {
        // RewardAds is passed as the completion callback, so the reward and confirm happen only
        // when the SDK invokes it.
        GlobalUi.Instance.fyberSdk.ShowVideo(RewardAds);
    }

    private void RewardAds()
    {
        var cartridgeId = GameData.Instance.m_dicBonusStage[SceneSingleton<BonusStageManager>.Instance.bonusStageId].cartridgeItemId;
        // Grants m_etcInfo.cartridgeChargeCount cartridges, matching the count text, and saves them
        // before confirming, so the retry they pay for is already stored.
        Global.Instance.AddItem(cartridgeId, GameData.Instance.m_etcInfo.cartridgeChargeCount);
        Global.Instance.SaveItems();
        OnConfirmClick();
        
    }
    private int GetRemainCatridgeCount()
    {
        var cartridgeId = GameData.Instance.m_dicBonusStage[SceneSingleton<BonusStageManager>.Instance.bonusStageId].cartridgeItemId;
        if (string.IsNullOrEmpty(cartridgeId))
        {
            // A stage with no cartridge item id reports 99, so the ads branch in Show is never
            // taken for it.
            return 99;
        }
        // The item count is cast to int, which drops any fractional part.
        return (int)Global.Instance.GetItemCount(cartridgeId);
    }

    //CancelButtonClick
    public void OnCancelClick()
    {
        if (cancelCallBack != null)
        {
            cancelCallBack();
        }
        ApplicationManager.Instance.CancelBackKeyEvent(OnCancelClick);
        Close();
    }
}
