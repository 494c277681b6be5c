/*
 * Builds the heroes' run content in code rather than loading it. BuildCompanions creates the pet,
 * robot and illusion prefabs, and BuildLoot reads two of them. BuildLoot also fills the weight,
 * group and map-level distribution tables, the loot item prefab, the pickups and the buffs. Every
 * public getter calls EnsureHeroes before returning its static field, so callers never read the
 * null defaults. Item writes each loot config into s_itemsWeight at the slot for its type, so
 * those slots must be added first.
 */
using System;
using UnityEngine;

/// <summary>
/// The heroes' run content: companions (pet, robot, hero illusion), every loot item with the
/// distribution configs HeroesManager and LootItemsUserInput want, the combo config, the pickups
/// and the buffs. Built together with GameContent.Heroes.cs.
/// </summary>
public static partial class GameContent
{
    /// <summary>
    /// These fields stay null until BuildCompanions and BuildLoot assign them, which is why every
    /// getter below calls EnsureHeroes before reading one.
    /// </summary>
    static GameObject s_petPrefab, s_robotPrefab, s_illusionPrefab, s_lootItemPrefab;
    static GameObject s_goldPickup, s_silverPickup, s_copperPickup, s_manaPickup;
    static ComboAttackConfig s_combo;
    static LootItemsDistributeByWeightConfig s_itemsWeight;
    static LootItemsDistributeByGroupConfig s_itemsGroupShop, s_itemsGroupLootRoom;
    static LootItemsDistributeByMapLevelConfig s_itemsMapLevel;
    static BuffsConfig s_buffs;

    public static ComboAttackConfig Combo { get { EnsureHeroes(); return s_combo; } }
    /// <summary>
    /// Every loot item config, indexed by (int)LootItemType, with its weight.
    /// </summary>
    public static LootItemsDistributeByWeightConfig ItemsWeight { get { EnsureHeroes(); return s_itemsWeight; } }
    public static LootItemsDistributeByGroupConfig ItemsGroupShop { get { EnsureHeroes(); return s_itemsGroupShop; } }
    public static LootItemsDistributeByGroupConfig ItemsGroupLootRoom { get { EnsureHeroes(); return s_itemsGroupLootRoom; } }
    public static LootItemsDistributeByMapLevelConfig ItemsMapLevel { get { EnsureHeroes(); return s_itemsMapLevel; } }
    /// <summary>
    /// A LootItem with no fixed type (it rolls one in Start); set its Source for shop/loot rooms.
    /// </summary>
    public static GameObject LootItemPrefab { get { EnsureHeroes(); return s_lootItemPrefab; } }
    public static BuffsConfig Buffs { get { EnsureHeroes(); return s_buffs; } }

    /// <summary>
    /// A companion: health from its EnemyConfig, a trigger body, a copy of a weapon prefab.
    /// </summary>
    static T Companion<T>(string name, string weapon, int health) where T : CompanionController
    {
        // The companion shares the "Player" tag and is a trigger, so it overlaps other bodies
        // rather than pushing them; the collider is lifted 0.4 units, the same height the weapon
        // is placed at below.
        GameObject go = SceneKit.Prefab(name, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(T));
        go.tag = "Player";
        go.GetComponent<CircleCollider2D>().isTrigger = true;
        go.GetComponent<CircleCollider2D>().offset = new Vector2(0, 0.4f);
        // A zero gravity scale keeps the Rigidbody2D from falling in this 2D scene.
        go.GetComponent<Rigidbody2D>().gravityScale = 0;
        // The health config is an asset named after the companion; health comes from the caller
        // (pet 30, robot and illusion 20).
        EnemyConfig config = SceneKit.Asset<EnemyConfig>(name);
        config.characterName = name;
        config.maxHealth = health;
        config.height = 1f;
        T companion = go.GetComponent<T>();
        companion.m_config = config;
        companion.m_animator = SceneKit.Params(SceneKit.MakeAnimator(go, "Hurt"), AnimatorControllerParameterType.Float, "Speed");
        // Object.Instantiate names the copy with a "(Clone)" suffix, so the next line restores the
        // plain weapon key; s_weapons must hold that key.
        GameObject gun = UnityEngine.Object.Instantiate(s_weapons[weapon], go.transform);
        gun.name = weapon;
        gun.transform.localPosition = new Vector3(0, 0.4f, 0);
        // The weapon's owner is the companion's root object, not the gun itself.
        gun.GetComponent<BaseWeapon>().m_owner = go;
        companion.m_currentWeapon = gun;
        return companion;
    }

