/*
 * Shows one weapon entry in the shop and keeps its look in step with the player's state. Load
 * looks up the shop entry and its weapon by id, fills in the name, level, icon and price, wires
 * the click and then calls Reset. Reset greys out and blocks the entry when the weapon is owned or
 * the player's level is too low, colours the level and price texts, and starts a delayed refresh
 * of the new mark. Awake must run before Load, because it captures the original text colours that
 * Reset later restores, and a click forwards the id to the WeaponBuyPanel found in Load.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class ShopWeaponInfoPanel : MonoBehaviour
{
    public Image           priceIconImage;
    public Sprite          goldSprite;
    public Sprite          platinumCoinSprite;
    public Text            priceText;
    public GameObject      exclamationMarkObject;
    public GameObject      newMarkObject;
    public Text            nameText;
    public Text            levelText;
    public Image           weaponIcon;
    public ImageSizeLimiter imageSizeLimiter;
    public GameObject      deactiveObject;
    public GameObject      soldOutObject;

    private string           mShopWeaponId;
    private WeaponBuyPanel   mParent;
    private ShopWeaponInfo   mShopWeaponInfo;
    private string             mWeaponId;
    private CanvasGroup      mCanvasGroup;
    private Button           mButton;
    
    /// <summary>
    /// The price text's colour as set in Awake; Reset restores it whenever the player can pay.
    /// </summary>
    private Color mAvailableCounterPriceTextColor;
    /// <summary>
    /// One colour shared by the level text, when the required level is not reached, and the price
    /// text, when funds are short.
    /// </summary>
    private static Color       mAvailableCounterLevelTextColor  = new Color(1f, 0f, 0.447f);
    private Color            mEnableColor;

    void Awake()
    {
        mCanvasGroup = GetComponent<CanvasGroup>();
        mButton      = GetComponent<Button>();
        mAvailableCounterPriceTextColor    = priceText.color;
        mEnableColor = levelText.color;
    }

    public void Load(string shopWeaponId)
    {
        // Found here rather than in Awake, so OnButtonClick only works after Load has run.
        mParent = GetComponentInParent<WeaponBuyPanel>();

        mShopWeaponId   = shopWeaponId;
        mShopWeaponInfo = GameData.Instance.m_dicShopWeapon[mShopWeaponId];
        mWeaponId       = mShopWeaponInfo.weaponId;
        var weaponInfo  = GameData.Instance.m_dicWeapon[mWeaponId];

        // The display name comes from the first upgrade entry's text id.
        nameText.text  = GameData.Instance.texts[weaponInfo.upgradeList[0].nameTextId];
        levelText.text = GameData.Instance.texts["Level"] + " " + mShopWeaponInfo.level;

        weaponIcon.sprite = SceneSingleton<MainMenuLoadManager>.Instance.GetSprite("Ui/WeaponIcons", mWeaponId);
        imageSizeLimiter.ResetSize();

        // A positive platinumCoin means the weapon is paid in platinum coins and platinumCoin is the
        // price; otherwise gold is paid and purchasePrice is used. For example, platinumCoin 1500
        // shows "1,500" with the platinum icon.
        if (mShopWeaponInfo.platinumCoin > 0)
        {
            priceIconImage.sprite = platinumCoinSprite;
            priceText.text        = mShopWeaponInfo.platinumCoin.ToString("#,##0");
        }
        else
        {
            priceIconImage.sprite = goldSprite;
            priceText.text        = mShopWeaponInfo.purchasePrice.ToString("#,##0");
        }

        // Every call to Load adds another listener, so calling Load twice makes one click select
        // the weapon twice.
        mButton.onClick.AddListener(OnButtonClick);

        Reset();
    }
    
    public void Reset()
    {
        // Set when the entry cannot be bought, either because it is already owned or because the
        // level is too low.
        var counter = false;

        if (Global.Instance.ContainsWeapon(mWeaponId))
        {
            soldOutObject.SetActive(true);
            counter = true;
        }
        else
        {
            soldOutObject.SetActive(false);
        }

        // For example, at player level 4 an entry requiring level 5 becomes blocked and its level
        // text turns to the shared colour.
        if (Global.Instance.level < mShopWeaponInfo.level)
        {
            counter  = true;
            levelText.color = mAvailableCounterLevelTextColor;
        }
        else
        {
            levelText.color = mEnableColor;
        }

        if (counter)
        {
            // With raycasts blocked the Button receives no clicks, so the overlay also stops
            // selection.
            mCanvasGroup.blocksRaycasts = false;
            deactiveObject.SetActive(true);
        }
        else
        {
            mCanvasGroup.blocksRaycasts = true;
            deactiveObject.SetActive(false);
        }

        if (mShopWeaponInfo.platinumCoin > 0)
        {
            // Funds exactly equal to the price count as affordable because of the >=.
            priceText.color = Global.Instance.platinumCoin >= mShopWeaponInfo.platinumCoin ? mAvailableCounterPriceTextColor : mAvailableCounterLevelTextColor;
        }
        else
        {
            priceText.color = Global.Instance.totalGold >= mShopWeaponInfo.purchasePrice ? mAvailableCounterPriceTextColor : mAvailableCounterLevelTextColor;
        }

        // Reset is public and can be called again to refresh the entry, and each call starts its
        // own coroutine.
        StartCoroutine(DelayRefresh());
    }

    /// <summary>
    /// Sets the new mark once at the end of the current frame and again 0.3 seconds later.
    /// </summary>
    private IEnumerator DelayRefresh()
    {
        yield return new WaitForEndOfFrame();
        SetNewMark();
        yield return new WaitForSeconds(0.3f);
        SetNewMark();
    }

    private void SetNewMark()
    {
        newMarkObject.SetActive(NewMarkManager.Instance.IsNew(NewMarkManager.NewIconMarkType.ShopWeapon, mShopWeaponId));
        // The exclamation mark is hidden on every refresh.
        exclamationMarkObject.SetActive(false);
    }

    public void OnButtonClick()
    {
        mParent.SelectShopWeapon(mShopWeaponId);
    }

}
