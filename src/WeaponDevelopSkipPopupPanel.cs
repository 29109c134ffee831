/*
 * Popup that finishes or shortens a weapon's development or upgrade timer. Init must run first: it
 * reads the weapon id and the pending upgrade's time. OnConfirmEvent spends platinum coins on that
 * time, while RewardAds applies a fixed ad-based skip. isSkipped links a paid skip to the
 * OnDeactive that follows it.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class WeaponDevelopSkipPopupPanel : BasePopup
{
    public AudioClip     skipClip;
    public Text          descriptionText;
    public Text          skipTimeText;
    protected OnWatchAdsCallbackEvent watchAdsCallback;
    private string       weaponId;
    private int          skipPlatinumCoin;
    private int          developTime;
    private bool         isSkipped;
    /// <summary>
    /// Upgrade level being developed. A value of 0 means first development, which selects the
    /// develop text and the "rush_development" event name.
    /// </summary>
    private ObscuredInt  nextUpgradeCount;

    #region delegate
    public delegate void OnWatchAdsCallbackEvent();
    #endregion

    #region MonoBehaviourFunc
    public override void OnDeactive()
    {
        // After a paid skip, the first deactivation only clears the flag and triggers Idle,
        // leaving the panel shown. Otherwise the panel hides and asks the parent PopupController
        // for the next popup.
        if(isSkipped == true)
        {
            isSkipped = false;
            _animator.SetTrigger(MetaData.Idle);
        }
        else
        {
            gameObject.SetActive(false);
            GetComponentInParent<PopupController>().CheckNextPopup();
        }
    }
    #endregion

    public void OnWatchedAd()
    {
        // The video SDK calls RewardAds as its reward callback.
        GlobalUi.Instance.fyberSdk.ShowVideo(RewardAds);
    }

    #region EventFunc
    public override void OnConfirmEvent()
    {
        // With too few coins, opens the cash shop and returns without closing the popup.
        if((int)Global.Instance.platinumCoin < skipPlatinumCoin)
        {
            GlobalUi.Instance.globalPopup.ShowCashShopPopupPanel();
            return;
        }

        // Coins are deducted and data saved only when the skip itself succeeds; the popup closes
        // either way.
        if(Global.Instance.SkipDevelopingWeapon(weaponId, developTime))
        {
            isSkipped = true;
            int usedPlatinumCoin = Global.Instance.DecreasePlatinumCoin(skipPlatinumCoin);
            Global.Instance.SaveResources();
            Global.Instance.SaveWeapons();
            NativeManager.Instance.SaveDataToCloud_Auto();

            GlobalUi.Instance.spectrum.EconomySinkEvent_FreeAndPaidCoin("items", (nextUpgradeCount == 0) ? "rush_development" : "rush_upgrade", weaponId, skipPlatinumCoin, usedPlatinumCoin);
        }

        base.OnConfirmEvent();
    }
    #endregion

    #region PublicFunc
    public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
    {
        base.Init(confirmCallbackFunction, cancelCallbackFunction, values);

        weaponId = values[0];
        nextUpgradeCount = Global.Instance.GetWeapon(weaponId).nextUpgradeCount;
        developTime = GameData.Instance.m_dicWeapon[weaponId].upgradeList[(int)nextUpgradeCount].time;
        // Integer division with a floor of one coin: 600 seconds at 60 seconds per coin costs 10,
        // while 30 seconds costs 1.
        skipPlatinumCoin = Mathf.Max(1, (developTime / GameData.Instance.m_etcInfo.gemToSkipSecond));
        if(nextUpgradeCount == 0)
        {
            descriptionText.text = string.Format(GameData.Instance.texts["Popup_DevelopTimeShort"], skipPlatinumCoin);
        }
        else
        {
            descriptionText.text = string.Format(GameData.Instance.texts["Popup_UpgradeTimeShort"], skipPlatinumCoin);
        }
        // weaponDevelopSkipGem is in seconds and shown in minutes; for example, 1800 displays as
        // +30.
        skipTimeText.text = "+" + (GameData.Instance.m_etcInfo.weaponDevelopSkipGem / 60) + GameData.Instance.texts["Minute"];

        isSkipped = false;
    }

    public void OnPlaySkipSound()
    {
        SoundManager.Instance.PlayEffect(skipClip);
    }

    public void SetWatchedAdsCallbackEvent(OnWatchAdsCallbackEvent watchAdsCallbackEvent = null)
    {
        watchAdsCallback = watchAdsCallbackEvent;
    }
    #endregion

    #region PrivateFunc
    private void RewardAds()
    {
        Global.Instance.SkipDevelopingWeapon(weaponId, GameData.Instance.m_etcInfo.weaponDevelopSkipGem);
        Global.Instance.SaveWeapons();

        OnCancelEvent();

        // The callback is optional and runs after the popup has been cancelled.
        if(watchAdsCallback != null)
        {
            watchAdsCallback.Invoke();
        }
    }
    #endregion
}
