/*
 * Shop entry granting gems for rewarded ads, capped at numberWatchAdInShop watches per cooldown
 * window. The remaining count is kept in PlayerPrefs and defaults to the maximum when unset. Start
 * refills it once the cooldown since the window's first watch has passed; IsActive is rechecked
 * every frame. After a completed ad, the callback pays the first-watch or later product,
 * decrements the count and refreshes the labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem_ADS : ShopItem
{
    public string m_productIdFirst;
    public string m_productIdLater;
    public GameObject m_remainedWatchAd;

    protected override bool IsActive
    {
        get
        {
            var adManager = GameStats.m_adsManager;
            int maxWatchAdInShop = GameStats.m_shopMenu.m_gameConstants.numberWatchAdInShop;
            // A missing key counts as a full allowance.
            int remainedWatchAd = PlayerPrefs.GetInt(GameStorage.KEY_REMAINED_WATCH_AD_IN_SHOP, maxWatchAdInShop);
            return adManager != null && adManager.IsAdsAvailable(AdsType.Rewarded) &&
                   remainedWatchAd > 0;
        }
    }

    protected override void Start()
    {
        // The refill runs before base.Start, so the first IsActive check already sees the restored
        // count.
        if (GameStorage.IsOverTime(GameStorage.PART_KEY_WATCH_AD_IN_SHOP,
            GameStats.m_shopMenu.m_gameConstants.watchAdInShopCooldownMinutes))
        {
            PlayerPrefs.SetInt(GameStorage.KEY_REMAINED_WATCH_AD_IN_SHOP,
                GameStats.m_shopMenu.m_gameConstants.numberWatchAdInShop);
        }

        base.Start();

        UpdateUI();
    }

    protected override void Update()
    {
        base.Update();
        MainMenu.SetEnabledButton(m_buyButton, IsActive);
    }

    public override void OnBuyBtnClicked()
    {
        var adManager = GameStats.m_adsManager;
        if (adManager.IsAdsAvailable(AdsType.Rewarded))
        {
            adManager.ShowAds(AdsType.Rewarded, () =>
            {
                int maxWatchAdInShop = GameStats.m_shopMenu.m_gameConstants.numberWatchAdInShop;
                int remainedWatchAd = PlayerPrefs.GetInt(GameStorage.KEY_REMAINED_WATCH_AD_IN_SHOP, maxWatchAdInShop);
                // An unused allowance marks the window's first watch, so the cooldown clock starts
                // here. With a maximum of 3, the watch at 3 stamps the time, and the watches at 2
                // and 1 do not.
                if (remainedWatchAd == maxWatchAdInShop)
                {
                    GameStorage.SetTimeKey(GameStorage.PART_KEY_WATCH_AD_IN_SHOP);
                }
                // The first watch pays m_productIdFirst; every later one in the window pays
                // m_productIdLater.
                ResourceModel.Instance.OnAdsComplete(remainedWatchAd != maxWatchAdInShop ? m_productIdLater : m_productIdFirst);

                remainedWatchAd--;
                PlayerPrefs.SetInt(GameStorage.KEY_REMAINED_WATCH_AD_IN_SHOP, remainedWatchAd);

                UpdateUI();
            }, null);
        }
    }

    private void UpdateUI()
    {
        int maxWatchAdInShop = GameStats.m_shopMenu.m_gameConstants.numberWatchAdInShop;
        int remainedWatchAd = PlayerPrefs.GetInt(GameStorage.KEY_REMAINED_WATCH_AD_IN_SHOP, maxWatchAdInShop);

        // The label previews the reward of the next watch, using the same first-or-later rule as
        // the callback.
        string productId = remainedWatchAd != maxWatchAdInShop ? m_productIdLater : m_productIdFirst;
        m_rewardText.text = ResourceModel.Instance.GetAdProduct(productId).RewardGem.ToString();

        // At zero, the remaining-count badge is hidden rather than showing 0.
        if (remainedWatchAd <= 0)
        {
            m_remainedWatchAd.SetActive(false);
        }
        else
        {
            m_remainedWatchAd.GetComponentInChildren<Text>().text =
                remainedWatchAd.ToString();
            m_remainedWatchAd.SetActive(true);
        }
    }
}
