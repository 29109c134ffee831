/*
 * Sells consumable store products through Unity IAP and grants their content once a receipt passes
 * local and server checks. Init builds a table keyed by Unity product id, registers each entry
 * with the purchasing builder and starts Unity Purchasing, whose OnInitialized callback fills in
 * store titles and prices. PurchaseProduct stores the chosen id and callbacks in fields, runs a
 * country-dependent chain of popups, and then BuyProductID starts the store purchase.
 * ProcessPurchase screens the receipt, keeps the transaction pending and starts a coroutine that
 * posts an encrypted packet to the receipt server. The server's answer reaches
 * ConfirmPendingPurchase, which grants content through ReceiveProduct and then closes the store
 * transaction. The fields hold one purchase at a time across these asynchronous steps.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using CodeStage.AntiCheat.ObscuredTypes;

public class UnityInAppPurchasing : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Invoked by ReceiveProduct after coins and items are granted and saved, and before the reward
	/// popup opens.
	/// </summary>
	private PurchaseSuccessEvent buyPurchaseProductIdSuccessCallback;	// 結帳成功後的回呼
	/// <summary>
	/// Handed to the reward popup or the weapon popup as its close action, then set to null so it
	/// belongs to a single purchase.
	/// </summary>
	private BasePopup.OnConfirmCallbackEvent purchaseSuccessPopupCloseCallback;	// 結帳成功提示視窗關閉後的回呼

	/// <summary>
	/// Set by PurchaseProduct. The parameterless popup callbacks and BuyProduct read it, so a later
	/// PurchaseProduct call replaces the id that a still-open popup chain will buy.
	/// </summary>
	private ObscuredString singlePurchaseProductId;
	/// <summary>
	/// These pending-purchase fields are filled in ProcessPurchase. ConnectServer reads them on
	/// every attempt, so each retry resends the same receipt data.
	/// </summary>
	private ObscuredString currentUnityProductId;
	private ObscuredString iapReceiptStore;
	private ObscuredString iapReceiptJson;
	/// <summary>
	/// Set only on Android from the inner payload. ConfirmPendingPurchase passes it and the
	/// signature to the analytics transaction call.
	/// </summary>
	private ObscuredString iapReceiptPayloadJson;
	private ObscuredString iapReceiptSignature;
	private ObscuredString iapTransactionId;
	private ObscuredString currentCurrencyCode;
	private ObscuredString currentLocalizedPrice;

	/// <summary>
	/// Set together with apple in OnInitialized. IsInitialized needs both to be non-null.
	/// </summary>
	private IStoreController controller = null;	// StoreController. 需於Class初始化之前實作已經定義好的functions. Unity Purchasing接管外部connectivity的interface.
	private IAppleExtensions apple = null;	// for iOS

	/// <summary>
	/// Set when a store purchase starts. It is cleared in ProcessPurchase, OnPurchaseFailed or
	/// OnTransactionsRestored, and while it is set BuyProductID ignores new requests.
	/// </summary>
	private bool isBuying = false;

	/// <summary>
	/// Built in Init. ProcessPurchase uses it for local receipt validation on Android and Apple
	/// platforms.
	/// </summary>
	private CrossPlatformValidator validator;
	/// <summary>
	/// Set at the start of Init. While it is true, Init returns at its first check.
	/// </summary>
	private bool isIAPInitializing = false;
	/// <summary>
	/// Maps each Unity product id to its ProductInfo. It stays null until Init runs.
	/// </summary>
	private Dictionary<string, ProductInfo> productInfoDict;
	/// <summary>
	/// Counts server attempts for the current receipt. ProcessPurchase resets it, and so does
	/// RetryConnectServer once its automatic attempts run out.
	/// </summary>
	private int connectHttpRequstTime = 0;
	private string singleSecondaryWeaponName;

	/// <summary>
	/// With a limit of 1, the first failed server call raises the counter to 1 and resends. The
	/// second raises it to 2 and shows the manual-retry popup instead.
	/// </summary>
	private const int k_ValidateReceiptRetryTimeLimit = 1;
	// The receipt server's address is this setting (environment variable), or the default, which points at this machine.
	private const string k_ValidateReceiptServerUrlSetting = "GAME_RECEIPT_SERVER_URL";
	private const string k_ValidateReceiptServerUrl = "http://127.0.0.1:47801/charge/confirm";

	// 可以獲得的白金幣數量
	private const int k_ProductID_IAP10Ultimate_PlatinumCoin = 70;
	private const int k_ProductID_IAP5Diego_PlatinumCoin = 20;
	private const int k_ProductID_IAP5Starter_PlatinumCoin = 30;
	private const int k_ProductID_IAP2Cobra_PlatinumCoin = 20;
	private const int k_ProductID_IAP3Killer_PlatinumCoin = 10;
	/// <summary>
	/// Public, unlike its neighbours. Init pairs this count with a literal 0 bonus for the fuel
	/// product.
	/// </summary>
	public const int k_ProductID_IAPUnlimitedFuel_PlatinumCoin = 5;
	private const int k_ProductID_IAP1_PlatinumCoin = 3;
	private const int k_ProductID_IAP5_PlatinumCoin = 15;
	private const int k_ProductID_IAP10_PlatinumCoin = 30;
	private const int k_ProductID_IAP20_PlatinumCoin = 60;
	private const int k_ProductID_IAP50_PlatinumCoin = 150;
	private const int k_ProductID_IAP100_PlatinumCoin = 300;

	// 可以額外獲得的白金幣數量
	private const int k_ProductID_IAP10Ultimate_BonusPlatinumCoin = 0;
	private const int k_ProductID_IAP5Diego_BonusPlatinumCoin = 0;
	private const int k_ProductID_IAP5Starter_BonusPlatinumCoin = 0;
	private const int k_ProductID_IAP2Cobra_BonusPlatinumCoin = 0;
	private const int k_ProductID_IAP3Killer_BonusPlatinumCoin = 0;
	private const int k_ProductID_IAP1_BonusPlatinumCoin = 0;
	/// <summary>
	/// A purchase grants count plus bonus. For example, IAP5 gives 15 + 2 = 17 coins in
	/// ReceiveProduct.
	/// </summary>
	private const int k_ProductID_IAP5_BonusPlatinumCoin = 2;
	private const int k_ProductID_IAP10_BonusPlatinumCoin = 5;
	private const int k_ProductID_IAP20_BonusPlatinumCoin = 12;
	private const int k_ProductID_IAP50_BonusPlatinumCoin = 60;
	private const int k_ProductID_IAP100_BonusPlatinumCoin = 280;

	/// <summary>
	/// ReceiveProduct adds this to total gold for the ultimate pack and reports the same amount in
	/// an economy event.
	/// </summary>
	public const int k_ProductID_IAP10Ultimate_BonusGold = 10000;

	// 用於loading畫面時的模擬商品價格
	private const float k_ProductID_IAP10Ultimate_SamplePrice = 9.99f;
	private const float k_ProductID_IAP5Diego_SamplePrice = 4.99f;
	private const float k_ProductID_IAP5Starter_SamplePrice = 4.99f;
	private const float k_ProductID_IAP2Cobra_SamplePrice = 1.99f;
	private const float k_ProductID_IAP3Killer_SamplePrice = 2.99f;
	private const float k_ProductID_IAPUnlimitedFuel_SamplePrice = 1.99f;
	private const float k_ProductID_IAP1_SamplePrice = 0.99f;
	private const float k_ProductID_IAP5_SamplePrice = 4.99f;
	private const float k_ProductID_IAP10_SamplePrice = 9.99f;
	private const float k_ProductID_IAP20_SamplePrice = 19.99f;
	private const float k_ProductID_IAP50_SamplePrice = 49.99f;
	private const float k_ProductID_IAP100_SamplePrice = 99.99f;

	// Unity Product ID
	public const string k_UnityProductID_IAP10Ultimate = "IAP10Ultimate";	// bonus 1万gold + helmet
	public const string k_UnityProductID_IAP5Diego = "IAP5Diego";	// helmet + weapon
	public const string k_UnityProductID_IAP5Starter = "IAP5Starter";	// 頭盔
	public const string k_UnityProductID_IAP2Cobra = "IAP2Cobra";	// 頭盔
	public const string k_UnityProductID_IAP3Killer = "IAP3Killer";	// weapon + helmet
	public const string k_UnityProductID_IAPUnlimitedFuel = "IAPUnlimitedFuel";	// unlimited fuel
	const string k_UnityProductID_IAP1 = "IAP1";
	public const string k_UnityProductID_IAP5 = "IAP5";	// bonus 2 coin
	const string k_UnityProductID_IAP10 = "IAP10";
	const string k_UnityProductID_IAP20 = "IAP20";
	const string k_UnityProductID_IAP50 = "IAP50";
	const string k_UnityProductID_IAP100 = "IAP100";

    /// <summary>
    /// Each Google Play id is registered under GooglePlay.Name in Init's IDs mapping.
    /// </summary>
    private const string preageProductID_IAP10Ultimate = "com.belsalin.evilfactory.iap_ultimatepack";	// bonus 1万gold + helmet
	private const string preageProductID_IAP5Diego = "com.belsalin.evilfactory.iap_diegopack";	// helmet + weapon
	private const string preageProductID_IAP5Starter = "com.belsalin.evilfactory.iap_starterpack";	// 頭盔
	private const string preageProductID_IAP2Cobra = "com.belsalin.evilfactory.iap_cobrapack";	// 頭盔
	private const string preageProductID_IAP3Killer = "com.belsalin.evilfactory.iap3pack";	// weapon + helmet
	private const string preageProductID_IAPUnlimitedFuel = "com.belsalin.evilfactory.iap_unlimitedfuel";	// unlimited fuel
	private const string preageProductID_IAP1 = "com.belsalin.evilfactory.iap1";
	private const string preageProductID_IAP5 = "com.belsalin.evilfactory.iap5";	// bonus 2 coin
	private const string preageProductID_IAP10 = "com.belsalin.evilfactory.iap10";	// bonus 5 coin
	private const string preageProductID_IAP20 = "com.belsalin.evilfactory.iap20";	// bonus 12 coin
	private const string preageProductID_IAP50 = "com.belsalin.evilfactory.iap50";	// bonus 60 coin
	private const string preageProductID_IAP100 = "com.belsalin.evilfactory.iap100";	// bonus 280 coin

	/// <summary>
	/// Each App Store id is registered under AppleAppStore.Name. Every one has the same value as
	/// its Google Play counterpart above.
	/// </summary>
	private const string appStoreProductID_IAP10Ultimate = "com.belsalin.evilfactory.iap_ultimatepack";
	private const string appStoreProductID_IAP5Diego = "com.belsalin.evilfactory.iap_diegopack";
	private const string appStoreProductID_IAP5Starter = "com.belsalin.evilfactory.iap_starterpack";
	private const string appStoreProductID_IAP2Cobra = "com.belsalin.evilfactory.iap_cobrapack";
	private const string appStoreProductID_IAP3Killer = "com.belsalin.evilfactory.iap3pack";
	private const string appStoreProductID_IAPUnlimitedFuel = "com.belsalin.evilfactory.iap_unlimitedfuel";
	private const string appStoreProductID_IAP1 = "com.belsalin.evilfactory.iap1";
	private const string appStoreProductID_IAP5 = "com.belsalin.evilfactory.iap5";
	private const string appStoreProductID_IAP10 = "com.belsalin.evilfactory.iap10";
	private const string appStoreProductID_IAP20 = "com.belsalin.evilfactory.iap20";
	private const string appStoreProductID_IAP50 = "com.belsalin.evilfactory.iap50";
	private const string appStoreProductID_IAP100 = "com.belsalin.evilfactory.iap100";

	// 查看當前使used plugin，及裝置是否支援initialize
	private bool IsInitialized()
	{
		// Both references are assigned only in OnInitialized. This is therefore true only after
		// Unity Purchasing has reported success.
		return controller != null && apple != null;
	}

	/// <summary>
	/// 建立商品清單並初始化Unity Purchasing
	/// </summary>
	public void Init()
	{
		// Keeps a second call from building the table again and starting a second Unity Purchasing
		// initialization.
		if (isIAPInitializing)
		{
			return;
		}

		isIAPInitializing = true;

		// 是否已經initialize
		if (IsInitialized())
		{
			// Once initialized, the existing table, controller and validator are kept.
			return;
		}
		/* 因為iOS無法從export自動通過price，因此改為Init取得price */
		{
			// Google Play product id, App Store product id
			int iconIndex = 0;
			// Entries are added in a fixed order and each takes the next icon from
			// cashProductIconArray, so icon i belongs to the i-th Add. Reordering the Add calls
			// reorders the icons.
			productInfoDict = new Dictionary<string, ProductInfo>();
			productInfoDict.Add(k_UnityProductID_IAP10Ultimate, new ProductInfo(GlobalUi.Instance.cashProductIconArray[iconIndex++], //ultimatepack
			                                                                    preageProductID_IAP10Ultimate, appStoreProductID_IAP10Ultimate, k_ProductID_IAP10Ultimate_PlatinumCoin, k_ProductID_IAP10Ultimate_BonusPlatinumCoin, k_ProductID_IAP10Ultimate_SamplePrice));
			productInfoDict.Add(k_UnityProductID_IAP5Diego, new ProductInfo(GlobalUi.Instance.cashProductIconArray[iconIndex++], //diegopack
			                                                                preageProductID_IAP5Diego, appStoreProductID_IAP5Diego, k_ProductID_IAP5Diego_PlatinumCoin, k_ProductID_IAP5Diego_BonusPlatinumCoin, k_ProductID_IAP5Diego_SamplePrice));
			productInfoDict.Add(k_UnityProductID_IAP5Starter, new ProductInfo(GlobalUi.Instance.cashProductIconArray[iconIndex++], //starterpack
			                                                                  preageProductID_IAP5Starter, appStoreProductID_IAP5Starter, k_ProductID_IAP5Starter_PlatinumCoin, k_ProductID_IAP5Starter_BonusPlatinumCoin, k_ProductID_IAP5Starter_SamplePrice));
			productInfoDict.Add(k_UnityProductID_IAP2Cobra, new ProductInfo(GlobalUi.Instance.cashProductIconArray[iconIndex++], //cobra
			                                                                  preageProductID_IAP2Cobra, appStoreProductID_IAP2Cobra, k_ProductID_IAP2Cobra_PlatinumCoin, k_ProductID_IAP2Cobra_BonusPlatinumCoin, k_ProductID_IAP2Cobra_SamplePrice));
			productInfoDict.Add(k_UnityProductID_IAP3Killer, new ProductInfo(GlobalUi.Instance.cashProductIconArray[iconIndex++], //killer
			                                                                 preageProductID_IAP3Killer, appStoreProductID_IAP3Killer, k_ProductID_IAP3Killer_PlatinumCoin, k_ProductID_IAP3Killer_BonusPlatinumCoin, k_ProductID_IAP3Killer_SamplePrice));
			// There is no bonus constant for fuel, so its bonus coin count is a literal 0.
			productInfoDict.Add(k_UnityProductID_IAPUnlimitedFuel, new ProductInfo(GlobalUi.Instance.cashProductIconArray[iconIndex++], //unlimitedfuel
			                                                                       preageProductID_IAPUnlimitedFuel, appStoreProductID_IAPUnlimitedFuel, k_ProductID_IAPUnlimitedFuel_PlatinumCoin, 0, k_ProductID_IAPUnlimitedFuel_SamplePrice));
			productInfoDict.Add(k_UnityProductID_IAP1, new ProductInfo(GlobalUi.Instance.cashProductIconArray[iconIndex++], //iap1pack
			                                                                  preageProductID_IAP1, appStoreProductID_IAP1, k_ProductID_IAP1_PlatinumCoin, k_ProductID_IAP1_BonusPlatinumCoin, k_ProductID_IAP1_SamplePrice));
			productInfoDict.Add(k_UnityProductID_IAP5, new ProductInfo(GlobalUi.Instance.cashProductIconArray[iconIndex++], //iap5
			                                                           preageProductID_IAP5, appStoreProductID_IAP5, k_ProductID_IAP5_PlatinumCoin, k_ProductID_IAP5_BonusPlatinumCoin, k_ProductID_IAP5_SamplePrice));

			productInfoDict.Add(k_UnityProductID_IAP10, new ProductInfo(GlobalUi.Instance.cashProductIconArray[iconIndex++], //iap10
			                                                            preageProductID_IAP10, appStoreProductID_IAP10, k_ProductID_IAP10_PlatinumCoin, k_ProductID_IAP10_BonusPlatinumCoin, k_ProductID_IAP10_SamplePrice));
			productInfoDict.Add(k_UnityProductID_IAP20, new ProductInfo(GlobalUi.Instance.cashProductIconArray[iconIndex++], //iap20
			                                                            preageProductID_IAP20, appStoreProductID_IAP20, k_ProductID_IAP20_PlatinumCoin, k_ProductID_IAP20_BonusPlatinumCoin, k_ProductID_IAP20_SamplePrice));

			// This only logs the mismatch and initialization goes on.
			if (GlobalUi.Instance.cashProductIconArray.Length != productInfoDict.Count)
			{
				Debug.LogError("CashProduction Icon Count: " + GlobalUi.Instance.cashProductIconArray.Length + ", CashProduct Count" + productInfoDict.Count);
			}
		}

		// The standard module picks the store implementation for the running platform. The builder
		// collects the product definitions handed to UnityPurchasing.Initialize.
		var module = StandardPurchasingModule.Instance();
		var builder = ConfigurationBuilder.Instance(module);

		// Add Product by adding products individually or via initializing this instance with an IDs object associating id's
		// with store-specific strings. Note that product ID's here should match those in the GooglePlay Developer Console
		// as well as on the App Store Connect price tiers.
		foreach (var product in productInfoDict)
		{
			// define the type for the product
			builder.AddProduct(product.Key, ProductType.Consumable, new IDs
			{
				{ product.Value.googlePlayProductId, GooglePlay.Name },
				{ product.Value.appStoreProductId, AppleAppStore.Name }
			});
		}

		// Built from the tangle data and the app identifier. A receipt that fails these checks
		// makes Validate throw IAPSecurityException in ProcessPurchase.
		this.validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

		// Fetch the localized product data, and call:
		// OnInitialized, or
		// OnInitializeFailed with InitializationFailureReason.NoProductsAvailable or InitializationFailureReason.AppNotKnown
		UnityPurchasing.Initialize(this, builder);
	}



	/// <summary>
	/// 取得所有商品資訊
	/// </summary>
	/// <returns>The products.</returns>
	public Dictionary<string, ProductInfo> GetProducts()
	{
		// Returns the live dictionary, so callers see the titles and prices that OnInitialized
		// writes later.
		return productInfoDict;
	}
	
	/// <summary>
	/// 取得指定商品資訊，若不存在則回傳null
	/// </summary>
	/// <param name="unityProductId">Unity product identifier.</param>
	public ProductInfo GetProduct(string unityProductId)
	{
		// An unknown id is logged and gives null, so callers must check the result before use.
		if (!productInfoDict.ContainsKey(unityProductId))
		{
			Debug.LogError("ProductId is not exist : " + unityProductId);
			return null;
		}
		
		return productInfoDict[unityProductId];
	}

	/// <summary>
	/// Called when Unity IAP is ready to make purchases.
	/// 整理可結帳的商品名稱與價格
	/// </summary>
	/// <param name="controller">Controller.</param>
	/// <param name="extensions">Extensions.</param>
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Overall Purchasing system, configured with products for this application.
		this.controller = controller;

		// 在OnInitialized時才為extensions取得apple後臺的固定格式
		this.apple = extensions.GetExtension<IAppleExtensions>();
		// Deferred (Ask to Buy) purchases are only logged here. Their later result arrives through
		// ProcessPurchase or OnPurchaseFailed.
		this.apple.RegisterPurchaseDeferredListener(OnDeferred);

		// Assigning fields of the dictionary's values does not change the dictionary itself, so
		// this works while enumerating it. The assignment compiling also shows ProductInfo is a
		// class.
		foreach (var product in productInfoDict)
		{
			var pdtId = product.Key;
			var pdt = controller.products.WithID(pdtId);

			productInfoDict[pdtId].title = pdt.metadata.localizedTitle;

			productInfoDict[pdtId].priceText = pdt.metadata.localizedPriceString;
		}
	}

	void OnDeferred(Product item)
	{
		Debug.Log("[IAP] Purchase deferred: " + item.definition.id);
	}

	/// <summary>
	/// 結帳失敗的一些處理思路
	/// </summary>
	/// <param name="error">Error.</param>
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("[IAP] Billing failed to initialize! : " + error);
		// Failure reasons not listed in this switch are only logged and show no popup.
		switch (error)
		{
		case InitializationFailureReason.AppNotKnown:
			Debug.Log("[IAP] Is your App correctly uploaded on the relevant publisher console?");
			GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(GameData.Instance.texts["Popup_InitBillingSystemFail"] + "\n" + "Failure reason: App Not Known", true);
			break;
		case InitializationFailureReason.PurchasingUnavailable:
			Debug.Log("[IAP] Billing disabled!");
			GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(GameData.Instance.texts["Popup_PurchasingUnavailable"], true);
			break;
		case InitializationFailureReason.NoProductsAvailable:
			Debug.Log("[IAP] No products available for purchase!");
			GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(GameData.Instance.texts["Popup_InitBillingSystemFail"] + "\n" + "Failure reason: No Products Available", true);
			break;
		}
	}

	private void BuyProductID(ObscuredString unityProductId)
	{
		// A second request during a running purchase is dropped without any popup.
		if (isBuying)
		{
			return;
		}

		// If Purchasing has been initialized ...
		if (IsInitialized())
		{
			// ... look up the Product reference with the general product identifier and the Purchasing
			// system's products collection.
			Product product = controller.products.WithID(unityProductId);

			// If the look up found a product for this device's store and that product is ready to be sold ...
			if (product != null && product.availableToPurchase)
			{
				// Set before InitiatePurchase so that the store's result callbacks are the ones
				// that clear it.
				isBuying = true;

				GlobalUi.Instance.globalPopup.ShowLoadingPopup(GameData.Instance.texts["Popup_Loading"]);

				// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
				controller.InitiatePurchase(product);
			}
			else
			{
				Debug.Log("[IAP] BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");

				// If the NTP time offset was never obtained or the device reports no reachability,
				// the failure is shown as a network error. Otherwise it is shown as a purchase
				// failure.
				long? time = UnbiasedTime.Instance.ntpTimeOffset;
				if (!time.HasValue || (Application.internetReachability == NetworkReachability.NotReachable))
                {
					GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(GameData.Instance.texts["Popup_NetworkError"], true);
				}
                else
                {
					GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(GameData.Instance.texts["Popup_PurchasingFail"], true);
				}
			}
		}
		// Otherwise ...
		else
		{
			Debug.Log("[IAP] BuyProductID FAIL. Not initialized.");

			// The popup's confirm action calls Init again.
			GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(GameData.Instance.texts["Popup_NetworkError"], true, delegate {

				Init();

			});
		}
	}

	/// <summary>
	/// 結帳及獲得一般bundle的結帳流程也整合，包括驗證，完成，或拿回消費性商品的流程
	/// </summary>
	/// <returns>The purchase.</returns>
	/// <param name="args">Arguments.</param>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		var pdt = args.purchasedProduct;
		// The store flow has returned, so the busy flag and the store loading popup are cleared.
		// The coroutine later opens its own loading popup.
		isBuying = false;

		GlobalUi.Instance.globalPopup.CloseLoadingPopup();
		// Each new receipt starts with a fresh retry count.
		connectHttpRequstTime = 0;

		// Local validation is available for GooglePlay(Android) and Apple stores(iOS)
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			try
			{	
				// The receipts in the result are only iterated. The deciding outcome is whether
				// Validate throws.
				var result = validator.Validate(pdt.receipt);
				foreach (IPurchaseReceipt productReceipt in result)
				{
					GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
					if (null != google)
					{
						// 不須在Receipt取出productID, purchaseToken, purchaseState, purchaseDate, initiateDate，於google要request的時候已包含在receipt內
					}

					AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;
					if (null != apple)
					{
					}
				}
			}
			catch (IAPSecurityException)
			{
				Debug.Log("[IAP] Invalid receipt, not unlocking content.");
				Global.Instance.BillingHackDetected();
				// Returning Complete closes the transaction with the store without granting
				// anything, so the store will not deliver this receipt again.
				return PurchaseProcessingResult.Complete;
			}
		}

		// For iOS:
		// should use appreceipt, but unity3d-iapreceipt in iOS 11.0 is under development
		var googlePlayReceiptStore = "";
		var googlePlayReceiptPayload = "";
		var googlePlayReceiptPayloadJson = "";
		var googlePlayReceiptPayloadSignature = "";
		bool googlePlayIsErrorReceipt = false;

		// The receipt is expected to be JSON with Store and Payload keys. On Android the Payload
		// string is itself JSON holding json and signature, and the code unpacks it a second time.
		if (!string.IsNullOrEmpty(pdt.receipt))
		{
			Dictionary<string, string> jsonData1 = new Dictionary<string, string>();
			Dictionary<string, string> jsonData2 = new Dictionary<string, string>();

			jsonData1 = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(pdt.receipt);
			if (jsonData1.ContainsKey("Store") && jsonData1.ContainsKey("Payload"))
			{
				googlePlayReceiptStore = jsonData1["Store"];
				googlePlayReceiptPayload = jsonData1["Payload"];

				if (Application.platform == RuntimePlatform.Android) {
					jsonData2 = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(googlePlayReceiptPayload);

					if (jsonData2.ContainsKey("json") && jsonData2.ContainsKey("signature"))
					{
						googlePlayReceiptPayloadJson = jsonData2["json"];
						googlePlayReceiptPayloadSignature = jsonData2["signature"];
					}
				}
			}
			else
			{
				// A receipt without Store or Payload, or an empty receipt, is treated as broken.
				googlePlayIsErrorReceipt = true;
			}
		}
		else
		{
			googlePlayIsErrorReceipt = true;
		}

		// when the receipt is broken or invalid
		if (googlePlayIsErrorReceipt) {
			Debug.Log("[IAP] Invalid receipt.");
			Global.Instance.BillingHackDetected();
			// Closed as Complete, like a receipt that fails validation, so nothing is granted.
			return PurchaseProcessingResult.Complete;
		}

		// google避免使用錯誤Receipt重新註冊購買, 這邊再確認一次
		if (Global.Instance.ContainReceiptTransaction(pdt.transactionID))
		{
			// A transaction id already in the saved list means this receipt was granted before.
			// The transaction is closed without granting again.
			Debug.Log("[IAP] Some joker tried to reuse a consumable receipt, not unlocking content.");
			Global.Instance.BillingHackDetected();

			return PurchaseProcessingResult.Complete;
		}

		// These fields carry the receipt across the coroutine, its retries and
		// ConfirmPendingPurchase.
		currentUnityProductId = pdt.definition.id;
		iapReceiptStore = googlePlayReceiptStore;
		iapReceiptPayloadJson = googlePlayReceiptPayloadJson;
		iapReceiptJson = googlePlayReceiptPayload;
		iapReceiptSignature = googlePlayReceiptPayloadSignature;
		iapTransactionId = pdt.transactionID;
		currentCurrencyCode = pdt.metadata.isoCurrencyCode;
		currentLocalizedPrice = pdt.metadata.localizedPrice.ToString();

		ConnectServer();

		// Pending leaves the transaction open at the store until controller.ConfirmPendingPurchase
		// is called. If that never happens, Unity IAP delivers the purchase again on a later
		// start.
		return PurchaseProcessingResult.Pending;
	}

	private void ConnectServer()
	{
		// Each call starts a new coroutine with the current field values, which is how retries
		// resend the same data.
		StartCoroutine(ValidateReceiptServer(currentUnityProductId, iapReceiptStore, iapReceiptJson,
		                                     iapTransactionId, currentCurrencyCode, currentLocalizedPrice));
	}

	public IEnumerator ValidateReceiptServer(ObscuredString unityProductId, ObscuredString storeId,
			ObscuredString payload, ObscuredString transactionId, ObscuredString currencyCode, ObscuredString localizedPrice)
	{
		// Both branches give the same string as Global.Instance.userId, since the device id is
		// chosen only when it equals that value.
		string userId = !Global.Instance.userId.Equals(SystemInfo.deviceUniqueIdentifier) ? Global.Instance.userId : SystemInfo.deviceUniqueIdentifier;

		Dictionary<string, string> postData = new Dictionary<string, string>();
		// The ObscuredString arguments are turned into plain strings as they are added to this
		// body.
		postData.Add("player_id", SystemInfo.deviceUniqueIdentifier);
		postData.Add("alt_player_id", userId);
		postData.Add("client_version", Utils.GetVersionInfoString(true));
		postData.Add("device_id", SystemInfo.deviceUniqueIdentifier);
		postData.Add("device_model", SystemInfo.deviceModel);
		postData.Add("store_id", storeId);
		postData.Add("currency_code", currencyCode);
		postData.Add("localized_price", localizedPrice);
		postData.Add("transaction_id", transactionId);
		postData.Add("receipt", payload);

		// This loading popup stays open until the coroutine reaches a verdict, or until the
		// retries run out.
		GlobalUi.Instance.globalPopup.ShowLoadingPopup(GameData.Instance.texts["Popup_Loading"]);

		string packet = Newtonsoft.Json.JsonConvert.SerializeObject(postData);
		// The body goes out as AES-encrypted JSON in one form field named packet. The server
		// answers in the same encrypted-packet form.
		string encryptedPacket = Utils.AES128Encrypt(packet);

		// An empty or missing environment value falls back to the default address constant.
		string url = Environment.GetEnvironmentVariable(k_ValidateReceiptServerUrlSetting);
		url = string.IsNullOrEmpty(url) ? k_ValidateReceiptServerUrl : url;
		var form = new WWWForm();
		form.AddField("packet", encryptedPacket);

		var headers = form.headers;
		var rawData = form.data;
		// The extra header is added to a copy of the form headers. The body itself is the form's
		// raw data.
		headers.Add("app", "evilfactory");

		using (WWW www = new WWW(url, rawData, headers))
		{
			// Suspends the coroutine until the request finishes or fails.
			yield return www;

			//if Server error
			if (!www.isDone || !string.IsNullOrEmpty(www.error))
			{
				if (!string.IsNullOrEmpty(www.error))
				{
					Debug.Log("Server error. Error messages: " + www.text);
				}

				if (!string.IsNullOrEmpty(www.text))
				{
					// Only a body shaped like {"error":{"status":"400"}} counts as a server
					// rejection. Any other body, or no body, leads to a retry.
					Dictionary<string, Dictionary<string, string>> errorCodeJson = new Dictionary<string, Dictionary<string, string>>(); ;
					Dictionary<string, string> errorJson = new Dictionary<string, string>();

					int status = 0;
					errorCodeJson = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(www.text);

					if (errorCodeJson.ContainsKey("error"))
					{
						errorJson = errorCodeJson["error"];
						if (errorJson.ContainsKey("status"))
						{
							// A status that is not numeric leaves status at 0, so the code falls
							// through to the retry.
							int.TryParse(errorJson["status"], out status);

							if (status == 400)
							{
								GlobalUi.Instance.globalPopup.CloseLoadingPopup();
								Debug.Log("Validate fail! code: " + status);

								UnityAnalytics.Instance.CustomEvent("Hacker_Billing");

								// A rejection is passed on with isSuccess false. The store
								// transaction is then closed without granting content.
								ConfirmPendingPurchase(unityProductId, false);

								yield break;
							}
						}
					}
				}

				// Transport and server errors other than a 400 rejection all end up here.
				RetryConnectServer();
			}
			else
			{
				string text = www.text;
				bool parsingError = false;

				Dictionary<string, string> jsonData = new Dictionary<string, string>();

				jsonData = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(text);

				// On success the body must be {"packet": ...}. Its decrypted JSON must contain
				// transaction_id, and that id must equal the one that was sent.
				if (jsonData.ContainsKey("packet"))
				{
					string decryptedPacket = Utils.AES128Decrypt(jsonData["packet"]);

					Dictionary<string, string> receiptData = new Dictionary<string, string>();
					receiptData = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(decryptedPacket);

					if (receiptData.ContainsKey("transaction_id"))
					{
						string transationId = receiptData["transaction_id"];

						// A mismatched id is handled like a 400 rejection. The purchase is
						// confirmed with the store but nothing is granted.
						if (!transactionId.Equals((ObscuredString)transationId))
						{
							Debug.Log("TransactionId error!");
							GlobalUi.Instance.globalPopup.CloseLoadingPopup();

							UnityAnalytics.Instance.CustomEvent("Hacker_Billing");

							ConfirmPendingPurchase(unityProductId, false);

							yield break;
						}
					}
					else
					{
						// A missing transaction_id or packet key counts as a parsing error and
						// leads to a retry rather than a rejection.
						parsingError = true;
					}
				}
				else
				{
					parsingError = true;
				}

				if (parsingError)
				{
					Debug.Log("Data parsing error!");
					RetryConnectServer();
				}
				else
				{
					GlobalUi.Instance.globalPopup.CloseLoadingPopup();
					// Only this path confirms with isSuccess true.
					ConfirmPendingPurchase(unityProductId, true);
				}
			}
		}
	}

	void RetryConnectServer() {
		// Trace with a limit of 1: the first failure gives count 1 and an automatic resend, and
		// the second gives count 2 and the popup.
		connectHttpRequstTime++;

		if (connectHttpRequstTime <= k_ValidateReceiptRetryTimeLimit)
		{
			ConnectServer();
		}
		else
		{
			GlobalUi.Instance.globalPopup.CloseLoadingPopup();
			// Resetting the count here means that after the player taps retry, one more automatic
			// resend is allowed before the popup returns.
			connectHttpRequstTime = 0;
			GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(GameData.Instance.texts["Popup_ReceiptServerConnectError"], false, () =>
			{
				ConnectServer();
			});
		}
	}

	/// <summary>
	/// 伺服器驗證收據後，發送商品並完成交易
	/// </summary>
	/// <param name="unityProductId">Unity product identifier.</param>
	/// <param name="isSuccess">伺服器是否驗證成功</param>
	private void ConfirmPendingPurchase(ObscuredString unityProductId, bool isSuccess)
	{
		// Returning here leaves the store transaction pending.
		if (!IsInitialized())
		{
			Debug.Log("[IAP] IAP are not initialized.");
			return;
		}

		// 取得目標商品
		Product product = controller.products.WithID(unityProductId);

		// 若為已登錄的商品
		if (product != null)
		{
			// An unrecognized product is reported but not confirmed, so its transaction stays
			// pending.
			if (productInfoDict.ContainsKey(product.definition.id))
			{
				if (isSuccess)
				{
					// The transaction id is recorded and saved before content is granted. A
					// redelivered receipt is then caught by the duplicate check in
					// ProcessPurchase.
					Global.Instance.AddReceiptTransaction(product.transactionID);
					Global.Instance.SaveReceiptTransactionList();

					ReceiveProduct(product.definition.id);

					// Purchase Event
					GlobalUi.Instance.spectrum.PurchaseEvent(product.transactionID, product.definition.id);

					// Same sum as in ReceiveProduct. For example, IAP20 reports 60 + 12 = 72 paid
					// coins.
					ObscuredInt coinAmount = productInfoDict[product.definition.id].platinumCoinCount + productInfoDict[product.definition.id].bonusPlatinumCoinCount;
					if (coinAmount > 0)
					{
						GlobalUi.Instance.spectrum.EconomySourceEvent("shop", "in_app_purchase", product.definition.id, "blue_coin_paid", coinAmount, Global.Instance.cashCoin);
					}

					// Revenue is reported in the store's localized price and currency for this
					// product.
					GlobalUi.Instance.adjustSdk.TrackRevenueEvent((double)product.metadata.localizedPrice, product.metadata.isoCurrencyCode);

					if (Application.platform == RuntimePlatform.Android) {
						// Empty receipt fields are sent as null rather than empty strings.
						string verifyReceipt = null;
						string verifySignature = null;
						if (!string.IsNullOrEmpty(iapReceiptPayloadJson))
                        {
							verifyReceipt = iapReceiptPayloadJson;
						}
						if (!string.IsNullOrEmpty(iapReceiptSignature))
						{
							verifySignature = iapReceiptSignature;
						}

						UnityAnalytics.Instance.Transaction(product.definition.id, product.metadata.localizedPrice,
														product.metadata.isoCurrencyCode, verifyReceipt, verifySignature);
					} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
						// On iOS the outer Payload string is sent as the receipt, with no
						// signature.
						UnityAnalytics.Instance.Transaction(product.definition.id, product.metadata.localizedPrice, product.metadata.isoCurrencyCode, iapReceiptJson, null);
					}
				}

				// Reached both on success and on a server rejection, so a rejected receipt is
				// closed without any grant.
				controller.ConfirmPendingPurchase(product);
			}
			// For unrecognized product
			else
			{
				Debug.Log(string.Format("[IAP] ProcessPurchase: FAIL. Unrecognized product: '{0}'", product.definition.id));

				GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(GameData.Instance.texts["Popup_PurchasingFail"] + "\n" + "Unrecognized product:" + product.definition.id, true);
			}
		}
		else
		{
			Debug.Log("[IAP] product with " + unityProductId + " is null.");
			GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(GameData.Instance.texts["Popup_PurchasingFail"] + "\n" + "Product: null", true);
		}
	}

	/// <summary>
	/// 結帳失敗時，商店回報的錯誤
	/// </summary>
	/// <param name="item">The product.</param>
	/// <param name="failureReason">Failure reason.</param>
	public void OnPurchaseFailed(Product item, PurchaseFailureReason failureReason)
	{
		// A consumable product has failed purchase.

		Debug.Log("[IAP] Purchase failed: " + item.definition.id);
		Debug.Log("[IAP] " + failureReason);

		// The store has finished with this attempt, so new purchases are allowed again.
		isBuying = false;

		GlobalUi.Instance.globalPopup.CloseLoadingPopup();

		// A cancellation by the player closes the loading popup and shows nothing else.
		if (failureReason == PurchaseFailureReason.UserCancelled)
		{
			return;
		}

		// The same network-or-purchase split as in BuyProductID.
		long? time = UnbiasedTime.Instance.ntpTimeOffset;
		if (!time.HasValue || (Application.internetReachability == NetworkReachability.NotReachable))
		{
			GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(GameData.Instance.texts["Popup_NetworkError"], true);
		}
		else
		{
			GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(GameData.Instance.texts["Popup_PurchasingFail"], true);
		}
	}

	/// <summary>
	/// iOS恢復以前買過的商品
	/// </summary>
	public void RestorePurchases()
	{
		if (!IsInitialized())
		{
			Debug.Log("[IAP] RestorePurchases FAIL. Not initialized.");
			GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(GameData.Instance.texts["Popup_InitBillingSystemFail"] + "\n" + "Failure reason: Not initialized.", true, delegate
			{
				Init();
			});
			return;
		}

		// Restoring is started only on Apple platforms. On others it is only logged.
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			Debug.Log("[IAP] RestorePurchases started ...");
			apple.RestoreTransactions(OnTransactionsRestored);
		}
		else
		{
			Debug.Log("[IAP] RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	void OnTransactionsRestored(bool success)
	{
		Debug.Log("[IAP] Transactions restored. result : " + success);
		// Clears the busy flag and the loading popup whether or not the restore succeeded.
		isBuying = false;

		GlobalUi.Instance.globalPopup.CloseLoadingPopup();
	}

	/// <summary>
	/// 購買商品的進入點，依國家顯示年齡或確認視窗後再進行購買
	/// </summary>
	/// <param name="unityProductId">Unity product identifier.</param>
	/// <param name="purchaseSuccessCallback">Purchase success callback.</param>
	public void PurchaseProduct(ObscuredString unityProductId, PurchaseSuccessEvent purchaseSuccessCallback, BasePopup.OnConfirmCallbackEvent purchaseSuccessPopupCloseCallback = null)
	{
		// Stored in fields because the popup chain passes parameterless callbacks. The product id
		// and callbacks are read later by BuyProduct and ReceiveProduct.
		singlePurchaseProductId = unityProductId;
		buyPurchaseProductIdSuccessCallback = purchaseSuccessCallback;
		this.purchaseSuccessPopupCloseCallback = purchaseSuccessPopupCloseCallback;

		// The route depends on the country code. JP goes through an age check unless one was
		// passed before, DE and KR get a confirm popup, and all others buy directly.
		switch (Utils.GetCountryCode())
		{
		case "JP":
			// checkUnderAge is set to true in CheckAgeAndShowRelatedPopup once an age of 20 or
			// more is confirmed, and then saved.
			if (Global.Instance.checkUnderAge)
			{
				ShowPurchaseProductPopup();
			}
			else
			{
				ShowCheckAgePopupPanel();
			}
			break;
		case "DE":
		case "KR":
			ShowConfirmPurchasePopup();
			break;
		default:
			BuyProduct();
			break;
		}
	}

	void ShowCheckAgePopupPanel()
	{
		// The age input popup continues to ShowConfirmAgePopup.
		GlobalUi.Instance.globalPopup.ShowCheckAgePopupPanel(ShowConfirmAgePopup);
	}

	void ShowConfirmAgePopup()
	{
		// Confirming leads to the age check, while the second action goes back to the age input.
		GlobalUi.Instance.globalPopup.ShowConfirmAgePopupPanel(CheckAgeAndShowRelatedPopup, ShowCheckAgePopupPanel);
	}

	void CheckAgeAndShowRelatedPopup()
	{
		// An age of 20 or more is remembered, so later JP purchases skip the age popups. For
		// example, age 19 leads to the parent-consent popup on every purchase.
		if (Global.Instance.age >= 20)
		{
			Global.Instance.checkUnderAge = true;
			Global.Instance.SaveResources();
			ShowPurchaseProductPopup();
		}
		else
		{
			ShowParentAgreePopup();
		}
	}

	void ShowParentAgreePopup()
	{
		// Consent continues to the purchase popup, while declining goes back to the age input.
		GlobalUi.Instance.globalPopup.ShowParentAgreePopupPanel(singlePurchaseProductId, ShowPurchaseProductPopup, ShowCheckAgePopupPanel);
	}

	void ShowPurchaseProductPopup()
	{
		// The product popup leads on to the final confirm popup.
		GlobalUi.Instance.globalPopup.ShowPurchaseProductPopupPanel(singlePurchaseProductId, ShowConfirmPurchasePopup);
	}

	void ShowConfirmPurchasePopup()
	{
		// Confirming calls BuyProduct, which buys the stored id.
		GlobalUi.Instance.globalPopup.ShowConfirmPurchasePopupPanel(singlePurchaseProductId, BuyProduct);
	}

	void BuyProduct()
	{
		{
			BuyProductID(singlePurchaseProductId);
		}
	}

	void ReceiveProduct(ObscuredString unityProductId)
	{
		// Coins are granted only when count plus bonus is above zero.
		ObscuredInt cashAmount = productInfoDict[unityProductId].platinumCoinCount + productInfoDict[unityProductId].bonusPlatinumCoinCount;
		if (cashAmount > 0)
		{
			Global.Instance.IncreaseCashCoin(cashAmount);
		}

		// Packs with items grant them in addition to coins. Weapon packs also save the weapon
		// list.
		switch ((string)unityProductId)
		{
		case k_UnityProductID_IAPUnlimitedFuel:
			Global.Instance.SetUnlimitedFuel();
			break;
		case k_UnityProductID_IAP5Starter:
			Global.Instance.ReceiveSpecialPackHelmet("Rookie");
			break;
		case k_UnityProductID_IAP2Cobra:
			Global.Instance.ReceiveSpecialPackHelmet("WhiteTiger");
			break;
		case k_UnityProductID_IAP3Killer:
			Global.Instance.ReceiveSpecialPackHelmet("KillerMask");
			Global.Instance.AddWeapon("KillerSaw", false);
			Global.Instance.SaveWeapons();
			break;
		case k_UnityProductID_IAP5Diego:
			Global.Instance.ReceiveSpecialPackHelmet("Asuka");
			Global.Instance.AddWeapon("BounceCannon", false);
			Global.Instance.SaveWeapons();
			break;
		case k_UnityProductID_IAP10Ultimate:
			Global.Instance.IncreaseTotalGold(k_ProductID_IAP10Ultimate_BonusGold);
			Global.Instance.ReceiveSpecialPackHelmet("PaperBag");
			GlobalUi.Instance.spectrum.EconomySourceEvent("shop", "purchase_ultimate_pack", string.Empty, "gold", k_ProductID_IAP10Ultimate_BonusGold, (int)Global.Instance.totalGold);
			break;
		}

		// Resources are saved locally, then synced to the cloud. On Android the sync waits until
		// the game service is connected.
		Global.Instance.SaveResources();
		if (Application.platform == RuntimePlatform.Android) {
			NativeManager.Instance.CallAfterGameServiceConnected(NativeManager.Instance.SaveDataToCloud_Auto);
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            NativeManager.Instance.SaveDataToCloud_Auto();
		}

		// Runs before the reward popup opens.
		if (buyPurchaseProductIdSuccessCallback != null)
		{
			buyPurchaseProductIdSuccessCallback.Invoke();
		}

		// Weapon packs opened from the main menu show the coin popup first, then the weapon popup.
		// The close callback is then delivered by ShowWeaponObtainPopup.
		if (unityProductId == k_UnityProductID_IAP3Killer && SceneSingleton<MainMenuManager>.hasInstance)
		{
			singleSecondaryWeaponName = "KillerSaw";
			GlobalUi.Instance.globalPopup.ShowPlatinumCoinPopupPanel(unityProductId, ShowWeaponObtainPopup);
		}
		else if (unityProductId == k_UnityProductID_IAP5Diego && SceneSingleton<MainMenuManager>.hasInstance)
		{
			singleSecondaryWeaponName = "BounceCannon";
			GlobalUi.Instance.globalPopup.ShowPlatinumCoinPopupPanel(unityProductId, ShowWeaponObtainPopup);
		}
		else
		{
			GlobalUi.Instance.globalPopup.ShowPlatinumCoinPopupPanel(unityProductId, purchaseSuccessPopupCloseCallback);
			// Cleared so the next purchase starts without a leftover close action.
			purchaseSuccessPopupCloseCallback = null;
		}
	}

	void ShowWeaponObtainPopup()
	{
		// Marks the inventory tab and resets the weapon panel if it is showing, so the new weapon
		// appears before the weapon popup.
		SceneSingleton<MainMenuManager>.Instance.RefreshInventoryTabMark();
		if (SceneSingleton<MainMenuManager>.Instance.secondaryWeaponPanel.isActiveAndEnabled)
		{
			SceneSingleton<MainMenuManager>.Instance.secondaryWeaponPanel.Reset();
		}
		SceneSingleton<MainMenuPopupManager>.Instance.ShowWeaponObtainPopup(singleSecondaryWeaponName, purchaseSuccessPopupCloseCallback);
		purchaseSuccessPopupCloseCallback = null;
	}

	/// <summary>
	/// The success callback type takes no arguments, so the caller gets no product id back.
	/// </summary>
	public delegate void PurchaseSuccessEvent();
}
