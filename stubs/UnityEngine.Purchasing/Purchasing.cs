// Stand-in for the app store (UnityEngine.Purchasing): it knows the products the game configures
// and answers every purchase unpaid (OnPurchaseFailed). Nothing here charges anyone; only a test's
// own call (Store.CompleteForTest) makes a purchase complete and reach ProcessPurchase.
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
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
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // The product type is dropped here, and Instance above ignores the modules it is
            // given.
            products.Add(new Product(id));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class ProductMetadata
    {
        /// <summary>The stand-in knows no price.</summary>
        public string localizedPriceString { get { return ""; } }
    }

    public class Product
    {
        internal Product(string id)
        {
            definition = new ProductDefinition { id = id };
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        /// <summary>
        /// Always true in this stub; the real store sets it from what the store reports as on sale.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }

        public Product purchasedProduct { get; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store.listener = listener;
            Store.controller.products.all.AddRange(builder.products);
            // OnInitialized runs before Initialize returns. The real store answers later, once it
            // has fetched the products, so code that depends on the callback coming after
            // Initialize behaves differently here.
            listener.OnInitialized(Store.controller, Store.controller);
        }
    }

    /// <summary>The store: every purchase is declined as unpaid.</summary>
    public class Store : IStoreController, IExtensionProvider
    {
        internal static IStoreListener listener;
        internal static readonly Store controller = new Store();

        public ProductCollection products { get; } = new ProductCollection();

        public void InitiatePurchase(Product product)
        {
            listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        /// <summary>For a test only: completes a purchase as a paid one would.</summary>
        public static PurchaseProcessingResult CompleteForTest(string productId)
        {
            return listener.ProcessPurchase(new PurchaseEventArgs(controller.products.WithID(productId)));
        }
    }
}
