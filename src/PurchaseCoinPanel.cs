/*
 * Drives one coin-product button in the cash shop. Init stores the product id and the parent
 * popup. ResetText looks the product up through the global in-app purchasing object and fills the
 * image, coin, bonus and price texts. A click starts a purchase, and its success callback confirms
 * the parent popup. Texts also refresh on each enable, but they stay untouched until a product id
 * has been given.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PurchaseCoinPanel : MonoBehaviour
{
    public Image productImage;
    public Text coinText;
    public Text bonusCoinText;
    public Text cashPriceText;
    public GameObject topPickTagObject;
    protected Button purchaseButton;
    protected string UnityProductId;
    protected ProductInfo m_productInfo;
    protected BasePopup m_CashShopPopupPanel;

    protected virtual void Awake()
    {
        purchaseButton = GetComponent<Button>(); ;
        // Clicks go through the virtual OnPurchaseEvent, so subclasses can replace what a click
        // does.
        purchaseButton.onClick.AddListener(()=> OnPurchaseEvent()); ;
    }

    protected virtual void OnEnable()
    {
        ResetText();
    }

    protected virtual void OnDisable()
    {
    }
    
    /// <summary>
    /// The parent is stored as the base popup type. SuccessPurchase later calls OnConfirmEvent on
    /// it.
    /// </summary>
    public virtual void Init(string unityProductId, CashShopPopupPanel parentPopup)
    {
        m_CashShopPopupPanel = parentPopup;
        UnityProductId = unityProductId;
        ResetText();
        if(topPickTagObject != null)
        {
            // Only the product id "IAP5" shows the top-pick tag. The tag object is optional and is
            // skipped when unassigned.
            topPickTagObject.SetActive(unityProductId == "IAP5");
        }
    }

    protected virtual void ResetText()
    {
        if(string.IsNullOrEmpty(UnityProductId) == false)
        {
            m_productInfo = GlobalUi.Instance.unityInAppPurchasing.GetProduct(UnityProductId);
            productImage.sprite = m_productInfo.productSprite;
            coinText.text = m_productInfo.platinumCoinCount.ToString() + " " + GameData.Instance.texts["Coin"];
            // A bonus of zero or less leaves the text empty. A bonus of 50 gives "+ 50 " followed
            // by the localized BonusCoins text.
            bonusCoinText.text = m_productInfo.bonusPlatinumCoinCount <= 0 ? string.Empty : "+ " + m_productInfo.bonusPlatinumCoinCount.ToString() + " " + GameData.Instance.texts["BonusCoins"];
            cashPriceText.text = m_productInfo.priceText;
        }
    }

    protected virtual void OnPurchaseEvent()
    {
        // SuccessPurchase is passed as the success callback, and the second callback is null.
        GlobalUi.Instance.unityInAppPurchasing.PurchaseProduct(UnityProductId, SuccessPurchase, null);
    }

    public void SuccessPurchase()
    {
        m_CashShopPopupPanel.OnConfirmEvent();
    }
}
