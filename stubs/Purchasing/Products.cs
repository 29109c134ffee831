// Stand-in for UnityEngine.Purchasing (Unity IAP) product types: ConfigurationBuilder, IDs, modules, ProductType, ProductDefinition, ProductMetadata, Product, ProductCollection, the store names and the result enums.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Only Consumable exists here; Unity IAP also has NonConsumable and Subscription.
    /// </summary>
    public enum ProductType
    {
        Consumable
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static StandardPurchasingModule instance;

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            if (instance == null)
            {
                instance = new StandardPurchasingModule();
            }
            return instance;
        }
    }

    /// <summary>Store-specific product ids: { storeSpecificId, storeName, ... }.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        // store name -> store-specific id
        private readonly Dictionary<string, string> ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                ids[store] = id;
            }
        }

        internal string SpecificIDForStore(string store, string defaultValue)
        {
            string id;
            return ids.TryGetValue(store, out id) ? id : defaultValue;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return ids.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ConfigurationBuilder
    {
        private readonly List<ProductDefinition> productList = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        internal List<ProductDefinition> productDefinitions
        {
            get { return productList; }
        }

        /// <summary>
        /// The modules are ignored in this stub; in Unity IAP they provide the store.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>The store-specific id is the one given for the store this device uses (see UnityPurchasing.StoreName).</summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeSpecificId = storeIDs == null ? id : storeIDs.SpecificIDForStore(UnityPurchasing.StoreName, id);
            productList.RemoveAll(p => p.id == id);
            productList.Add(new ProductDefinition(id, storeSpecificId, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        /// <summary>
        /// The type is dropped here; Unity IAP's ProductDefinition keeps it as its type property.
        /// </summary>
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }

        public string id { get; private set; }

        public string storeSpecificId { get; private set; }
    }

    public class ProductMetadata
    {
        /// <summary>
        /// The description is dropped here; Unity IAP keeps it as localizedDescription.
        /// </summary>
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString;
            localizedTitle = title;
            isoCurrencyCode = currencyCode;
            this.localizedPrice = localizedPrice;
        }

        public string localizedPriceString { get; private set; }

        public string localizedTitle { get; private set; }

        public string isoCurrencyCode { get; private set; }

        public decimal localizedPrice { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; internal set; }

        public bool availableToPurchase { get; internal set; }

        /// <summary>Unity IAP receipt JSON of the last purchase ({"Store", "TransactionID", "Payload"}); null before any.</summary>
        public string receipt { get; internal set; }

        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        private readonly List<Product> products;

        internal ProductCollection(List<Product> products)
        {
            this.products = products;
        }

        public Product[] all
        {
            get { return products.ToArray(); }
        }

        /// <summary>The product with this id, or null.</summary>
        public Product WithID(string id)
        {
            return products.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }
}
