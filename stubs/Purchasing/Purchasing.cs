// Stand-in for UnityEngine.Purchasing (Unity IAP, codeless): Product, ProductDefinition, ProductMetadata,
// ProductType, PurchaseFailureReason, IAPButton, IAPListener and CodelessIAPStoreListener with a small store.
// The store answers every purchase unpaid (purchase failed, PaymentDeclined); only a test's own call,
// CodelessIAPStoreListener.CompletePurchaseForTest(productId), delivers a paid purchase. Restoring finds
// nothing. Products are listed in the catalog with CodelessIAPStoreListener.Instance.AddProduct (stand-in only).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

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

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, ProductType type) : this(id, id, type) { }
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
        /// <summary>JSON {"Store","TransactionID","Payload"}; Payload is JSON {"json","signature"}. Null until paid.</summary>
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    /// <summary>The store and its catalog; routes results to the enabled IAPButtons of the product, else to the IAPListeners.</summary>
    public class CodelessIAPStoreListener
    {
        private static CodelessIAPStoreListener s_instance;
        public static CodelessIAPStoreListener Instance { get { return s_instance ?? (s_instance = new CodelessIAPStoreListener()); } }

        private readonly Dictionary<string, Product> m_catalog = new Dictionary<string, Product>();
        private readonly List<IAPButton> m_buttons = new List<IAPButton>();
        private readonly List<IAPListener> m_listeners = new List<IAPListener>();
        private int m_transactions;

        public Product AddProduct(string productId, ProductType type, decimal price, string title = null, string currency = "USD")
        {
            var product = new Product
            {
                definition = new ProductDefinition(productId, type),
                metadata = new ProductMetadata
                {
                    localizedPrice = price,
                    localizedPriceString = "$" + price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
                    localizedTitle = title ?? productId,
                    localizedDescription = title ?? productId,
                    isoCurrencyCode = currency
                },
                availableToPurchase = true
            };
            m_catalog[productId] = product;
            return product;
        }

        public bool HasProductInCatalog(string productId) { return m_catalog.ContainsKey(productId); }

        public Product GetProduct(string productId)
        {
            Product p;
            return productId != null && m_catalog.TryGetValue(productId, out p) ? p : null;
        }

        public void AddButton(IAPButton button) { if (!m_buttons.Contains(button)) m_buttons.Add(button); }
        public void RemoveButton(IAPButton button) { m_buttons.Remove(button); }
        public void AddListener(IAPListener listener) { if (!m_listeners.Contains(listener)) m_listeners.Add(listener); }
        public void RemoveListener(IAPListener listener) { m_listeners.Remove(listener); }

        /// <summary>Buying: the store answers unpaid, so the purchase fails (PaymentDeclined, or ProductUnavailable).</summary>
        public void InitiatePurchase(string productId)
        {
            Product product = GetProduct(productId);
            PurchaseFailureReason reason = product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined;
            if (product == null)
            {
                product = new Product { definition = new ProductDefinition(productId, ProductType.Consumable), metadata = new ProductMetadata() };
            }
            Debug.Log("[IAP] purchase of " + productId + " failed: " + reason);
            foreach (IAPButton b in Targets(productId))
                b.onPurchaseFailed.Invoke(product, reason);
            if (Targets(productId).Count == 0)
                foreach (IAPListener l in m_listeners.ToArray())
                    l.onPurchaseFailed.Invoke(product, reason);
        }

        /// <summary>Restoring finds no purchases; the callback reports that the restore itself ran.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("[IAP] restore: no purchases found");
            callback?.Invoke(true);
        }

        /// <summary>Test hook: the store delivers a paid purchase of the product (which must be in the catalog).</summary>
        public static Product CompletePurchaseForTest(string productId)
        {
            CodelessIAPStoreListener store = Instance;
            Product product = store.GetProduct(productId);
            if (product == null)
                throw new ArgumentException("not in the catalog: " + productId);
            store.m_transactions++;
            product.transactionID = "test-" + store.m_transactions;
            string payload = "{\"json\":\"{\\\"productId\\\":\\\"" + productId + "\\\"}\",\"signature\":\"\"}";
            product.receipt = "{\"Store\":\"StandInStore\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\""
                + payload.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"}";
            Debug.Log("[IAP] purchase of " + productId + " completed (" + product.transactionID + ")");
            List<IAPButton> buttons = store.Targets(productId);
            foreach (IAPButton b in buttons)
                b.onPurchaseComplete.Invoke(product);
            if (buttons.Count == 0)
                foreach (IAPListener l in store.m_listeners.ToArray())
                    l.onPurchaseComplete.Invoke(product);
            return product;
        }

        private List<IAPButton> Targets(string productId)
        {
            return m_buttons.FindAll(b => b && b.isActiveAndEnabled && b.buttonType == IAPButton.ButtonType.Purchase && b.productId == productId);
        }

        /// <summary>Stand-in only: empty catalog, no buttons (test isolation).</summary>
        public static void ResetForTest() { s_instance = null; }
    }

    /// <summary>Buy (or restore) button: clicking its Button starts the purchase; results come through its events.</summary>
    public class IAPButton : MonoBehaviour
    {
        public enum ButtonType { Purchase, Restore }

        [Serializable] public class OnPurchaseCompletedEvent : UnityEvent<Product> { }
        [Serializable] public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }

        public string productId;
        public ButtonType buttonType = ButtonType.Purchase;
        public bool consumePurchase = true;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();
        public Text titleText;
        public Text descriptionText;
        public Text priceText;

        void Start()
        {
            Button button = GetComponent<Button>();
            if (button)
                button.onClick.AddListener(PurchaseProduct);
            UpdateText();
        }

        void OnEnable() { CodelessIAPStoreListener.Instance.AddButton(this); }
        void OnDisable() { CodelessIAPStoreListener.Instance.RemoveButton(this); }

        public void PurchaseProduct()
        {
            if (buttonType == ButtonType.Purchase)
                CodelessIAPStoreListener.Instance.InitiatePurchase(productId);
            else
                CodelessIAPStoreListener.Instance.RestoreTransactions(null);
        }

        public void UpdateText()
        {
            Product product = CodelessIAPStoreListener.Instance.GetProduct(productId);
            if (product == null)
                return;
            if (titleText) titleText.text = product.metadata.localizedTitle;
            if (descriptionText) descriptionText.text = product.metadata.localizedDescription;
            if (priceText) priceText.text = product.metadata.localizedPriceString;
        }
    }

    /// <summary>Receives the results no IAPButton took.</summary>
    public class IAPListener : MonoBehaviour
    {
        public bool consumePurchase = true;
        public bool dontDestroyOnLoad;
        public IAPButton.OnPurchaseCompletedEvent onPurchaseComplete = new IAPButton.OnPurchaseCompletedEvent();
        public IAPButton.OnPurchaseFailedEvent onPurchaseFailed = new IAPButton.OnPurchaseFailedEvent();

        void OnEnable()
        {
            if (dontDestroyOnLoad)
                DontDestroyOnLoad(gameObject);
            CodelessIAPStoreListener.Instance.AddListener(this);
        }

        void OnDisable() { CodelessIAPStoreListener.Instance.RemoveListener(this); }
    }
}
