using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// The shop, loaded additively over the living room: ShopMenu (gems text "Gems", "Back"), the ad
/// item ("BuyAds"), the gem packs ("BuyGems0".."BuyGems2"), the revival doll ("BuyDoll") and the
/// daily reward ("BuyDailyReward" to buy it, "ClaimDailyReward" to claim). The store buttons are
/// IAPButtons whose results go to ShopItemListener (and to the doll and daily reward items).
/// </summary>
public static class ShopScene
{
    // Store prices of the ResourceConfig products, in its order (the store catalog's part).
    static readonly decimal[] s_prices = { 0.99m, 2.99m, 4.99m, 1.99m, 2.99m };

    public static void Build()
    {
        MainMenuScene.EnsureManagers();
        ResourceConfig resources = GameContent.Resources;
        CodelessIAPStoreListener store = CodelessIAPStoreListener.Instance;
        for (int i = 0; i < resources.m_iapProducts.Count; i++)
        {
            ResourceConfig.Product p = resources.m_iapProducts[i];
            if (!store.HasProductInCatalog(p.ProductId))
            {
                store.AddProduct(p.ProductId, p.RewardGem > 0 ? ProductType.Consumable : ProductType.NonConsumable,
                    s_prices[Mathf.Min(i, s_prices.Length - 1)]);
            }
        }

        GameObject root = SceneKit.MakeOff("ShopCanvas", null, typeof(RectTransform), typeof(Canvas));
        Transform r = root.transform;
        ShopMenu menu = SceneKit.MakeUI("ShopMenu", r, typeof(ShopMenu), typeof(ShopItemListener)).GetComponent<ShopMenu>();
        ShopItemListener listener = menu.GetComponent<ShopItemListener>();
        menu.m_gameConstants = GameContent.GameConstants;
        menu.m_texts = new[] { new ShopMenu.GUIText { type = ShopMenu.GUITextType.Gems, go = SceneKit.MakeText("Gems", r, "") } };
        SceneKit.MakeButton("Back", r, menu.OnBtnClicked_Back);

        // Rewarded ad: the first view of a window pays the first product, later ones the other.
        ShopItem_ADS ads = Item<ShopItem_ADS>("AdsItem", r, SceneKit.MakeButton("BuyAds", r, null));
        ads.m_productIdFirst = resources.m_adsProducts[0].ProductId;
        ads.m_productIdLater = resources.m_adsProducts[resources.m_adsProducts.Count - 1].ProductId;
        ads.m_remainedWatchAd = SceneKit.MakeUI("RemainedWatchAd", ads.transform);
        SceneKit.MakeText("Count", ads.m_remainedWatchAd.transform, "");

        int pack = 0;
        foreach (ResourceConfig.Product p in resources.m_iapProducts)
        {
            if (p.ProductId == GameContent.IAP_REVIVAL_DOLL)
            {
                ShopItem_IAP_Doll doll = Item<ShopItem_IAP_Doll>("DollItem", r, StoreButton("BuyDoll", r, p.ProductId, listener));
                doll.m_buyButton.GetComponent<IAPButton>().onPurchaseComplete.AddListener(doll.OnPurchaseComplete);
            }
            else if (p.ProductId == GameContent.IAP_DAILY_REWARD)
            {
                ShopItem_IAP_DailyReward daily = Item<ShopItem_IAP_DailyReward>("DailyRewardItem", r, SceneKit.MakeButton("ClaimDailyReward", r, null));
                daily.m_rewardText.text = menu.m_gameConstants.dailyRewardValue.ToString();
                daily.m_iapButton = StoreButton("BuyDailyReward", r, p.ProductId, listener);
                daily.m_iapButton.GetComponent<IAPButton>().onPurchaseComplete.AddListener(daily.OnPurchaseComplete);
            }
            else
            {
                ShopItem_IAP gems = Item<ShopItem_IAP>("GemsItem" + pack, r, StoreButton("BuyGems" + pack, r, p.ProductId, listener));
                gems.m_rewardText.text = p.RewardGem.ToString();
                pack++;
            }
        }
        root.SetActive(true);
    }

    static T Item<T>(string name, Transform parent, Button buyButton) where T : ShopItem
    {
        T item = SceneKit.MakeUI(name, parent, typeof(T)).GetComponent<T>();
        item.m_buyButton = buyButton;
        item.m_rewardText = SceneKit.MakeText("Reward", item.transform, "");
        return item;
    }

    /// <summary>A buy button of the store: its click starts the purchase, whose result reaches the listener.</summary>
    static Button StoreButton(string name, Transform parent, string productId, ShopItemListener listener)
    {
        Button btn = SceneKit.MakeButton(name, parent, null);
        IAPButton iap = btn.gameObject.AddComponent<IAPButton>();
        iap.productId = productId;
        iap.priceText = SceneKit.MakeText("Price", btn.transform, "");
        iap.onPurchaseComplete.AddListener(listener.OnPurchaseComplete);
        iap.onPurchaseFailed.AddListener(listener.OnPurchaseFailed);
        return btn;
    }
}
