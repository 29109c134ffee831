/*
 * Shows one inventory item as a row with its icon, rank frame, localized name, count and stack
 * price, and opens the sell popup for it. Load fills every field from the item table and must run
 * before the count or sell button are used. The owning list changes itemCount directly and then
 * calls RefreshItemCount to redraw only the count.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class ItemInfoPanel : MonoBehaviour
{ 
	public Sprite rareIconBoxSprite;
	public Sprite normalIconBoxSprite;
	public Image iconBoxImage;
	public Text nameText;
	public Text priceText; 
	public Text countText;
	public Image itemIcon;
	public RectTransform countGroupTransform;

	[HideInInspector]
	public int itemCount;
	
	public ItemInfo itemInfo { get; private set; }
	private string itemIdSaved = string.Empty;

	private const string ItemIconspriteLocation = "Items/ItemIcons";
	private const string countPrefix = "x ";
	public void RefreshItemCount()
    {
		// Formats with thousands separators, so a count of 1234 shows as "x 1,234".
		countText.text = countPrefix + itemCount.ToString("#,##0");
    }

	public void Load(string itemId, int count)
	{
		itemIdSaved = itemId;
		itemCount = count; 

		itemInfo = GameData.Instance.items[itemId];


		RefreshItemCount();

		
		if (itemInfo.itemType == "Schematic")
		{
			// All schematics share one icon sprite instead of a per-id sprite.
			itemIcon.sprite = SceneSingleton<MainMenuLoadManager>.Instance.GetSprite(ItemIconspriteLocation ,"Schematic");
		}
		else
		{
			itemIcon.sprite = SceneSingleton<MainMenuLoadManager>.Instance.GetSprite(ItemIconspriteLocation, itemId);
		}
		
		// Resizes the image to the new sprite's own pixel size, since sprites can differ in size.
		itemIcon.SetNativeSize();

		// Rank 0 or below gets the normal frame; rank 1 or higher gets the rare frame.
		iconBoxImage.sprite = (itemInfo.rank < 1) ? normalIconBoxSprite : rareIconBoxSprite;
		
		nameText.text = GameData.Instance.texts[itemInfo.name]; 
		// The long cast keeps a large stack from overflowing int: a price of 1,000 times a count
		// of 3,000,000 gives "3,000,000,000".
		priceText.text = ((long)itemInfo.price * itemCount).ToString("#,##0");
		
		int newWidth = (int)nameText.preferredWidth;
		// Places the count group 30 units after the end of the name text, so a name at x 10 with
		// width 120 puts it at x 160.
		countGroupTransform.anchoredPosition = new Vector2((int)nameText.rectTransform.anchoredPosition.x + (newWidth + 30), countGroupTransform.anchoredPosition.y);

	}

	public void OnSellButtonClick()
	{
		// Does nothing until Load has stored an id.
		if (string.IsNullOrEmpty(itemIdSaved))
			return;

		SceneSingleton<MainMenuPopupManager>.Instance.ShowItemSellPopup(itemIdSaved, itemCount);
	}

	public string itemId { get { return itemIdSaved; } }
}
