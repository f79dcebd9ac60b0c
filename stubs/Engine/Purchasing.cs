// Stand-in for Unity IAP (In-App Purchasing): a billing store that answers unpaid.
// A purchase is declined unless a test marked the product paid with StandInStore.MarkPaid.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }

    public interface IStoreExtension { }

    public interface IStoreConfiguration { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseFailureReason { UserCancelled, PaymentDeclined, Unknown }

    public enum InitializationFailureReason { NoProductsAvailable }

    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    /// <summary>Store ids of one product: { storeSpecificId, storeName }.</summary>
    public class IDs : IEnumerable
    {
        internal readonly Dictionary<string, string> ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores)
            {
                ids[store] = id;
            }
        }

        IEnumerator IEnumerable.GetEnumerator() { return ids.GetEnumerator(); }
    }

    public class ConfigurationBuilder : IGooglePlayConfiguration
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

        public T Configure<T>() where T : IStoreConfiguration { return (T)(object)this; }

        void IGooglePlayConfiguration.SetPublicKey(string key) { }

        public void AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // Unlike Unity IAP, the stub throws KeyNotFoundException when storeIDs holds no
            // GooglePlay id, and gives every product the fixed price "$0.99" instead of a price
            // from the store.
            products.byId[id] = new Product
            {
                definition = new ProductDefinition { id = id, type = type, storeSpecificId = storeIDs.ids[GooglePlay.Name] },
                metadata = new ProductMetadata { localizedPriceString = "$0.99", localizedDescription = id }
            };
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.byId.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var store = new StandInStore(listener, builder.products);
            foreach (var product in builder.products.byId.Values)
            {
                Debug.Log("Store: " + product.definition.id + " is " + product.definition.storeSpecificId + " on " + GooglePlay.Name);
            }
            // Unity IAP reports initialization later, once the store has answered; this stub calls
            // OnInitialized before Initialize returns.
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>The stand-in's store. Its static members are the stand-in's own, only for tests.</summary>
    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        static readonly Dictionary<string, string> paid = new Dictionary<string, string>();

        /// <summary>Test only: the store answers paid for this product from now on, with a receipt
        /// naming appIdentifier (null: Application.identifier at purchase time).</summary>
        public static void MarkPaid(string productId, string appIdentifier = null) { paid[productId] = appIdentifier; }

        /// <summary>Test only: forgets every mark.</summary>
        public static void Reset() { paid.Clear(); }

        readonly IStoreListener listener;

        internal StandInStore(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(string productId)
        {
            // An unknown id gives a null product here, which the stub still reports as
            // PaymentDeclined.
            var product = products.WithID(productId);
            if (paid.ContainsKey(productId))
            {
                Deliver(product);
                return;
            }
            Debug.Log("Store: payment for " + productId + " declined");
            listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        /// <summary>
        /// Unity IAP finishes a pending transaction here; the stub does nothing, since Deliver
        /// ignores the Pending result of ProcessPurchase.
        /// </summary>
        public void ConfirmPendingPurchase(Product product) { }

        public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

        public void RestoreTransactions(Action<bool> callback)
        {
            foreach (var product in products.byId.Values)
            {
                // The stub restores only marked NonConsumable products; the App Store also
                // restores subscriptions.
                if (product.definition.type == ProductType.NonConsumable && paid.ContainsKey(product.definition.id))
                {
                    Deliver(product);
                }
            }
            callback(true);
        }

        void Deliver(Product product)
        {
            var id = product.definition.id;
            product.receipt = (paid[id] ?? Application.identifier) + "|" + id;
            Debug.Log("Store: " + id + " paid, receipt " + product.receipt);
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public ProductType type { get; internal set; }
        public string storeSpecificId { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
        public string localizedDescription { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        /// <summary>"appIdentifier|productId" once paid.</summary>
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly Dictionary<string, Product> byId = new Dictionary<string, Product>();

        public Product WithID(string id) { return byId.ContainsKey(id) ? byId[id] : null; }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }

        public Product purchasedProduct { get; private set; }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt { }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public class CrossPlatformValidator
    {
        readonly string appIdentifier;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appIdentifier)
        {
            this.appIdentifier = appIdentifier;
        }

        /// <summary>Accepts a receipt "appIdentifier|productId" naming this validator's app.
        /// Nothing reads the parsed receipts, so none are returned.</summary>
        public IPurchaseReceipt[] Validate(string receipt)
        {
            // Unlike Unity's validator, which checks the receipt's signature against the key or
            // certificate, the stub only compares the text before the first "|" with the app
            // identifier.
            if (receipt.Split('|')[0] != appIdentifier)
            {
                throw new IAPSecurityException("Receipt is not for " + appIdentifier + ": " + receipt);
            }
            return new IPurchaseReceipt[0];
        }
    }

    // Generated, obfuscated key data in a real project: blank placeholders.
    public static class GooglePlayTangle { public static byte[] Data() { return new byte[0]; } }

    public static class AppleTangle { public static byte[] Data() { return new byte[0]; } }
}
