/*
 * After the base chest opens, replaces the loot item's ID with one drawn from the game constants'
 * boss-room list.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class ChestBossRoom : Chest
{
    public override void OpenChest()
    {
        base.OpenChest();
        LootItemType[] itemIDs = GameStats.m_inGameMenu.m_gameConstants.bossRoomChestItems;
        // The int overload of Random.Range excludes the upper bound, so any index of the list can
        // be picked.
        m_lootItem.m_itemID = itemIDs[UnityEngine.Random.Range(0, itemIDs.Length)];
    }
}
