// Stand-in for the Unity IAP billing service (UnityEngine.Purchasing). It takes no money: every
// purchase is answered unpaid (PaymentDeclined). Only a test's own call to
// UnityPurchasing.ApproveNextPurchaseForTest makes the next purchase go through.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        /// <summary>
        /// The module is ignored here; in Unity IAP it chooses the stores that the configuration is
        /// built for.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id }, availableToPurchase = true });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        internal static bool approveNext;

        /// <summary>
        /// Here OnInitialized is called at once, inside Initialize, with a second Store as the
        /// extension provider; in Unity IAP, initialization completes asynchronously, after
        /// Initialize has returned.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) =>
            listener.OnInitialized(new Store { listener = listener, products = builder.products }, new Store());

        /// <summary>For tests only: the next purchase is paid.</summary>
        public static void ApproveNextPurchaseForTest() => approveNext = true;

        sealed class Store : IStoreController, IExtensionProvider
        {
            internal IStoreListener listener;

            public ProductCollection products { get; internal set; }

            public void InitiatePurchase(Product product)
            {
                if (approveNext)
                {
                    approveNext = false;
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                }
                else
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }

            public T GetExtension<T>() where T : IStoreExtension => default;
        }
    }
}
