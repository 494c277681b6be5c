/*
 * Daily gem reward unlocked by an in-app purchase. While KEY_UNLOCKED_DAILY_REWARD is not 1, the
 * IAP button is shown; once it is, the claim button replaces it and is enabled after
 * dailyRewardCooldownMinutes since the last claim. OnPurchaseComplete re-evaluates which button is
 * visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class ShopItem_IAP_DailyReward : ShopItem_IAP
{
    public Button m_iapButton;

    private bool IsUnlocked
    {
        get
        {
            int val = PlayerPrefs.GetInt(GameStorage.KEY_UNLOCKED_DAILY_REWARD);
            return val == 1;
        }
    }

    protected override bool IsActive
    {
        get
        {
            // When locked this returns true, but WaitToInvalidateUI hides the claim button anyway.
            if (IsUnlocked == false)
            {
                return base.IsActive;
            }

            return GameStorage.IsOverTime(GameStorage.PART_KEY_SHOP_DAILY_REWARD,
                GameStats.m_shopMenu.m_gameConstants.dailyRewardCooldownMinutes);
        }
    }

    protected override void Start()
    {
        base.Start();

        // The null product only reuses the refresh path to set the initial button visibility.
        OnPurchaseComplete(null);
    }

    public override void OnBuyBtnClicked()
    {
        if (IsUnlocked)
        {
            ResourceModel.Instance.AddGem("claimp_daily_reward",
                GameStats.m_shopMenu.m_gameConstants.dailyRewardValue);
            // The claim time starts the cooldown. The button is disabled directly because the base
            // class reads IsActive only in Start.
            GameStorage.SetTimeKey(GameStorage.PART_KEY_SHOP_DAILY_REWARD);
            MainMenu.SetEnabledButton(m_buyButton, false);
        }
    }

    public void OnPurchaseComplete(Product product)
    {
        StartCoroutine(WaitToInvalidateUI());
    }

    IEnumerator WaitToInvalidateUI()
    {
        // The unlock flag is read at the end of the frame rather than at once.
        yield return new WaitForEndOfFrame();

        if (IsUnlocked)
        {
            m_buyButton.gameObject.SetActive(true);
            m_iapButton.gameObject.SetActive(false);
        }
        else
        {
            m_buyButton.gameObject.SetActive(false);
            m_iapButton.gameObject.SetActive(true);
        }
    }
}
