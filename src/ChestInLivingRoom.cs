/*
 * Living-room chest that opens only once a saved flag equals 1; while locked, interacting asks the
 * choose-hero menu to unlock it, and opening draws loot from the living-room list.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class ChestInLivingRoom : Chest
{
    private bool IsUnlocked
    {
        // PlayerPrefs returns 0 for a missing key, so the chest starts locked.
        get { return PlayerPrefs.GetInt(GameStorage.KEY_UNLOCKED_LIVING_ROOM_CHEST) == 1; }
    }

    protected override void Interact()
    {
        if (IsUnlocked)
        {
            base.Interact();
        }
        else
        {
            GameStats.m_chooseHeroMenu.UnlockChest();
        }
    }

    public override void OpenChest()
    {
        base.OpenChest();
        LootItemType[] itemIDs = GameStats.m_chooseHeroMenu.m_gameConstants.livingRoomChestItems;
        m_lootItem.m_itemID = itemIDs[UnityEngine.Random.Range(0, itemIDs.Length)];
    }
}
