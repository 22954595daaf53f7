// Stand-in for Unity IAP (not available here): the store answers unpaid. Initialize reports the configured
// products (no price from the store), every purchase ends in OnPurchaseFailed(PurchasingUnavailable) and restore
// reports failure. Only a test's own call, StandInStoreController.Current.DeliverPurchase(id), hands a purchase to
// the listener; receipt validation (Security) then refuses it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IPurchasingModule { }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public string id { get; private set; }
        public ProductType type { get; private set; }
    }

    // The store gave no price: no currency code, price 0, empty price text.
    public class ProductMetadata
    {
        public string localizedPriceString { get { return ""; } }
        public decimal localizedPrice { get { return 0m; } }
        public string isoCurrencyCode { get { return ""; } }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; metadata = new ProductMetadata(); }
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        /// <summary>
        /// Every product is reported as purchasable, whatever its type or store state.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all) { this.all = all; }
        public Product[] all { get; private set; }
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; private set; }
    }

    // Store-specific ids, given with a collection initializer; the stand-in store knows products by their own id.
    public class IDs : IEnumerable
    {
        public void Add(string id, params string[] stores) { }
        IEnumerator IEnumerable.GetEnumerator() { yield break; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        /// <summary>
        /// The purchasing modules passed in are ignored.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type) { return AddProduct(id, type, null); }

        // A product id is registered once; adding it again keeps the first.
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            if (!products.Any(p => p.id == id)) products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new StandInStoreController(listener, builder.products.Select(d => new Product(d)).ToArray());
            StandInStoreController.Current = controller;
            // Reports success at once, inside this call, with every configured product; Unity IAP
            // answers later, after the store has replied, and may call OnInitializeFailed, which
            // this stub never calls.
            listener.OnInitialized(controller, controller);
        }
    }

    public class StandInStoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        public static StandInStoreController Current { get; internal set; }

        private readonly IStoreListener m_Listener;

        internal StandInStoreController(IStoreListener listener, Product[] products)
        {
            m_Listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; private set; }

        /// <summary>
        /// The failure reaches the listener before InitiatePurchase returns, unlike Unity IAP,
        /// where the purchase result comes back later.
        /// </summary>
        public void InitiatePurchase(Product product) { m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable); }

        public T GetExtension<T>() where T : IStoreExtension { return this is T t ? t : default(T); }

        public void RestoreTransactions(Action<bool> callback) { callback(false); }

        // Test hook: the store delivers a purchase of the product with a receipt that is not signed by any store.
        public PurchaseProcessingResult DeliverPurchase(string productId)
        {
            var product = products.WithID(productId);
            if (product == null) throw new ArgumentException("no product has id " + productId);
            product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"standin-" + Guid.NewGuid().ToString("N") + "\",\"Payload\":\"\"}";
            return m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}
