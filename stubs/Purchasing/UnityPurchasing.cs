// Stand-in for UnityEngine.Purchasing (Unity IAP) store side: UnityPurchasing, IStoreListener, IStoreController, IExtensionProvider, IAppleExtensions. Billing answers unpaid unless a test sets UnityPurchasing.TestBuyer.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product i, PurchaseFailureReason p);

        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);

        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);

        void RegisterPurchaseDeferredListener(Action<Product> callback);
    }

    /// <summary>
    /// The store of this device. Initialize succeeds with the configured products, each priced
    /// "$0.99" (USD 0.99). InitiatePurchase never pays on its own: it answers OnPurchaseFailed with
    /// PurchasingUnavailable. Only a test may set <see cref="TestBuyer"/>; then a purchase it
    /// approves is paid and delivered to ProcessPurchase with a receipt signed as the store signs it
    /// (CrossPlatformValidator accepts it), and one it refuses fails with UserCancelled.
    /// Every answer comes on the next frame (EngineLoop.FrameUpdate), as the real store answers later.
    /// </summary>
    public static class UnityPurchasing
    {
        /// <summary>
        /// Test hook, null outside tests (the game and the player never set it). Called with the
        /// product being bought: true pays it, false is the buyer cancelling. Cleared by EngineLoop.Reset.
        /// </summary>
        public static Func<Product, bool> TestBuyer;

        private static readonly Queue<Action> answers = new Queue<Action>();

        static UnityPurchasing()
        {
            EngineLoop.FrameUpdate += DeliverAnswers;
            EngineLoop.ResetAll += Clear;
        }

        /// <summary>Store this device buys from: Google Play on Android, the App Store on Apple platforms.</summary>
        internal static string StoreName
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                        return GooglePlay.Name;
                    case RuntimePlatform.IPhonePlayer:
                    case RuntimePlatform.OSXPlayer:
                        return AppleAppStore.Name;
                    default:
                        return "fake";
                }
            }
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStore store = new StandInStore(listener, builder.productDefinitions);
            Answer(() =>
            {
                if (store.products.all.Length == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                }
                else
                {
                    listener.OnInitialized(store, store);
                }
            });
        }

        internal static void Answer(Action answer)
        {
            answers.Enqueue(answer);
        }

        private static void DeliverAnswers()
        {
            int count = answers.Count;
            for (int i = 0; i < count && answers.Count > 0; i++)
            {
                answers.Dequeue()();
            }
        }

        private static void Clear()
        {
            answers.Clear();
            TestBuyer = null;
        }
    }

    internal sealed class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener listener;
        private readonly List<Product> productList = new List<Product>();
        private readonly List<Product> pendingPurchases = new List<Product>();
        private Product purchasing;

        public StandInStore(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            foreach (ProductDefinition definition in definitions)
            {
                productList.Add(new Product(definition, new ProductMetadata("$0.99", definition.id, string.Empty, "USD", 0.99m)));
            }
            products = new ProductCollection(productList);
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            if (product == null || !productList.Contains(product) || !product.availableToPurchase)
            {
                UnityPurchasing.Answer(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable));
                return;
            }
            if (purchasing != null || pendingPurchases.Contains(product))
            {
                UnityPurchasing.Answer(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending));
                return;
            }

            purchasing = product;
            UnityPurchasing.Answer(() =>
            {
                purchasing = null;
                Func<Product, bool> buyer = UnityPurchasing.TestBuyer;
                if (buyer == null)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
                }
                else if (!buyer(product))
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                }
                else
                {
                    Pay(product);
                    pendingPurchases.Add(product);
                    if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Complete)
                    {
                        pendingPurchases.Remove(product);
                    }
                }
            });
        }

        public void ConfirmPendingPurchase(Product product)
        {
            pendingPurchases.Remove(product);
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            if (this is T)
            {
                return (T)(object)this;
            }
            return default(T);
        }

        /// <summary>Nothing was bought before on this device, so the restore succeeds with nothing to deliver.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            UnityPurchasing.Answer(() =>
            {
                if (callback != null)
                {
                    callback(true);
                }
            });
        }

        /// <summary>Kept; no purchase is ever deferred here.</summary>
        public void RegisterPurchaseDeferredListener(Action<Product> callback)
        {
        }

        // Gives the product a new transaction and the store's receipt for it. Google Play receipts
        // carry the purchase JSON signed with the key behind GooglePlayTangle; other stores give the
        // fake store's unsigned receipt, which the validator refuses.
        private static void Pay(Product product)
        {
            string store = UnityPurchasing.StoreName;
            string transactionId;
            string payload;
            if (store == GooglePlay.Name)
            {
                transactionId = "GPA." + Guid.NewGuid().ToString("D");
                Dictionary<string, object> purchase = new Dictionary<string, object>
                {
                    { "orderId", transactionId },
                    { "packageName", Application.identifier },
                    { "productId", product.definition.storeSpecificId },
                    { "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
                    { "purchaseState", 0 },
                    { "purchaseToken", Guid.NewGuid().ToString("N") }
                };
                string json = JsonConvert.SerializeObject(purchase);
                payload = JsonConvert.SerializeObject(new Dictionary<string, string>
                {
                    { "json", json },
                    { "signature", CrossPlatformValidator.Sign(GooglePlayTangle.Data(), json) }
                });
            }
            else
            {
                transactionId = Guid.NewGuid().ToString("N");
                payload = "ThisIsFakeReceiptData";
            }

            product.transactionID = transactionId;
            product.receipt = JsonConvert.SerializeObject(new Dictionary<string, string>
            {
                { "Store", store },
                { "TransactionID", transactionId },
                { "Payload", payload }
            });
        }
    }
}
