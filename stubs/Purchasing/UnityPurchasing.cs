// Stand-in for Unity IAP (UnityEngine.Purchasing): the store initialises at once with every
// configured product at a placeholder price. There is no market here, so every purchase answers
// unpaid (OnPurchaseFailed); only a test's own call to UnityPurchasing.PayNextPurchaseForTest lets
// the next purchase be paid.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public class ProductDefinition
    {
        public string id { get; private set; }

        public ProductDefinition(string id)
        {
            this.id = id;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }

        public ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }

        public Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; private set; }

        public ProductCollection(Product[] all)
        {
            this.all = all;
        }

        public Product WithID(string id)
        {
            foreach (Product product in all)
            {
                if (product.definition.id == id) return product;
            }
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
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
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        /// <summary>
        /// The module argument is ignored and every call gives a new builder, and AddProduct
        /// ignores the product type, whereas Unity IAP uses the module to pick the store it talks
        /// to.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>The price the stand-in store gives every product.</summary>
        public const string PlaceholderPrice = "$0.99";

        internal static bool pay_next_purchase;

        /// <summary>
        /// For tests only: the next purchase is paid and goes to ProcessPurchase. Nothing outside a
        /// test may call this.
        /// </summary>
        public static void PayNextPurchaseForTest()
        {
            pay_next_purchase = true;
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                Debug.Log("[Unity IAP] initialization failed: no products");
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }

            var products = new List<Product>();
            foreach (ProductDefinition definition in builder.products)
            {
                products.Add(new Product(definition, new ProductMetadata(PlaceholderPrice)));
            }
            var store = new StoreController(listener, new ProductCollection(products.ToArray()));
            Debug.Log("[Unity IAP] initialized with " + products.Count + " products");
            listener.OnInitialized(store, store);
        }
    }

    internal class StoreController : IStoreController, IExtensionProvider
    {
        private readonly IStoreListener listener;

        public ProductCollection products { get; private set; }

        public StoreController(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(Product product)
        {
            if (UnityPurchasing.pay_next_purchase == false)
            {
                Debug.Log("[Unity IAP] purchase of " + product.definition.id + " not paid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }

            UnityPurchasing.pay_next_purchase = false;
            Debug.Log("[Unity IAP] purchase of " + product.definition.id + " paid");
            // ProcessPurchase runs before InitiatePurchase returns and its result is dropped,
            // whereas Unity IAP calls it later and keeps a purchase answered Pending open until it
            // is confirmed.
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}
