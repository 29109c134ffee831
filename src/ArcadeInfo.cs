/*
 * Shows one bonus stage in the arcade list. Init stores the stage id and click callback, loads
 * sprites named from the id, records the required cartridge item, then calls Refresh. Refresh
 * shows the owned cartridge count and dims the entry when Global doesn't hold the stage. An empty
 * cartridge name means unlimited entry: the count reads 99 and nothing is dimmed. Both Refresh and
 * OnEnable update the NEW mark.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ArcadeInfo : MonoBehaviour {
	//ボーナスステージが解放されていない時のBGオブジェクト
	public GameObject disableBg;
	//背景
	public Image bgImage;
	//ボーナスステージのサムネイル画像
	public Image thumbnailImage;
	//カートリッジ画像
	public Image cartridgeImage;
	//所持カートリッジ数
	public Text myCartridgeCountText;
	//NEWマーク
	public GameObject newMarkObject;


	//クリック時処理
	private Action<string> onClickCallback;
	//ボーナスステージID
	private string bonusStageId;
	//使用カートリッジ名
	private string requireCartridgeName = string.Empty;

	/// <summary>
	/// ボタンクリック時イベント
	/// </summary>
	public void OnButtonClick(){
		// Passes this entry's stage id to the callback given to Init, so Init must run before a
		// click.
		onClickCallback(bonusStageId);
	}


	/// <summary>
	/// 初期化
	/// ボーナスステージID, ボーナスステージ,クリック時処理
	/// </summary>
	/// <param name="bonusStageId">Bonus stage identifier.</param>
	/// <param name="bonusStageInfo">Bonus stage info.</param>
	/// <param name="buttonClickCallBack">Button click call back.</param>
	public void Init(string bonusStageId, BonusStageInfo bonusStageInfo, Action<string> buttonClickCallBack) {
		this.bonusStageId = bonusStageId;
		onClickCallback = buttonClickCallBack;
		// For a stage id S, loads "Thumbnail_S" and "Cartridge_S" from the same sprite folder.
		thumbnailImage.sprite = SceneSingleton<MainMenuLoadManager>.Instance.GetSprite("Ui/BonusStageThumbnail", "Thumbnail_" + bonusStageId);
		cartridgeImage.sprite = SceneSingleton<MainMenuLoadManager>.Instance.GetSprite("Ui/BonusStageThumbnail", "Cartridge_" + bonusStageId);

		requireCartridgeName = bonusStageInfo.cartridgeItemId; //使用カートリッジ名
		Refresh();
	}

	void OnEnable() {
		RefreshNewMark();
	}

	/// <summary>
	///NEWマーク調整
	/// </summary>
	private void RefreshNewMark() {
		if (!String.IsNullOrEmpty(requireCartridgeName)) {
			newMarkObject.SetActive(NewMarkManager.Instance.IsNew(NewMarkManager.NewIconMarkType.Catridge, requireCartridgeName));
		} else {
			// A stage with no cartridge item checks its NEW state under this fixed cartridge key
			// instead.
			newMarkObject.SetActive(NewMarkManager.Instance.IsNew(NewMarkManager.NewIconMarkType.Catridge, "InfinitySachikaCartriegeName"));
		}
	}

	/// <summary>
	/// カートリッジ数更新処理
	/// </summary>
	public void Refresh() {
		int cartridgeNum;
		//カートリッジ名がnullの場合，無限交換
		if (String.IsNullOrEmpty(requireCartridgeName)) {
			cartridgeNum = 99;
			disableBg.SetActive(false);
		} else {
			//カートリッジ所持数取得
			cartridgeNum = (int)Global.Instance.GetItemCount(requireCartridgeName);
			//ボーナスステージが遊べなければBGオブジェクトを表示
			disableBg.SetActive(!Global.Instance.ContainBonusStage(bonusStageId)); 
		}
		// Formatted with separators, so 1234 shows as "1,234".
		myCartridgeCountText.text = cartridgeNum.ToString("#,##0"); //カートリッジ数
		RefreshNewMark();
	}
}
