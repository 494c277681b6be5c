/*
 * Interacting opens the shop through the choose-hero menu.
 */
using UnityEngine;

public class ShopKeeper : BaseInteractiveObj
{
    protected override void Interact()
    {
        GameStats.m_chooseHeroMenu.OpenShop();
    }
}
