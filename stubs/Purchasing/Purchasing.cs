// Stand-in for UnityEngine.Purchasing (Unity IAP, codeless): Product, ProductDefinition, ProductMetadata,
// ProductType, PurchaseFailureReason, IAPButton and CodelessIAPStoreListener holding a small store.
// The store answers every purchase unpaid (purchase failed, PaymentDeclined); only a test's own call,
// CodelessIAPStoreListener.CompletePurchaseForTest(productId), delivers a paid purchase. Restoring finds nothing.
// Products enter the catalog through CodelessIAPStoreListener.Instance.AddProduct (stand-in only; nothing is
// restored, so the product type is not kept).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }

    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public string transactionID { get; internal set; }
    }

    /// <summary>The store: results go to the active IAPButtons of the product. Emptied by EngineLoop.Reset.</summary>
    public class CodelessIAPStoreListener
    {
        static CodelessIAPStoreListener s_instance;
        public static CodelessIAPStoreListener Instance => s_instance ??= new CodelessIAPStoreListener();
        static CodelessIAPStoreListener() { EngineLoop.OnReset += () => s_instance = null; }

        readonly Dictionary<string, Product> m_catalog = new Dictionary<string, Product>();
        readonly List<IAPButton> m_buttons = new List<IAPButton>();
        int m_transactions;

        public void AddProduct(string productId, ProductType type, decimal price)
        {
            m_catalog[productId] = new Product
            {
                definition = new ProductDefinition { id = productId },
                metadata = new ProductMetadata { localizedPriceString = "$" + price.ToString("0.00", CultureInfo.InvariantCulture) }
            };
        }

        public bool HasProductInCatalog(string productId) => productId != null && m_catalog.ContainsKey(productId);
        public Product GetProduct(string productId) => HasProductInCatalog(productId) ? m_catalog[productId] : null;

        internal void Register(IAPButton button, bool on) { m_buttons.Remove(button); if (on) m_buttons.Add(button); }

        /// <summary>Buying: the store answers unpaid, so the purchase fails (PaymentDeclined; ProductUnavailable when not in the catalog).</summary>
        public void InitiatePurchase(string productId)
        {
            Product product = GetProduct(productId);
            var reason = product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined;
            product ??= new Product { definition = new ProductDefinition { id = productId }, metadata = new ProductMetadata() };
            Debug.Log("[IAP] purchase of " + productId + " failed: " + reason);
            Deliver(productId, b => b.onPurchaseFailed.Invoke(product, reason));
        }

        /// <summary>Restoring finds no purchases; the callback says the restore itself ran.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("[IAP] restore: no purchases found");
            callback?.Invoke(true);
        }

        /// <summary>Test hook: the store delivers a paid purchase of the product (which must be in the catalog).</summary>
        public static Product CompletePurchaseForTest(string productId)
        {
            CodelessIAPStoreListener store = Instance;
            Product product = store.GetProduct(productId) ?? throw new ArgumentException("not in the catalog: " + productId);
            product.transactionID = "test-" + (++store.m_transactions);
            Debug.Log("[IAP] purchase of " + productId + " completed (" + product.transactionID + ")");
            store.Deliver(productId, b => b.onPurchaseComplete.Invoke(product));
            return product;
        }

        void Deliver(string productId, Action<IAPButton> toButton)
            => m_buttons.FindAll(b => b && b.isActiveAndEnabled && b.productId == productId).ForEach(toButton);
    }

    /// <summary>Buy button: a click on its Button starts the purchase; results come through its events.</summary>
    public class IAPButton : MonoBehaviour
    {
        [Serializable] public class OnPurchaseCompletedEvent : UnityEvent<Product> { }
        [Serializable] public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }

        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();
        public Text priceText;

        void Start()
        {
            Button button = GetComponent<Button>();
            if (button) button.onClick.AddListener(() => CodelessIAPStoreListener.Instance.InitiatePurchase(productId));
            Product product = CodelessIAPStoreListener.Instance.GetProduct(productId);
            if (priceText && product != null) priceText.text = product.metadata.localizedPriceString;
        }

        void OnEnable() => CodelessIAPStoreListener.Instance.Register(this, true);
        void OnDisable() => CodelessIAPStoreListener.Instance.Register(this, false);
    }
}
