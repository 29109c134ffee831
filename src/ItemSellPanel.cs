/*
 * Lists the player's sellable items as pooled ItemInfoPanel rows and handles selling them. Each
 * time the panel is enabled, it builds one row per inventory entry except schematics. Each time it
 * is disabled, every row goes back to a waiting pool for reuse. RefreshItem updates a row after a
 * single sale made elsewhere. The two sell-all buttons total the rows, ask for confirmation in a
 * popup, and on confirm call SellItems. SellItems removes the items from the inventory, adds the
 * gold, saves locally and to the cloud, logs the trade and refreshes the UI.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemSellPanel : MonoBehaviour
{
	public ScrollRect scrollRect;
	public GridLayoutGroup itemListGridGroup; 

	public GameObject itemInfoPrefab;

	/// <summary>
	/// Hidden, reusable rows; itemActiveList holds the rows currently shown.
	/// </summary>
	private List<ItemInfoPanel> itemWaitingList;
	private List<ItemInfoPanel> itemActiveList;

	private void OnDisable()
	{
		// Takes the first row until the list is empty, moving each one into the pool.
		while (itemActiveList.Count > 0)
		{
			var removeItem = itemActiveList[0];
			itemWaitingList.Add(removeItem);
			itemActiveList.RemoveAt(0);

			removeItem.gameObject.SetActive(false);
		}
	}

	private void MakeItemInfoPanel(string itemId, int count)
	{
		// Schematics are never listed for sale.
		if (GameData.Instance.items[itemId].itemType == "Schematic")
		{
			return;
		}

		ItemInfoPanel itemInfoPanel;
		// Reuses a pooled row when one exists and instantiates the prefab only when the pool is
		// empty.
		if (itemWaitingList.Count > 0)
		{
			itemInfoPanel = itemWaitingList[0];
			itemWaitingList.RemoveAt(0);
		}
		else
		{
			GameObject newItemInfoPanelObject = Instantiate(itemInfoPrefab);
			itemInfoPanel = newItemInfoPanelObject.GetComponent<ItemInfoPanel>();
		}

		itemInfoPanel.gameObject.SetActive(true);
		itemActiveList.Add(itemInfoPanel);

		// Passing false keeps the row's local layout values, so the grid places it instead of
		// keeping its world position.
		itemInfoPanel.transform.SetParent(itemListGridGroup.transform, false);
		itemInfoPanel.Load(itemId, count);
	}


	public void RefreshItem(string itemId, int sellCount)
	{
		foreach(var itemPanel in itemActiveList)
		{
			if (itemPanel.itemId == itemId)
			{
				// Subtracts what was just sold; at zero or below the row is hidden and pooled.
				itemPanel.itemCount -= sellCount;
				

				if (itemPanel.itemCount <= 0)
				{
					itemPanel.gameObject.SetActive(false);

					itemWaitingList.Add(itemPanel);
					itemActiveList.Remove(itemPanel);
				}
				else
				{
					itemPanel.RefreshItemCount();
				}

				// Stops at the first matching row, so the loop does not go on over a list that
				// Remove has just changed.
				break;
			}
		}

	}

	public void OnSellAll()
	{
		int totalPrice = 0;

		foreach (var itemPanel in itemActiveList)
		{
			// The total is zero when there are no rows, so the player gets the "no items" popup
			// instead of a confirmation.
			totalPrice += (itemPanel.itemInfo.price * itemPanel.itemCount);
		}

		if (totalPrice == 0)
		{
			SceneSingleton<MainMenuPopupManager>.Instance.ShowNormalPopup(GameData.Instance.texts["Popup_NoHaveItem"]);
		}
		else
		{
			string text = string.Format(GameData.Instance.texts["Popup_DoYouSellAllItem"], totalPrice.ToString("#,##0"));
			// SellAllItem runs only if the player confirms the popup.
			SceneSingleton<MainMenuPopupManager>.Instance.ShowNormalPopup(text, false, SellAllItem);
		}
	}

	public void OnSellAllMaterial()
	{
		int totalPrice = 0;

		foreach (var itemPanel in itemActiveList)
		{
			// Only rows of type "Material" count toward this total.
			if (itemPanel.itemInfo.itemType == "Material")
			{
				totalPrice += (itemPanel.itemInfo.price * itemPanel.itemCount);
			}
		}

		if (totalPrice == 0)
		{
			SceneSingleton<MainMenuPopupManager>.Instance.ShowNormalPopup(GameData.Instance.texts["Popup_NoHaveMaterialItem"]);
		}
		else
		{
			string text = string.Format(GameData.Instance.texts["Popup_DoYouSellAllMaterialItem"], totalPrice.ToString("#,##0"));
			SceneSingleton<MainMenuPopupManager>.Instance.ShowNormalPopup(text, false, SellAllMaterialItem);
		}
	}

	private void SellAllItem()
    {
		SellItems(false);

	}

	private void OnEnable()
	{
		// The lists are created on the first enable and kept afterwards, so the pool survives
		// disable and enable.
		if (itemWaitingList == null)
		{
			itemWaitingList = new List<ItemInfoPanel>();
			itemActiveList = new List<ItemInfoPanel>();
		}

		// The grid is off while rows are added and turned back on afterwards. The list then
		// scrolls back to its origin.
		itemListGridGroup.enabled = false;

		foreach (var itemData in Global.Instance.GetItems())
		{
			MakeItemInfoPanel(itemData.Key, itemData.Value.itemCount);
		}

		scrollRect.StopMovement();
		itemListGridGroup.enabled = true;
		itemListGridGroup.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
	}
	#region Engine
	private void SellItems(bool onlyMaterial)
	{

		var removeList = new List<ItemInfoPanel>();

		var sellTotal = 0;

		foreach (var itemPanel in itemActiveList)
		{
			// With onlyMaterial false, every row is sold; otherwise only "Material" rows are sold.
			if (onlyMaterial == false || itemPanel.itemInfo.itemType == "Material")
			{
				sellTotal += (itemPanel.itemInfo.price * itemPanel.itemCount);

				Global.Instance.RemoveItem(itemPanel.itemId, itemPanel.itemCount);

				// Sold rows are collected first, because removing from itemActiveList inside this
				// loop would break the enumeration.
				removeList.Add(itemPanel);
			}
		}

		foreach (var itemPanel in removeList)
		{
			itemPanel.gameObject.SetActive(false);

			itemWaitingList.Add(itemPanel);
			itemActiveList.Remove(itemPanel);
		}
		

		// The gold is added once, as a single sum, before the items, resources and cloud data are
		// saved.
		Global.Instance.IncreaseTotalGold(sellTotal);
		
		Global.Instance.SaveItems();
		Global.Instance.SaveResources();
		NativeManager.Instance.SaveDataToCloud_Auto();

		GlobalUi.Instance.spectrum.EconomySourceEvent("shop", "sell_scrap", string.Empty, "gold", sellTotal, (int)Global.Instance.totalGold);

		SceneSingleton<MainMenuManager>.Instance.RefreshShopTabMark();
		SceneSingleton<MainMenuPopupManager>.Instance.ShowUpperGoldIncreasePopup(string.Format(GameData.Instance.texts["Popup_GainGold"], sellTotal.ToString("#,##0")), 1f, null);
	}

	private void SellAllMaterialItem()
	{
		SellItems(true);
	}
	#endregion

}
