using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// PlayerPrefs key names. Most keys hold ints; a missing key reads as the caller's default. Timed
/// keys store the wall-clock time of an event, so cooldowns keep running while the game is closed.
/// </summary>
public static class GameStorage
{
    // Progress of the current run
    public const string KEY_CURRENT_MAP = "CURRENT_MAP";
    public const string KEY_CURRENT_LEVEL = "CURRENT_LEVEL";
    public const string KEY_GOLDS = "GOLDS";
    public const string KEY_HERO_HEALTH = "HERO_HEALTH";
    public const string KEY_HERO_ARMOR = "HERO_ARMOR";
    public const string KEY_HERO_MANA = "HERO_MANA";
    public const string KEY_HERO_LIVES_AMOUNT = "HERO_LIVES_AMOUNT";
    public const string KEY_WEAPON_LEVEL = "WEAPON_LEVEL";
    public const string KEY_SESSION_KILLED_MONSTERS = "SESSION_KILLED_MONSTERS";
    public const string KEY_SESSION_PLAYED_TIME = "SESSION_PLAYED_TIME";
    public const string KEY_SESSION_REVIVE_STATUS = "SESSION_REVIVE_STATUS";

    /// <summary>
    /// Loot item id and quantity per LootItemGroup (Melee, Range, Buff).
    /// </summary>
    public static readonly string[] KEY_LOOT_ITEM_ID = { "LOOT_ITEM_ID_MELEE", "LOOT_ITEM_ID_RANGE", "LOOT_ITEM_ID_BUFF" };
    public static readonly string[] KEY_LOOT_ITEM_QUANTITY = { "LOOT_ITEM_QUANTITY_MELEE", "LOOT_ITEM_QUANTITY_RANGE", "LOOT_ITEM_QUANTITY_BUFF" };

    // Settings
    public const string KEY_DISABLED_MUSIC = "DISABLED_MUSIC";
    public const string KEY_DISABLED_SOUND = "DISABLED_SOUND";
    public const string KEY_IS_COMPLETE_TUTORIAL = "IS_COMPLETE_TUTORIAL";

    // Date of the first play
    public const string KEY_FIRST_DAY_PLAY = "FIRST_DAY_PLAY";
    public const string KEY_FIRST_MONTH_PLAY = "FIRST_MONTH_PLAY";
    public const string KEY_FIRST_YEAR_PLAY = "FIRST_YEAR_PLAY";

    // Purchases and shop; the unlock keys are also the UnlockID of ResourceConfig products
    public const string KEY_GEMS = "GEMS";
    public const string KEY_UNLOCKED_DAILY_REWARD = "UNLOCKED_DAILY_REWARD";
    public const string KEY_UNLOCKED_LIVING_ROOM_CHEST = "UNLOCKED_LIVING_ROOM_CHEST";
    public const string KEY_UNLOCKED_REVIVAL_DOLL = "UNLOCKED_REVIVAL_DOLL";
    public const string KEY_REMAINED_WATCH_AD_IN_SHOP = "REMAINED_WATCH_AD_IN_SHOP";

    // Part keys of the timed keys (see SetTimeKey)
    public const string PART_KEY_SHOP_DAILY_REWARD = "SHOP_DAILY_REWARD";
    public const string PART_KEY_WATCH_AD_IN_SHOP = "WATCH_AD_IN_SHOP";

    /// <summary>
    /// Prefix of a timed key: the stored value is the UTC time in ticks, as a string.
    /// </summary>
    public const string KEY_TIME_PREFIX = "TIME_";

    /// <summary>
    /// Level of a hero; -1 (or a missing key for non-free heroes) means the hero is not owned.
    /// </summary>
    public static string HeroLevelKey(int heroId)
    {
        return "HERO_LEVEL_" + heroId;
    }

    /// <summary>
    /// Hero id kept in a life slot; slot 0 is the hero currently played.
    /// </summary>
    public static string HeroLivesSlotKey(int slot)
    {
        return "HERO_LIVES_SLOT_" + slot;
    }

    /// <summary>
    /// Stores the current wall-clock time under the part key.
    /// </summary>
    public static void SetTimeKey(string partKey)
    {
        PlayerPrefs.SetString(KEY_TIME_PREFIX + partKey, DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// True when at least the given minutes have passed since SetTimeKey stored the part key, or
    /// when no time was ever stored.
    /// </summary>
    public static bool IsOverTime(string partKey, int minutes)
    {
        string key = KEY_TIME_PREFIX + partKey;
        long ticks;
        if (!PlayerPrefs.HasKey(key) || !long.TryParse(PlayerPrefs.GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks))
        {
            return true;
        }

        TimeSpan passed = DateTime.UtcNow - new DateTime(ticks, DateTimeKind.Utc);
        return passed.TotalMinutes >= minutes;
    }
}