    /// <summary>
    /// Must run before BuildLoot, which hands s_petPrefab to the evoke book and s_robotPrefab to
    /// the robot item; called later, both would still be null.
    /// </summary>
    static void BuildCompanions()
    {
        CompanionPet pet = Companion<CompanionPet>("Skeleton", "PetGun", 30);
        pet.m_restoreHealthTime = 3f;
        s_petPrefab = pet.gameObject;
        CompanionRobot robot = Companion<CompanionRobot>("Robot", "RobotGun", 20);
        robot.m_shootRate = 0.15f;
        robot.m_bulletsPerWave = new Vector2Int(3, 5);
        robot.m_waveRate = new Vector2(1f, 2f);
        s_robotPrefab = robot.gameObject;
        // The illusion shows its sprite on a child placed at its own renderer's centre.
        CompanionHeroIllusion illusion = Companion<CompanionHeroIllusion>("Illusion", "IllusionGun", 20);
        illusion.m_sprite = SceneKit.Make("Sprite", illusion.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        s_illusionPrefab = illusion.gameObject;
    }

    /// <summary>
    /// Indexed by (int)rarity, so the enum must have at most five values; slot 0 has weight 0 and
    /// the rarer slots get 10, 6, 3 and 1.
    /// </summary>
    static readonly float[] s_rarityWeights = { 0f, 10f, 6f, 3f, 1f };

    /// <summary>
    /// Creates a loot item asset named after its type, fills its shared fields and records it with
    /// its rarity weight in s_itemsWeight.
    /// </summary>
    static T Item<T>(LootItemType type, LootItemRarity rarity, LootItemGroup group, int quantity, float useTime = 0f) where T : LootItemConfig
    {
        T item = SceneKit.Asset<T>(type.ToString());
        item.itemName = type.ToString();
        item.avatar = SceneKit.BlankSprite();
        item.quantity = quantity;
        // A quantity of zero or less marks the item as unlimited; every melee item passes 0.
        item.isInfinity = quantity <= 0;
        item.useTime = useTime;
        item.useRate = 0.5f;
        item.positionOnHero = new Vector2(0.3f, 0.5f);
        item.group = group;
        item.rarity = rarity;
        // The cost doubles with each rarity step: integer rarity 1 gives 10 << 0 = 10, 2 gives 20,
        // 3 gives 40 and 4 gives 80.
        item.shopCost = 10 << ((int)rarity - 1);
        // Writes by index, so slot (int)type must already exist in lootItems; BuildLoot adds the
        // slots before any Item call, otherwise the List indexer throws.
        s_itemsWeight.lootItems[(int)type] = new LootItemsDistributeByWeightConfig.LootItemWeight { item = item, weight = s_rarityWeights[(int)rarity] };
        return item;
    }

    /// <summary>
    /// Builds a flat row-major table of rows * columns values, asking value(row, column) for each
    /// cell.
    /// </summary>
    static float[] Table(int rows, int columns, Func<int, int, float> value)
    {
        float[] data = new float[rows * columns];
        for (int i = 0; i < data.Length; i++)
        {
            // With 3 columns, cell i = 7 is row 7 / 3 = 2 and column 7 % 3 = 1.
            data[i] = value(i / columns, i % columns);
        }
        return data;
    }

    /// <summary>
    /// Every pickup shares the same pull behaviour (collect distance 5, speeds 4 and 12); only the
    /// name, component type and value differ.
    /// </summary>
    static GameObject Pickup<T>(string name, int value) where T : BasePickup
    {
        GameObject go = SceneKit.Prefab(name, typeof(SpriteRenderer), typeof(T));
        PickupConfig config = SceneKit.Asset<PickupConfig>(name);
        config.value = value;
        config.distanceToCollect = 5f;
        config.moveSpeed1 = 4f;
        config.moveSpeed2 = 12f;
        go.GetComponent<T>().m_config = config;
        return go;
    }

    static void BuildLoot()
    {
        // Combo levels are listed by rising damage threshold (50, 150, 300), each with a larger
        // gold multiplier.
        s_combo = SceneKit.Asset<ComboAttackConfig>("Combo");
        s_combo.cooldownSpeed = 20f;
        s_combo.levels = new[]
        {
            new ComboAttackConfig.ComboLevel { damageThreshold = 50, goldsMultiplier = 1.2f, popupMessage = "Combo!", messageColor = Color.yellow },
            new ComboAttackConfig.ComboLevel { damageThreshold = 150, goldsMultiplier = 1.5f, popupMessage = "Super combo!", messageColor = new Color(1f, 0.5f, 0f) },
            new ComboAttackConfig.ComboLevel { damageThreshold = 300, goldsMultiplier = 2f, popupMessage = "Ultra combo!", messageColor = Color.red },
        };

        s_itemsWeight = SceneKit.Asset<LootItemsDistributeByWeightConfig>("ItemsWeight");
        // Adds one empty slot for every type from 0 up to Robot, inclusive, so that Item can
        // assign any of those types by index.
        for (int i = 0; i <= (int)LootItemType.Robot; i++)
        {
            s_itemsWeight.lootItems.Add(new LootItemsDistributeByWeightConfig.LootItemWeight());
        }
        // Melee items: rarity, damage, swing, debuff chance.
        var melee = new (LootItemRarity rarity, int damage, string slash, int chance)[]
        {
            (LootItemRarity.Common, 6, "Slash", 0), (LootItemRarity.Rare, 9, "Slash", 0), (LootItemRarity.Legendary, 14, "Slash", 0),
            (LootItemRarity.Common, 7, "Slash", 0), (LootItemRarity.Rare, 10, "Slash", 0), (LootItemRarity.Legendary, 16, "Slash", 0),
            (LootItemRarity.Rare, 8, "FlameSlash", 40), (LootItemRarity.Uncommon, 6, "PoisonSlash", 40),
            (LootItemRarity.Uncommon, 6, "IceSlash", 30), (LootItemRarity.Common, 5, "Slash", 0), (LootItemRarity.Common, 4, "Slash", 0),
        };
        // Each melee row i becomes LootItemType i, so the row order has to match the first eleven
        // values of the enum.
        for (int i = 0; i < melee.Length; i++)
        {
            LootItemConfig_MeleeWeapon item = Item<LootItemConfig_MeleeWeapon>((LootItemType)i, melee[i].rarity, LootItemGroup.Melee, 0);
            // The swing config is named after the item's asset name; damage and slash effect come
            // from the row, and the other arguments are the same for every sword.
            item.m_meleeConfig = Cfg<MeleeWeaponConfig>(item.name + "Swing", melee[i].damage, 0.5f, 0, melee[i].slash);
            item.m_debuffChance = melee[i].chance;
        }
        // Thrown items: rarity, quantity, bomb, count, damage, explosion.
        var thrown = new (LootItemRarity rarity, int quantity, string bomb, int count, int damage, string effect)[]
        {
            (LootItemRarity.Common, 5, "Bomb", 3, 3, "Explosion"), (LootItemRarity.Common, 3, "Bomb", 1, 6, "Explosion"),
            (LootItemRarity.Uncommon, 3, "Bomb", 1, 10, "BigExplosion"), (LootItemRarity.Uncommon, 3, "Bomb", 1, 4, "PoisonCloud"),
            (LootItemRarity.Rare, 3, "Bomb", 1, 12, "BigExplosion"), (LootItemRarity.Rare, 3, "IceBomb", 1, 6, "Explosion"),
        };
        for (int i = 0; i < thrown.Length; i++)
        {
            // Thrown items use the consecutive types starting at Firecracker, so the six rows must
            // follow that part of the enum in order.
            LootItemType type = LootItemType.Firecracker + i;
            LootItemConfig_Grenade item = Item<LootItemConfig_Grenade>(type, thrown[i].rarity, LootItemGroup.Range, thrown[i].quantity);
            item.m_grenadeConfig = Cfg<RangingWeaponConfig>(item.name + "Throw", thrown[i].damage, 0, 0, thrown[i].bomb, 8f, thrown[i].count, 30f);
            // The row's effect name must be a key of s_effects.
            item.m_grenadeConfig.attackEffect = s_effects[thrown[i].effect];
        }
        Item<LootItemConfig_PowerDrink>(LootItemType.PowerDrink, LootItemRarity.Uncommon, LootItemGroup.Buff, 2, 8f).m_fireEffectPrefab = s_effects["PowerFire"];
        Item<LootItemConfig_Illusion>(LootItemType.Illusion, LootItemRarity.Rare, LootItemGroup.Buff, 2, 10f);
        // The evoke book summons the pet prefab built in BuildCompanions for 15 seconds.
        LootItemConfig_EvokeBook book = Item<LootItemConfig_EvokeBook>(LootItemType.Skeleton, LootItemRarity.Uncommon, LootItemGroup.Buff, 2);
        book.m_skeletonPrefab = s_petPrefab;
        book.m_skeletonLifetime = 15f;
        Item<LootItemConfig_Shield>(LootItemType.Shield, LootItemRarity.Common, LootItemGroup.Buff, 2, 6f).m_shieldPrefab = s_effects["ShieldBubble"];
        Item<LootItemConfig_Shadow>(LootItemType.Shadow, LootItemRarity.Common, LootItemGroup.Buff, 3, 4f).m_boostSpeed = 1.6f;
        // The robot item spawns the robot companion prefab for 12 seconds; it is the only
        // Legendary buff item.
        LootItemConfig_Robot robot = Item<LootItemConfig_Robot>(LootItemType.Robot, LootItemRarity.Legendary, LootItemGroup.Buff, 2);
        robot.m_robotPrefab = s_robotPrefab;
        robot.m_robotLifeTime = 12f;

        // Group tables: row = rarity (None..Legendary), column = group.
        float[] shop = { 1f, 1f, 0.8f, 0.5f, 0.25f };
        float[] lootRoom = { 1f, 0.6f, 1f, 1.2f, 0.6f };
        s_itemsGroupShop = SceneKit.Asset<LootItemsDistributeByGroupConfig>("ItemsGroupShop");
        // The lambda ignores the group column, so each rarity row repeats one value across every
        // group; shop[r] needs s_rarities to have at most five entries.
        s_itemsGroupShop.data = Table(LootItemsDistributeByGroupConfig.s_rarities.Length, LootItemsDistributeByGroupConfig.s_groups.Length, (r, g) => shop[r]);
        s_itemsGroupLootRoom = SceneKit.Asset<LootItemsDistributeByGroupConfig>("ItemsGroupLootRoom");
        s_itemsGroupLootRoom.data = Table(LootItemsDistributeByGroupConfig.s_rarities.Length, LootItemsDistributeByGroupConfig.s_groups.Length, (r, g) => lootRoom[r]);
        // Map-level table: row = map * 5 + level, column = rarity (Common..Legendary).
        s_itemsMapLevel = SceneKit.Asset<LootItemsDistributeByMapLevelConfig>("ItemsMapLevel");
        // Row 4 gives column 0 = 1, column 1 = 0.5 + 0.2 = 0.7, column 2 = 0.2 + 0.16 = 0.36 and
        // every later column 0.08; row 0 gives 0 to those later columns.
        s_itemsMapLevel.data = Table(LootItemsDistributeByMapLevelConfig.s_nMaps * LootItemsDistributeByMapLevelConfig.s_nLevels, LootItemsDistributeByMapLevelConfig.s_rarities.Length,
            (row, r) => r == 0 ? 1f : r == 1 ? 0.5f + 0.05f * row : r == 2 ? 0.2f + 0.04f * row : 0.02f * row);

        // The prefab sits on the "Interactive" layer with a 0.8 trigger and shows its item through
        // the child "Sprite" renderer.
        s_lootItemPrefab = SceneKit.Prefab("LootItem", typeof(CircleCollider2D), typeof(LootItem));
        s_lootItemPrefab.layer = LayerMask.NameToLayer("Interactive");
        Trigger(s_lootItemPrefab, 0.8f);
        LootItem loot = s_lootItemPrefab.GetComponent<LootItem>();
        loot.m_sprite = SceneKit.Make("Sprite", s_lootItemPrefab.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        loot.m_name = "Loot item";

        // Gold, silver and copper pickups each carry value 1; mana pickups carry 5.
        s_goldPickup = Pickup<GoldPickup>("GoldPickup", 1);
        s_silverPickup = Pickup<SilverPickup>("SilverPickup", 1);
        s_copperPickup = Pickup<CopperPickup>("CopperPickup", 1);
        s_manaPickup = Pickup<ManaPickup>("ManaPickup", 5);

        s_buffs = SceneKit.Asset<BuffsConfig>("Buffs");
        s_buffs.buffs = new BuffConfig[]
        {
            SceneKit.Asset<BuffConfig_BouncingBullet>("BouncingBullet"),
            SceneKit.Asset<BuffConfig_DropHealthPotion>("DropHealthPotion"),
            SceneKit.Asset<BuffConfig_ImmunePoison>("ImmunePoison"),
        };
        string[] descs = { "Bullets bounce off walls", "Enemies drop health potions", "Immune to poison" };
        // descs is matched to the buffs array by position, so both must keep the same order and
        // length.
        for (int i = 0; i < descs.Length; i++)
        {
            s_buffs.buffs[i].desc = descs[i];
            s_buffs.buffs[i].avatar = SceneKit.BlankSprite();
        }
    }
}
