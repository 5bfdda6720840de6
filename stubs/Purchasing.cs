// Stand-in for the app store behind Unity IAP (UnityEngine.Purchasing), a billing service that is not rebuilt:
// only what PurchaseFreeAds calls. It initialises at once with the products configured, none of them with a receipt,
// and answers every purchase unpaid. Only a test's own call to Product.GiveReceiptForTest gives one a receipt.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        NonConsumable
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public class Product
    {
        public string id { get; internal set; }
        public bool hasReceipt { get; private set; }
        public void GiveReceiptForTest() => hasReceipt = true;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new();
        public Product WithID(string id) => all.FirstOrDefault(p => p.id == id);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new();
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.all.Add(new Product { id = id });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) =>
            listener.OnInitialized(new Store { listener = listener, products = builder.products }, null);

        class Store : IStoreController
        {
            internal IStoreListener listener;
            public ProductCollection products { get; internal set; }
            public void InitiatePurchase(string productId) => listener.OnPurchaseFailed(products.WithID(productId), PurchaseFailureReason.PaymentDeclined);
        }
    }
}
