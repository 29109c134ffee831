/*
 * Shows the boss rush entry offer for the boss id given as the first value, priced in gold from
 * the boss rush data. Watching a video hands RewardAds to the video call. RewardAds logs the gold
 * as both earned and spent, marks the rush as started by ad, closes the popup and then calls the
 * stored watch-ads callback.
 */
using UnityEngine.UI;

public class BossRushPopupPanel : BasePopup
{
	public Text						descriptionText;

	protected OnWatchAdsCallbackEvent watchAdsCallbackEvent;

	private string						bossIdString;
	private string						bossItemIdOfNeed = null;

	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt	adsGold;
	
	public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
	{
		base.Init(confirmCallbackFunction, cancelCallbackFunction, values);
		bossIdString				= values[0];

		adsGold						= GameData.Instance.m_dicBossRush[bossIdString].price;
		string strBossName			= GameData.Instance.texts[GameData.Instance.m_dicBossRush[bossIdString].name];
		descriptionText.text		= Utils.SelectPostPosition( string.Format(GameData.Instance.texts["Popup_BossRushEnter"], adsGold.ToString("#,##0"), strBossName) );

		// Reset on each Init so only a rewarded video sets it true for this run.
		BossRushManager.Instance.isStartWithAd = false;
	}

	public void SetWatchedAdsCallbackEvent(OnWatchAdsCallbackEvent watchAdsCallbackEvent = null)
	{
		this.watchAdsCallbackEvent = watchAdsCallbackEvent;
	}

	public void OnWatchedAd()
	{
		GlobalUi.Instance.fyberSdk.ShowVideo(RewardAds);
	}

	private void RewardAds()
	{
		// The same amount is added and then removed, so the balance ends unchanged while both the
		// source and sink economy events are recorded.
		Global.Instance.IncreaseTotalGold(adsGold);
		GlobalUi.Instance.spectrum.EconomySourceEvent("campaign", "reward_rush_ad", string.Empty, "gold", (int)adsGold, (int)Global.Instance.totalGold);	
		
		Global.Instance.DecreaseTotalGold(adsGold);
		GlobalUi.Instance.spectrum.EconomySinkEvent("campaign", "start_boss_rush", string.Empty, "gold", (int)adsGold);	

		Global.Instance.SaveResources();
		NativeManager.Instance.SaveDataToCloud_Auto();

		BossRushManager.Instance.isStartWithAd = true;

		// The popup is closed before the stored callback runs.
		OnCancelEvent();

		if (watchAdsCallbackEvent != null)
			watchAdsCallbackEvent();
	}

	public delegate void OnWatchAdsCallbackEvent();
}
