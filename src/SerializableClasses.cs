using UnityEngine;

/// <summary>
/// NTypes counts the types above it; new types go before it.
/// </summary>
public enum SpeedEffectorType
{
    ClearedRoom,
    Freeze,
    Stun,
    ElectricShock,
    ShadowLootItem,
    NTypes
}

public enum AdsType
{
    Rewarded,
    Interstitial
}

public enum HeroPurchaseType
{
    Free,
    Gems,
    Cash
}

/// <summary>
/// Unity serializes enums as integers, so new values go at the end to keep stored values meaning
/// the same.
/// </summary>
public enum MapObjectType
{
    None,
    Wall1,
    Wall2,
    Barrel,
    Crate,
    Rock,
    Totem,
    TrapExplosion,
    TrapFreeze,
    TrapPoison,
    TrapSpike,
    Totem2,
    Totem3,
    Totem4,
    Totem5,
    Totem6,
    Rock2,
    Rock3,
    Totem7,
}

public enum LootItemSource
{
    Unknown,
    Shop,
    LootRoom
}

public enum PyramidDevilState
{
    Normal,
    Berserk,
    Devil
}

/// <summary>
/// How the bolt moves from emitter to end point.
/// </summary>
public enum LightningWeaponMode
{
    /// <summary>
    /// All bolts are shot by emitter
    /// </summary>
    Emission,

    /// <summary>
    /// Each bolt will replace each other, and it move from the last point to new point, forming a chain
    /// </summary>
    Chain
}

/// <summary>
/// Ordered from no rarity (0) to the rarest.
/// </summary>
public enum LootItemRarity
{
    None,
    Common,
    Uncommon,
    Rare,
    Legendary
}

/// <summary>
/// Explicit values fix each item's number. Melee is 0–10, range 11–16, food 17, buffs 18–22, and
/// None is -1.
/// </summary>
public enum LootItemType
{
    None = -1,
    //Melee
    CommonSword = 0,
    RareSword = 1,
    LegendarySword = 2,

    CommonAxe = 3,
    RareAxe = 4,
    LegendaryAxe = 5,

    FlameSword = 6,
    PoisonSword = 7,
    IceMace = 8,
    Spear = 9,
    Knife = 10,

    //Range
    Firecracker = 11,
    Grenade = 12,
    Bomb = 13,
    PoisonBomb = 14,
    FireBomb = 15,
    IceBomb = 16,

    //Food - Drink
    PowerDrink = 17,

    //Buff
    Illusion = 18,
    Skeleton = 19,
    Shield = 20,
    Shadow = 21,
    Robot = 22
}

/// <summary>
/// NGroups counts the groups above it; new groups go before it.
/// </summary>
public enum LootItemGroup
{
    Melee,
    Range,
    Buff,
    NGroups
}
