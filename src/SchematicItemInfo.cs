/*
 * Shows one schematic shop entry. Load resolves the weapon's save data, or a closed placeholder
 * with no upgrades if the weapon isn't owned, plus its definition, then Reset draws the icon,
 * level badge, progress gauge and price. A click opens the cash shop when platinum coins are
 * short, otherwise it asks for confirmation. Confirming runs BuySchematic, which spends coins,
 * adds one piece, saves, logs and then redraws through the parent SchematicBuyPanel. Load must run
 * before Reset or a click, since both read itemId, wpInfo and weaponSaveData.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class SchematicItemInfo : MonoBehaviour
{
	public Image schematicImage;
	public Image platinumCoinImage;
	public Text platinumCoinText;
	public Image gageImage;
	public Text gageText;

	public Image upgradeLevelBg;
	public Text upgradeLevelText;

	Button button;

	Vector2 gageDefaultSizeDelta;
	string itemId;
	WeaponInfo wpInfo;
	WeaponSaveData weaponSaveData;
	ObscuredInt buyCost;

	SchematicBuyPanel parent;

	void Awake()
	{
		button = GetComponent<Button>();
		// Full gauge width is kept once so SetPieceGage always scales from it, not from an earlier
		// shrunk width.
		gageDefaultSizeDelta = gageImage.rectTransform.sizeDelta;
	}

	public void Load(string schematicItemId)
	{
		parent = GetComponentInParent<SchematicBuyPanel>();

		itemId = schematicItemId;

		if(Global.Instance.ContainsWeapon(itemId))
		{
			weaponSaveData = Global.Instance.GetWeapon(itemId);
		}
		else
		{
			WeaponSaveData wsd = new WeaponSaveData();
			wsd.nextUpgradeCount = 0;
			wsd.state = Global.WeaponState.Closed;
			weaponSaveData = wsd;
		}
		
		wpInfo = GameData.Instance.m_dicWeapon[itemId];

		Reset();
	}

	public void Reset()
	{
		string spriteName = itemId + "_Schematic";
		schematicImage.sprite = SceneSingleton<MainMenuLoadManager>.Instance.GetSprite("Ui/WeaponIcons", spriteName);
		schematicImage.SetNativeSize();

		buyCost = Global.Instance.GetCoinCostBuySchematic(itemId);

		// The shown level is one below nextUpgradeCount, clamped so a weapon with count 0 shows
		// level 0.
		int currentLevel = weaponSaveData.nextUpgradeCount - 1;
		if(currentLevel < 0) currentLevel = 0;

		int levelCount = wpInfo.upgradeList.Length;

		Utils.SetWeaponUpgradeLevelText(upgradeLevelBg, upgradeLevelText, currentLevel);

		bool total = Global.Instance.CanAddSchematic(itemId, 1);

		// Maxed when no upgrade step is left or no piece can be added; passing 10 of 10 fills the
		// bar. For example, three upgrade entries and nextUpgradeCount 3 take this branch.
		if(weaponSaveData.nextUpgradeCount >= levelCount || !total)
		{
			SetPieceGage(10, 10);
			gageText.text = GameData.Instance.texts["MainUI_MaxLevel"];
			platinumCoinImage.gameObject.SetActive(false);
			platinumCoinText.gameObject.SetActive(false);
			button.interactable = false;
		}
		else
		{
			int total2 = (int)Global.Instance.GetItemCount(itemId);
			// Only reached when nextUpgradeCount is below the list length, so this index stays in
			// range.
			int goalCount = wpInfo.upgradeList[weaponSaveData.nextUpgradeCount].schematicCount;
			SetPieceGage(total2, goalCount);
			gageText.text = total2 + "/" + goalCount;
			platinumCoinImage.gameObject.SetActive(true);
			platinumCoinText.gameObject.SetActive(true);
			platinumCoinText.text = buyCost.ToString();
			platinumCoinText.color = Global.Instance.platinumCoin >= buyCost ? Color.white : Color.red;
			button.interactable = true;
		}
	}

	void SetPieceGage(int count, int maxCount)
	{
		// Capped at 1 so surplus pieces don't widen the bar: 7 of 5 gives 1.4, drawn as 1.
		float per = (float)count / (float)maxCount;
		per = Mathf.Min(1f, per);
		gageImage.rectTransform.sizeDelta = new Vector2(gageDefaultSizeDelta.x * per, gageDefaultSizeDelta.y);
	}

	public void OnButtonClick()
	{
		if(Global.Instance.platinumCoin < buyCost)
		{
			GlobalUi.Instance.globalPopup.ShowCashShopPopupPanel(RefreshSchematicBuyPanel, null);
		}
		else
		{
			string wpName = GameData.Instance.m_dicWeapon[itemId].upgradeList[0].nameTextId;
			string message = string.Format(GameData.Instance.texts["ShopUI_PurchaseSchematicPiece"], GameData.Instance.texts[wpName]);
			SceneSingleton<MainMenuPopupManager>.Instance.ShowCostCoinPopupPanel(message, buyCost.ToString(), BuySchematic, null);
		}
	}


	void BuySchematic()
	{
		int num = (int)Global.Instance.DecreasePlatinumCoin(buyCost);
		Global.Instance.AddItem(itemId, 1);
		Global.Instance.IncreaseBuySchematic(itemId);
		Global.Instance.SaveResources();
		Global.Instance.SaveItems();
		Global.Instance.SaveShopSchematics();

		NativeManager.Instance.SaveDataToCloud_Auto();

		GlobalUi.Instance.spectrum.EconomySinkEvent_FreeAndPaidCoin("shop", "purchase_schematic_part", itemId, buyCost, num);

		Global.Instance.IncreaseLog("BuytSchematic", 1, string.Empty);

		string getText = string.Format(GameData.Instance.texts["ShopUI_PurchaseComplete"], GameData.Instance.texts[GameData.Instance.m_dicWeapon[itemId].upgradeList[0].nameTextId]);


		SceneSingleton<MainMenuPopupManager>.Instance.ShowUpperAchievementClearPopup(getText, 3f, RefreshSchematicBuyPanel);
	}

	void RefreshSchematicBuyPanel()
	{
		// The refresh goes through the parent panel rather than redrawing only this entry.
		parent.Reset();
	}
}
