// Unity IAP (billing, plain stand-in): the store knows the products it is given; every purchase is declined unpaid on the next frame, unless a test's own call (UnityStandIn.Billing.PayNextPurchase) pays it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IPurchasingModule { }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> ids = new List<string>();

        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            ids.Add(id);
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get { return true; } }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new UnityStandIn.Billing.Store(listener);
            foreach (var id in builder.ids) controller.products.all.Add(UnityStandIn.Billing.Listed(id));
            UnityStandIn.Billing.Later(() => listener.OnInitialized(controller, controller));
        }
    }
}

namespace UnityStandIn
{
    using UnityEngine;
    using UnityEngine.Purchasing;

    /// <summary>The billing stand-in's controls: the store's prices, the one purchase a test pays, the purchases confirmed.</summary>
    public static class Billing
    {
        static readonly Dictionary<string, ProductMetadata> prices = new Dictionary<string, ProductMetadata>();
        static bool payNext;
        static readonly List<string> confirmed = new List<string>();

        static Billing() { Engine.Resetting += () => { prices.Clear(); payNext = false; confirmed.Clear(); }; }

        /// <summary>The price the store lists for a product.</summary>
        public static void Price(string id, string text, string isoCurrency, decimal amount)
        {
            prices[id] = new ProductMetadata { localizedPriceString = text, isoCurrencyCode = isoCurrency, localizedPrice = amount };
        }

        /// <summary>Makes the next purchase paid; only a test calls this.</summary>
        public static void PayNextPurchase() { payNext = true; }

        public static IReadOnlyList<string> Confirmed { get { return confirmed; } }

        internal static Product Listed(string id)
        {
            ProductMetadata metadata;
            if (!prices.TryGetValue(id, out metadata)) metadata = new ProductMetadata { localizedPriceString = "", isoCurrencyCode = "", localizedPrice = 0m };
            return new Product { definition = new ProductDefinition { id = id }, metadata = metadata };
        }

        internal static void Later(Action action)
        {
            Action once = null;
            once = () => { Engine.Frame -= once; action(); };
            Engine.Frame += once;
        }

        internal class Store : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();

            public Store(IStoreListener listener) { this.listener = listener; }

            public void InitiatePurchase(Product product)
            {
                bool paid = payNext;
                payNext = false;
                Later(() =>
                {
                    if (!paid)
                    {
                        Debug.Log("[UnityIAP] purchase of " + product.definition.id + " declined: unpaid");
                        listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                        return;
                    }
                    var transaction = "GPA.test-" + product.definition.id;
                    var json = Newtonsoft.Json.JsonConvert.SerializeObject(new { orderId = transaction, productId = product.definition.id, purchaseToken = "token-" + transaction });
                    var payload = Newtonsoft.Json.JsonConvert.SerializeObject(new { json = json, signature = "test-signature" });
                    product.receipt = Newtonsoft.Json.JsonConvert.SerializeObject(new { Store = "GooglePlay", TransactionID = transaction, Payload = payload });
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                });
            }

            public void ConfirmPendingPurchase(Product product) { confirmed.Add(product.definition.id); }
        }
    }
}
