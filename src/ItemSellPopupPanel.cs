/*
 * Sells some amount of one stacked item. Init reads the item id and the owned count, and the plus
 * and minus buttons move the sell count between 1 and that total. Confirming either asks first,
 * for ranked items, or sells at once. The sale removes the items, adds capped gold, saves,
 * refreshes marks and the item panel, and shows the gained gold.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 여러개가 판매 할 수 있도록 수정
/// </summary>
public class ItemSellPopupPanel : BasePopup
{
	public AudioClip sellClip;
	public ItemSellPanel itemPanel;
	private ItemInfo targetItem;

	public Text nameText;
	public Text priceText;
	public Text countText;
	public Text totalPriceText;
	public Text descriptionText;

	string itemId;
	int count = 1;

	/// <summary>
	/// Upper bound for count, taken from values[1] in Init.
	/// </summary>
	int totalSellCount;
    public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
	{
		base.Init(confirmCallbackFunction, cancelCallbackFunction, values);

		itemId = values[0];
		int count = int.Parse(values[1]);
		this.count = count;

		targetItem = GameData.Instance.items[itemId];

		totalSellCount = count;

		nameText.text = GameData.Instance.texts[targetItem.name];
		priceText.text = targetItem.price.ToString();
		descriptionText.text = GameData.Instance.texts[targetItem.description];

		this.SetCountText();
	}

	private void SetCountText()
	{
		countText.text = count.ToString("#,##0");
		// The total is computed in long so the displayed price does not overflow for large stacks.
		totalPriceText.text = ((long)this.targetItem.price * (long)count).ToString("#,##0");
	}

	public void OnCountMinusButtonClick()
	{
		// count stays within 1..totalSellCount, so selling zero or more than owned cannot be
		// selected.
		if (count <= 1)
		{
			return;
		}

		count--;

		SetCountText();
	}

	public void OnCountPlusButtonClick()
	{
		if (count >= totalSellCount)
		{
			return;
		}

		count++;

		SetCountText();
	}

	public override void OnConfirmEvent()
	{
		base.OnConfirmEvent();

		// Items with rank 1 or higher need an extra confirmation popup whose confirm runs
		// OnItemSellClick; rank 0 items sell immediately.
		if (targetItem.rank >= 1)
		{
			var popupString = string.Format(GameData.Instance.texts["Popup_DoYouSellItem"],
				GameData.Instance.texts[targetItem.name],
				count, (this.targetItem.price * count).ToString("#,##0"));

			SceneSingleton<MainMenuPopupManager>.Instance.ShowNormalPopup(popupString, false, this.OnItemSellClick, null);
		}
		else
		{
			OnItemSellClick();
		}

	}

	private void OnItemSellClick()
	{
		int totalGold = 0;
		 

		// Gold is capped at int.MaxValue. Example: price 1,000,000 times count 3,000 gives
		// 3,000,000,000, which exceeds 2,147,483,647, so totalGold becomes int.MaxValue.
		if ((long)this.targetItem.price * (long)count > 2147483647L)
		{
			totalGold = int.MaxValue;
		}
		else
		{
			totalGold = this.targetItem.price * count;
		}

		Global.Instance.RemoveItem(itemId, count);

		Global.Instance.IncreaseTotalGold(totalGold);

		// Items and resources are saved right after the change, before the shop marks and the item
		// panel are refreshed.
		Global.Instance.SaveItems();
		Global.Instance.SaveResources();
		Global.Instance.ResetAllWeaponUpgradeMarks();
		SceneSingleton<MainMenuManager>.Instance.RefreshShopTabMark();

		// Reports the gold gained and the new gold total to the analytics service.
		GlobalUi.Instance.spectrum.EconomySourceEvent("shop", "sell_scrap", string.Empty, "gold", totalGold, (int)Global.Instance.totalGold);

		// The panel is told which item and how many were sold so it can update its display.
		itemPanel.RefreshItem(this.itemId, this.count);

		SceneSingleton<MainMenuPopupManager>.Instance.ShowUpperGoldIncreasePopup(string.Format(GameData.Instance.texts["Popup_GainGold"], totalGold.ToString("#,##0")), 1f, null);

		SoundManager.Instance.PlayEffect(this.sellClip);
	}
}
