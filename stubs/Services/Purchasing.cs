// Stand-in for the Unity IAP store (UnityEngine.Purchasing): it holds the products the builder adds
// and answers unpaid. Only a test's own call marks the next purchase paid, which then goes through
// ProcessPurchase.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing {

    public enum ProductType { NonConsumable }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IStoreConfiguration { }

    public interface IGooglePlayConfiguration : IStoreConfiguration {
        void SetPublicKey(string key);
    }

    public interface IExtensionProvider {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public static class GooglePlay { public const string Name = "GooglePlay"; }
    public static class AppleAppStore { public const string Name = "AppleAppStore"; }

    public class IDs : IEnumerable {
        readonly Dictionary<string, string> ids = new Dictionary<string, string>();

        public void Add(string id, string store) { ids[store] = id; }
        public IEnumerator GetEnumerator() { return ids.GetEnumerator(); }
    }

    public class ProductDefinition {
        public string id { get; internal set; }
    }

    public class ProductMetadata {
        public string localizedPriceString { get; internal set; }
    }

    public class Product {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
    }

    public class ProductCollection {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs {
        public Product purchasedProduct { get; internal set; }
    }

    public class StandardPurchasingModule {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder : IGooglePlayConfiguration {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public T Configure<T>() where T : IStoreConfiguration { return (T)(object)this; }

        public void SetPublicKey(string key) { }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs) {
            products.Add(new ProductDefinition { id = id });
            return this;
        }
    }

    public static class UnityPurchasing {
        // The store's prices by product id, and whether the next purchase is paid; a test sets them.
        internal static Dictionary<string, string> prices = new Dictionary<string, string>();
        internal static bool nextPurchasePaid;

        /// <summary>
        /// OnInitialized is called before Initialize returns, and OnInitializeFailed is never
        /// called. Every product is available and takes its price from prices, or an empty string.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
            var store = new Store { listener = listener };
            foreach (ProductDefinition d in builder.products) {
                prices.TryGetValue(d.id, out string price);
                store.products.all.Add(new Product { definition = d, availableToPurchase = true, metadata = new ProductMetadata { localizedPriceString = price ?? "" } });
            }
            listener.OnInitialized(store, store);
        }

        internal static void Reset() {
            prices.Clear();
            nextPurchasePaid = false;
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions {
            internal IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();

            /// <summary>
            /// Unless a test set nextPurchasePaid, every purchase fails as PaymentDeclined. The
            /// flag covers one purchase only. What ProcessPurchase returns is ignored, so no
            /// purchase stays pending for redelivery as it can in Unity IAP.
            /// </summary>
            public void InitiatePurchase(Product product) {
                bool paid = nextPurchasePaid;
                nextPurchasePaid = false;
                if (paid) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

            // Nothing was bought here, so nothing is restored.
            public void RestoreTransactions(Action<bool> callback) { callback(true); }
        }
    }
}
