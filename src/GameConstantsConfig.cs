/*
 * Asset holding the game's global tuning numbers: lives, costs, ad and share rewards, cooldowns,
 * shop tables, chest loot lists, hints and rarity colours.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GameConstants", menuName = "Game Configs/GameConstants", order = 1)]
public class GameConstantsConfig : ScriptableObject
{
    /// <summary>
    /// Static slot for the shared asset; this class never assigns it, so it stays null until set
    /// from outside.
    /// </summary>
    public static GameConstantsConfig Instance;

    public int maxNumberLives;
    public int maxNumberLivesUnlocked;
    public int reviveCost;
    public int unlockLivingRoomChestCost;
    public int watchAdInLivingRoomReward;
    public int watchAdInIngameShopReward;
    public int dailyRewardValue;
    /// <summary>
    /// Cooldown fields in this asset are counted in minutes.
    /// </summary>
    public int dailyRewardCooldownMinutes;
    public int gameOverShareReward;
    public int gameOverShareCooldownMinutes;
    public int numberWatchAdInShop;
    public int watchAdInShopCooldownMinutes;
    
    public ShopTableConfig[]          ingameShopTables;
    public LootItemType[]             livingRoomChestItems;
    public LootItemType[]             bossRoomChestItems;
    public string[]                   hints;
    public LootItemRarityColor[]      itemsNameColors;
}
