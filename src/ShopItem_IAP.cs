/*
 * IAP entry whose buy button is always enabled and whose click does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem_IAP : ShopItem
{
    protected override bool IsActive
    {
        get { return true; }
    }

    public override void OnBuyBtnClicked()
    {
    }
}
