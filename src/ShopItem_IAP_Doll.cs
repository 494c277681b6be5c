/*
 * Revival doll IAP entry; the buy button is enabled only while KEY_UNLOCKED_REVIVAL_DOLL is 0 and
 * is disabled when a purchase completes.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class ShopItem_IAP_Doll : ShopItem_IAP
{
    protected override bool IsActive
    {
        get
        {
            int val = PlayerPrefs.GetInt(GameStorage.KEY_UNLOCKED_REVIVAL_DOLL);
            return base.IsActive && val == 0;
        }
    }

    public void OnPurchaseComplete(Product product)
    {
        MainMenu.SetEnabledButton(m_buyButton, false);
    }
}
