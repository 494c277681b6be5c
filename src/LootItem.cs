/*
 * A pickup that picks, prices and swaps loot items, reading all item data from the shared weight
 * config indexed by item id. When no item is preset, Start draws one at random. For shop and
 * loot-room sources the weights are first reshaped by DistributeLootItems. Start then sets the
 * shop price and recentres the object on its sprite. Interact equips the item in the player's slot
 * for its group. If that slot held a different item, this object becomes the old item at the
 * player's position so it can be picked up again.
 */
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;

//----------------------------------------------------------------------------------------------
public class LootItem : BaseInteractiveObj
//----------------------------------------------------------------------------------------------
{
    //--------------
    // Properties
    //--------------
    public int Quantity { get; set; } = -1;
    public SpriteRenderer m_sprite;
    //---------------
    // Definitions
    //---------------
    public LootItemType m_itemID = LootItemType.None;

    public LootItemSource Source { get; set; }

    /// <summary>
    /// Static, so it is shared by every loot item, and the Use tutorial panel opens at most once
    /// while it stays set.
    /// </summary>
    private static bool s_introedLootItem;

    //----------------
    // Core Methods
    //----------------
    protected override Color MessageColor
    {
        // The item's rarity is matched against the colour table. The last matching entry wins, and
        // white is kept when none matches.
        get
        {
            LootItemRarity itemRarity = GameStats.m_lootItemsUserInput.m_itemsWeight.lootItems[(int)m_itemID].item.rarity;
            LootItemRarityColor[] itemsNameColors = GameStats.m_inGameMenu.m_gameConstants.itemsNameColors;
            Color color = Color.white;
            foreach (var item in itemsNameColors)
            {
                if (item.rarity == itemRarity)
                    color = item.color;
            }
            return color;
        }
    }
    protected override void Start()
    {
        base.Start();

        if (m_itemID == LootItemType.None)
        {
            LootItemsDistributeByWeightConfig distribItem = GameStats.m_lootItemsUserInput.m_itemsWeight;

            // Saved map and level feed the map/level multiplier. PlayerPrefs.GetInt returns 0 when
            // the key is unset.
            int map = PlayerPrefs.GetInt(GameStorage.KEY_CURRENT_MAP);
            int lvl = PlayerPrefs.GetInt(GameStorage.KEY_CURRENT_LEVEL);
            int[] equippingItems = GameStats.m_playerController.LootItemId;

            // Only the shop and loot-room sources reweight. Any other source draws from the
            // unmodified weights.
            if (Source == LootItemSource.Shop)
            {
                distribItem = DistributeLootItems(GameStats.m_lootItemsUserInput.m_itemsWeight,
                GameStats.m_heroManager.m_itemsGroupShop,
                GameStats.m_heroManager.m_itemsMapLevel,
                map, lvl,
                equippingItems);
            }
            else if (Source == LootItemSource.LootRoom)
            {
                distribItem = DistributeLootItems(GameStats.m_lootItemsUserInput.m_itemsWeight,
                GameStats.m_heroManager.m_itemsGroupLootRoom,
                GameStats.m_heroManager.m_itemsMapLevel,
                map, lvl,
                equippingItems);
            }

            // The drawn value becomes the item id, which everywhere else is used as an index into
            // lootItems.
            m_itemID = (LootItemType)distribItem.RandomItem();
        }

        // This runs after the draw, so preset items from the shop are priced too.
        if (Source == LootItemSource.Shop)
        {
            m_requiredGolds = GameStats.m_lootItemsUserInput.m_itemsWeight.lootItems[(int)m_itemID].item.shopCost;
        }

        ResetLootItem();

        // The offset moves the sprite centre onto the old position, plus 0.15 up. E.g. a sprite
        // centre 0.3 right of the pivot gives (-0.3, 0.15): the object shifts left 0.3, so the
        // centre lands 0.15 above where the pivot was.
        Vector2 deltaOffset = (m_sprite != null) ?
                (Vector2)transform.position - (Vector2)m_sprite.bounds.center :
                Vector2.zero;

        deltaOffset += new Vector2(0, 0.15f);
        transform.Translate(deltaOffset, Space.World);
        // Subtracting the same shift cancels the move for the message offset.
        m_messageOffset -= deltaOffset;
    }
    protected override void Interact()
    {
        base.Interact();

        //Swap loot items
        List<LootItemsDistributeByWeightConfig.LootItemWeight> itemsCfg = GameStats.m_lootItemsUserInput.m_itemsWeight.lootItems;
        LootItemConfig curentUsingItemCfg = itemsCfg[(int)m_itemID].item;

        // A Quantity of 0 or less, such as the -1 default, falls back to config: 1 for infinite
        // items, else the configured quantity. A positive Quantity is what a swapped-out item
        // carried.
        int quantity = (Quantity <= 0) ? (curentUsingItemCfg.isInfinity == true ? 1 : curentUsingItemCfg.quantity) : Quantity;
        PlayerController player = GameStats.m_playerController;
        // A negative slot value means the group slot is empty, and it is normalised to -1 before
        // the cast.
        LootItemType oldItem = (LootItemType)(player.LootItemId[(int)curentUsingItemCfg.group] < 0 ? -1 : player.LootItemId[(int)curentUsingItemCfg.group]);
        // The old item's remaining quantity is read before EquipLootItem overwrites the slot, so
        // the swapped-back pickup keeps it.
        Quantity = player.LootItemQuantity[(int)curentUsingItemCfg.group];
        player.EquipLootItem((int)m_itemID, quantity, curentUsingItemCfg.group);

        //If hero has already used this item, then this item is destroyed. if oldItem is none or it is the same as newItem then this item is destroyed
        if (oldItem == LootItemType.None || (curentUsingItemCfg.isInfinity == false && oldItem == m_itemID))
        {
            Destroy(gameObject);
        }
        else
        {
            //Else this item is changed to old item
            m_itemID = oldItem;
            ResetLootItem();
            Enabled = true; //Active again for being takable
            // A swapped-out item is free to take back, even in a shop.
            m_requiredGolds = 0;
            Collider2D collider = GetComponent<Collider2D>();
            if (collider)
            {
                collider.enabled = true;
            }
            m_sprite.sortingOrder = -1;
            // The object is moved to the player's position.
            transform.position = player.transform.position;
        }

        if (!MainMenu.IsCompletedTutorial() && !s_introedLootItem)
        {
            s_introedLootItem = true;
            GameStats.m_inGameMenu.SetTutPanelEnabled(InGameMenu.GUITutPanelType.Use, true, null);
        }
    }
    //----------------
    // Proc Methods
    //----------------
    private void ResetLootItem()
    {
        LootItemConfig itemCfg = GameStats.m_lootItemsUserInput.m_itemsWeight.lootItems[(int)m_itemID].item;
        m_name = itemCfg.itemName;
        m_sprite.sprite = itemCfg.avatar;
    }

    public static LootItemsDistributeByWeightConfig DistributeLootItems(
        LootItemsDistributeByWeightConfig weightCfg,
        LootItemsDistributeByGroupConfig groupCfg,
        LootItemsDistributeByMapLevelConfig mapLvlCfg,
        int map,
        int lvl,
        int[] equippingItems)
    {
        // Weights are changed on Instantiate clones of the configs, not on the passed-in objects.
        LootItemsDistributeByWeightConfig newWeightCfg = Instantiate(weightCfg);

        LootItemsDistributeByGroupConfig newGroupCfg = Instantiate(groupCfg);

        // Slot i is also group i, as Interact indexes LootItemId by group. An empty slot calls
        // Multiply with 0, and a filled one with the equipped item's rarity as an int.
        for (int i = 0; i < equippingItems.Length; i++)
        {
            if (equippingItems[i] < 0)
            {
                newGroupCfg.Multiply(i, 0);
            }
            else
            {
                LootItemConfig item = weightCfg.lootItems[equippingItems[i]].item;
                newGroupCfg.Multiply(i, (int)item.rarity);
            }
        }

        foreach (var item in newWeightCfg.lootItems)
        {
            float groupFactor = newGroupCfg.GetMultiplier((int)item.item.group, (int)item.item.rarity);
            // Rarity minus one is passed, so an item whose rarity casts to 3 reads entry 2 of the
            // map/level table.
            float mapLevelFactor = mapLvlCfg.GetMultiplier(map, lvl, (int)item.item.rarity - 1);
            // The final weight is base × group factor × map/level factor. E.g. 10 × 0.5 × 2 = 10.
            item.weight *= groupFactor * mapLevelFactor;
        }

        return newWeightCfg;
    }
}
