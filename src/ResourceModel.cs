using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

/// <summary>
/// Gems and the products of the ResourceConfig (store purchases and ad rewards). Gems are kept in
/// PlayerPrefs under GameStorage.KEY_GEMS. A granted product adds its RewardGem and RewardGold and
/// stores UnlockValue under its UnlockID key, then OnDataChanged is raised. The object lives across
/// scene loads; the first one awakened is the Instance.
/// </summary>
public class ResourceModel : MonoBehaviour
{
    [System.Serializable]
    public class DataChangedEvent : UnityEvent<ResourceConfig.Product>
    {
    }

    public static ResourceModel Instance { get; private set; }

    public ResourceConfig m_config;
    public DataChangedEvent OnDataChanged = new DataChangedEvent();

    // Store transactions already granted, so a purchase reported to several listeners pays once.
    private HashSet<string> m_grantedTransactions = new HashSet<string>();

    void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public int GetGem()
    {
        return PlayerPrefs.GetInt(GameStorage.KEY_GEMS, 0);
    }

    /// <summary>
    /// Adds (or with a negative amount spends) gems; source names the reason for tracking. The
    /// listeners hear of it as a product of those gems.
    /// </summary>
    public void AddGem(string source, int amount)
    {
        StoreGem(source, amount);
        OnDataChanged.Invoke(new ResourceConfig.Product { ProductId = source, RewardGem = amount });
    }

    private void StoreGem(string source, int amount)
    {
        PlayerPrefs.SetInt(GameStorage.KEY_GEMS, GetGem() + amount);
        PlayerPrefs.Save();

        if (amount > 0)
        {
            TrackingManager.TrackGemsInput(amount, source, source, source);
        }
        else if (amount < 0)
        {
            TrackingManager.TrackGemsOutput(-amount, source, source);
        }
    }

    public ResourceConfig.Product GetAdProduct(string productId)
    {
        return m_config.m_adsProducts.Find(p => p.ProductId == productId);
    }

    /// <summary>
    /// Asks the store to restore earlier purchases; what it finds comes back through
    /// OnPurchaseComplete.
    /// </summary>
    public void ManualRestoreIAP()
    {
        CodelessIAPStoreListener.Instance.RestoreTransactions(success =>
        {
            Debug.Log("ResourceModel restore finished: " + success);
        });
    }

    public void OnAdsComplete(string productId)
    {
        ResourceConfig.Product productCfg = GetAdProduct(productId);
        if (productCfg == null)
        {
            Debug.LogWarning("ResourceModel unknown ad product " + productId);
            return;
        }
        Grant(productCfg, "ads_" + productId);
    }

    public void OnPurchaseComplete(Product product)
    {
        string productId = product.definition.id;
        ResourceConfig.Product productCfg = m_config.m_iapProducts.Find(p => p.ProductId == productId);
        if (productCfg == null)
        {
            Debug.LogWarning("ResourceModel unknown store product " + productId);
            return;
        }
        if (!string.IsNullOrEmpty(product.transactionID) && !m_grantedTransactions.Add(product.transactionID))
        {
            return;
        }
        Grant(productCfg, "iap_" + productId);
    }

    /// <summary>
    /// A failed or refused purchase grants nothing.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("ResourceModel purchase of " + product.definition.id + " failed: " + reason);
    }

    private void Grant(ResourceConfig.Product productCfg, string source)
    {
        if (productCfg.RewardGem != 0)
        {
            StoreGem(source, productCfg.RewardGem);
        }
        if (productCfg.RewardGold != 0)
        {
            PlayerPrefs.SetInt(GameStorage.KEY_GOLDS, PlayerPrefs.GetInt(GameStorage.KEY_GOLDS) + productCfg.RewardGold);
        }
        if (!string.IsNullOrEmpty(productCfg.UnlockID))
        {
            PlayerPrefs.SetInt(productCfg.UnlockID, productCfg.UnlockValue);
        }
        PlayerPrefs.Save();

        OnDataChanged.Invoke(productCfg);
    }
}
