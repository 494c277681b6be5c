/*
 * Forwards purchase success, purchase failure and rewarded-ad completion callbacks unchanged to
 * the ResourceModel singleton, giving scene objects a component to target.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class ShopItemListener : MonoBehaviour
{
    public void OnPurchaseComplete(Product product)
    {
        ResourceModel.Instance.OnPurchaseComplete(product);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        ResourceModel.Instance.OnPurchaseFailed(product, reason);
    }

    public void OnAdsComplete(string productId)
    {
        ResourceModel.Instance.OnAdsComplete(productId);
    }
}
