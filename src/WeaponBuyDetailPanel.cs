/*
 * Shows the purchase details for one shop weapon and runs its purchase. Load fills the name,
 * level, icon and a manual prefab from the shop entry, then Reset picks platinum coin or gold as
 * the currency and disables the buy button when the balance is short. Clicking buy opens a
 * confirmation popup, then the buy-weapon popup, whose callback FinishDevelopWeapon charges the
 * currency, adds the weapon, saves and shows the obtained popup. shopWeaponInfo and weaponId, set
 * by Load, are read by every later step, so Load must run before any of them.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class WeaponBuyDetailPanel : MonoBehaviour
{
    public Image priceIconImage;
    public Sprite goldSprite;
    public Sprite platinumCoinSprite;

    public Text priceText;
    public Text nameText;
    public Text levelText;
    public Image weaponIcon;

    public Transform weaponManualTransform;

    public Button buyButton;
    public HorizontalButton backButtion;

    /// <summary>
    /// Shop entry currently shown; Load compares against it to avoid rebuilding the same weapon.
    /// </summary>
    private string selectedShopWeaponId;
    private ShopWeaponInfo shopWeaponInfo;
    private string weaponId;
    private Color defaultPriceColor;

    private static Color notEnoughPriceColor = new Color(1f, 0f, 0.447f);

    public void Awake() {
        // Captured before anything changes it, so SetButtonInteracable can restore the color after
        // turning it to notEnoughPriceColor.
        defaultPriceColor = priceText.color;
        buyButton.onClick.AddListener(delegate {
            OnButtonClick();
        });
    }

    public void Load(string shopWeaponId) {
        // Reselecting the same entry keeps the built view and only re-checks the price against the
        // current balance, which may have changed since the last load.
        if (selectedShopWeaponId == shopWeaponId) {
            Reset();

            return;
        }

        selectedShopWeaponId = shopWeaponId;

        shopWeaponInfo = GameData.Instance.m_dicShopWeapon[selectedShopWeaponId];
        weaponId = shopWeaponInfo.weaponId;

        var weaponInfo = GameData.Instance.m_dicWeapon[weaponId];

        nameText.text = GameData.Instance.texts[weaponInfo.upgradeList[0].nameTextId];
        levelText.text = GameData.Instance.texts["Level"] + " " + shopWeaponInfo.level;

        weaponIcon.sprite = SceneSingleton<MainMenuLoadManager>.Instance.GetSprite("Ui/WeaponIcons", weaponId);
        weaponIcon.SetNativeSize();

        // Only the first child is destroyed, since each Load attaches one manual; Destroy takes
        // effect at the end of the frame.
        if (weaponManualTransform.childCount > 0) {
            Destroy(weaponManualTransform.GetChild(0).gameObject);
        }

        // For a weaponId of X the prefab is loaded from Weapons/ShopWeaponManuals/XManual.
        var manualPath = "Weapons/ShopWeaponManuals/" + weaponId + "Manual";
        var orderManual = Instantiate(Resources.Load<GameObject>(manualPath));
        // Passing false keeps the prefab's local layout instead of preserving its world position
        // under the new parent.
        orderManual.transform.SetParent(weaponManualTransform, false);

        Reset();
    }

    private void OnDisable() {
        // Clears the new mark for the last loaded entry when the panel is hidden, then refreshes
        // the shop tab mark if the main menu manager exists.
        NewMarkManager.Instance.RemoveShopWeaponLevel(selectedShopWeaponId, true);

        if (SceneSingleton<MainMenuManager>.hasInstance) {
            SceneSingleton<MainMenuManager>.Instance.RefreshShopTabMark();
        }
    }

    private void Reset() {
        // A positive platinum coin cost takes precedence over the gold purchasePrice. The argument
        // passed is true when the balance is below the price, e.g. 900 gold against a price of
        // 1,000 gives true.
        if (shopWeaponInfo.platinumCoin > 0) {
            priceIconImage.sprite = platinumCoinSprite;
            priceText.text = shopWeaponInfo.platinumCoin.ToString("#,##0");

            SetButtonInteracable(Global.Instance.platinumCoin < shopWeaponInfo.platinumCoin);
        } else {
            priceIconImage.sprite = goldSprite;
            priceText.text = shopWeaponInfo.purchasePrice.ToString("#,##0");

            SetButtonInteracable(Global.Instance.totalGold < shopWeaponInfo.purchasePrice);
        }
    }

    /// <summary>
    /// A true argument shows the price in notEnoughPriceColor and disables buying; false restores
    /// the default color and enables the button.
    /// </summary>
    private void SetButtonInteracable(bool canBuy) {
        if (canBuy) {
            priceText.color = notEnoughPriceColor;
            buyButton.interactable = false;
        } else {
            priceText.color = defaultPriceColor;
            buyButton.interactable = true;
        }
    }

    public void OnButtonClick() {
        // Formats the confirmation text with the displayed weapon name; confirming starts the
        // purchase flow.
        string message = Utils.SelectPostPosition(string.Format(GameData.Instance.texts["Popup_BuyWeapon"], nameText.text));
        SceneSingleton<MainMenuPopupManager>.Instance.ShowNormalPopup(message, false, delegate() {
            StartDevelopWeapon();
        }, null);
    }

    public void OnShowDescriptionPopup() {
        SceneSingleton<MainMenuPopupManager>.Instance.ShowItemBuyDescriptionPopup(GameData.Instance.texts[GameData.Instance.m_dicWeapon[weaponId].description], nameText.text, null);
    }

    private void StartDevelopWeapon() {
        SceneSingleton<MainMenuPopupManager>.Instance.ShowBuyWeaponPopup(delegate() {
            FinishDevelopWeapon();
        });
    }

    private void ObtainedWeapon() {
        backButtion.OnButtonClick();
    }

    private void FinishDevelopWeapon() {
        // Charges the same currency Reset chose. For platinum coin, both the price and the amount
        // returned by DecreasePlatinumCoin are reported to the economy sink event.
        if (shopWeaponInfo.platinumCoin > 0) {
            ObscuredInt spentPlatinumCoin = Global.Instance.DecreasePlatinumCoin(shopWeaponInfo.platinumCoin);
            GlobalUi.Instance.spectrum.EconomySinkEvent_FreeAndPaidCoin("shop", "purchase_item", weaponId, shopWeaponInfo.platinumCoin, spentPlatinumCoin);
        } else {
            Global.Instance.DecreaseTotalGold(shopWeaponInfo.purchasePrice);
            GlobalUi.Instance.spectrum.EconomySinkEvent("shop", "purchase_item", weaponId, "gold", shopWeaponInfo.purchasePrice);
        }

        // The weapon is added before saving so resources and weapons are persisted together with
        // the purchase; the cloud save runs last.
        Global.Instance.IncreaseLog("BuyWeapon", 1);
        Global.Instance.AddWeapon(weaponId);
        Global.Instance.SaveResources();
        Global.Instance.SaveWeapons();

        // Closing the obtained popup presses the back button through ObtainedWeapon.
        SceneSingleton<MainMenuPopupManager>.Instance.ShowWeaponObtainPopup(weaponId, delegate() {
            ObtainedWeapon();
        });

        if (SceneSingleton<MainMenuManager>.hasInstance) {
            SceneSingleton<MainMenuManager>.Instance.RefreshInventoryTabMark();
        }

        NativeManager.Instance.SaveDataToCloud_Auto();
    }
}
