/*
 * Builds the world's content in code: shared art and prefabs, the art themes, the layout colour
 * key, and the map, level and room designs. EnsureWorld runs once while s_portalPrefab is set and
 * alive. It first makes the hero content, then the portal, enemies, objects and maps in that
 * order. Deco records every prefab it makes in s_worldObjects by name. BuildObjects and BuildMaps
 * then look them up there. The same LegendColor function paints the layout textures and fills the
 * colour mapping, so each layout pixel matches the colour that names its object type.
 */
using System;
using System.Collections.Generic;
using DynamicMap;
using UnityEngine;

/// <summary>
/// The world's content: the maps and their levels (MapConfig_GameDesigner with rooms, layouts and
/// waves), the art themes (MapConfig_Art with tiles, obstacles, interactive objects, effects and
/// pickups), the layout colour mapping, clouds and islands, the game constants and the store and
/// ad products. Built once with the enemies (GameContent.Enemies.cs), rebuilt when its prefabs were
/// destroyed (EngineLoop.Reset).
/// </summary>
public static partial class GameContent
{
    // Store and ad product ids of ResourceConfig, for the shop's IAP buttons and ad item.
    public const string IAP_GEMS_SMALL = "gems_small", IAP_GEMS_MEDIUM = "gems_medium", IAP_GEMS_LARGE = "gems_large";
    public const string IAP_REVIVAL_DOLL = "revival_doll", IAP_DAILY_REWARD = "daily_reward";
    public const string ADS_GEMS_FIRST = "ads_gems_first", ADS_GEMS_LATER = "ads_gems_later";

    // Layout pictures: a character per cell, top row first; '.' is free floor.
    private const string LEGEND = "#%bcrtfx";
    /// <summary>
    /// Parallel to LEGEND: the character at index k in LEGEND stands for s_legendTypes[k], so both
    /// must keep the same length and order.
    /// </summary>
    private static readonly MapObjectType[] s_legendTypes =
    {
        MapObjectType.Wall1, MapObjectType.Wall2, MapObjectType.Barrel, MapObjectType.Crate,
        MapObjectType.Rock, MapObjectType.Totem, MapObjectType.TrapFreeze, MapObjectType.TrapExplosion
    };

    /// <summary>
    /// Doubles as the "already built" flag checked by EnsureWorld.
    /// </summary>
    private static GameObject s_portalPrefab;
    private static MapConfig_GameDesigner s_mapDesigner;
    private static MapConfig_Art[] s_mapArt;
    private static MapObjectTypeToColorMaping s_colorMapping;
    private static GameConstantsConfig s_gameConstants;
    private static ResourceConfig s_resources;
    private static GameObject[] s_clouds, s_islands;
    private static List<TutRoomObstacle> s_tutRoomObstacles;
    private static Dictionary<string, GameObject> s_worldObjects;

    /// <summary>Maps (Desert, Forest), each with three levels and a boss room on the last.</summary>
    public static MapConfig_GameDesigner MapDesigner { get { EnsureWorld(); return s_mapDesigner; } }
    public static MapObjectTypeToColorMaping ColorMapping { get { EnsureWorld(); return s_colorMapping; } }
    public static GameObject PortalPrefab { get { EnsureWorld(); return s_portalPrefab; } }
    public static List<TutRoomObstacle> TutRoomObstacles { get { EnsureWorld(); return s_tutRoomObstacles; } }
    public static GameObject[] Clouds { get { EnsureWorld(); return s_clouds; } }
    public static GameObject[] Islands { get { EnsureWorld(); return s_islands; } }
    public static GameConstantsConfig GameConstants { get { EnsureWorld(); return s_gameConstants; } }
    public static ResourceConfig Resources { get { EnsureWorld(); return s_resources; } }
    /// <summary>
    /// Obstacles (Barrel, Crate, Totem, FreezeTrap, Rock), interactive objects (HPPotion, MPPotion,
    /// MagicStone, AdsShop, StoneChest, SilverChest, GoldChest, HeroCage, Portal), ShopStand and effects.
    /// </summary>
    public static Dictionary<string, GameObject> WorldObjects { get { EnsureWorld(); return s_worldObjects; } }

    /// <summary>
    /// Builds the world content once and returns early afterwards.
    /// </summary>
    private static void EnsureWorld()
    {
        // UnityEngine.Object overloads ==, so a destroyed portal prefab also counts as null here
        // and the whole world is built again.
        if (s_portalPrefab != null)
        {
            return;
        }
        // Hero content comes first because BuildObjects and Theme read s_lootItemPrefab and the
        // pickup prefabs made there.
        EnsureHeroes();
        // The dictionary must exist before the portal, since Interactive registers it through
        // Deco.
        s_worldObjects = new Dictionary<string, GameObject>();
        s_portalPrefab = Interactive<Portal>("Portal", "Portal").gameObject;
        // Order matters: rooms look up s_enemies, and themes and tutorial obstacles look up
        // s_worldObjects entries made by BuildObjects.
        BuildEnemies();
        BuildObjects();
        BuildMaps();
    }

    private static Sprite Art(int w = 16, int h = 16, string name = "Blank")
    {
        // At 16 pixels per unit, a 16 x 16 sprite covers one world unit and a 16 x 48 wall covers
        // three; the pivot is the centre.
        Sprite sprite = Sprite.Create(SceneKit.Blank(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), 16f);
        sprite.name = name;
        return sprite;
    }

    private static GameObject Deco(string name, float lifetime, params Type[] components)
    {
        // Adds the extra components in the order given after the SpriteRenderer; only a positive
        // lifetime gets a ClipEvents entry.
        GameObject go = SceneKit.Prefab(name, typeof(SpriteRenderer));
        go.GetComponent<SpriteRenderer>().sprite = Art(16, 16, name);
        foreach (Type t in components)
        {
            go.AddComponent(t);
        }
        if (lifetime > 0)
        {
            ClipEvents.Add(go, null, lifetime, null);
        }
        // Registers the prefab under its name, replacing any earlier entry with that name, and
        // returns it.
        return s_worldObjects[name] = go;
    }

    /// <summary>
    /// An interactable is a decoration with a 1-unit trigger on the "Interactive" layer; the label
    /// is its displayed name.
    /// </summary>
    private static T Interactive<T>(string name, string label) where T : BaseInteractiveObj
    {
        GameObject go = Deco(name, 0, typeof(CircleCollider2D), typeof(T));
        go.layer = LayerMask.NameToLayer("Interactive");
        Trigger(go, 1f);
        T obj = go.GetComponent<T>();
        obj.m_name = label;
        return obj;
    }

    /// <summary>
    /// Breakable obstacles get a health config of their own that ignores knockback, and a mana drop
    /// chance.
    /// </summary>
    private static T Obstacle<T>(string name, int health, int manaChance) where T : BaseInteractiveObstacle
    {
        GameObject go = Deco(name, 0, typeof(BoxCollider2D), typeof(T));
        go.tag = "Destructable";
        go.layer = LayerMask.NameToLayer("Destructable");
        // A 0.9 box leaves a small gap inside a one-unit cell.
        go.GetComponent<BoxCollider2D>().size = new Vector2(0.9f, 0.9f);
        T obstacle = go.GetComponent<T>();
        EnemyConfig config = SceneKit.Asset<EnemyConfig>(name);
        config.characterName = name;
        config.maxHealth = health;
        config.knockbackAffect = 0;
        obstacle.m_config = config;
        obstacle.m_dropManaChance = manaChance;
        return obstacle;
    }

    /// <summary>
    /// All chests drop the shared loot item prefab, open through an "Open" animator and give gold
    /// within the given range.
    /// </summary>
    private static Chest MakeChest<T>(string name, Vector2Int golds) where T : Chest
    {
        T chest = Interactive<T>(name, "Chest");
        chest.m_lootItem = s_lootItemPrefab.GetComponent<LootItem>();
        chest.m_animator = SceneKit.MakeAnimator(chest.gameObject, "Open");
        chest.m_goldsRange = golds;
        return chest;
    }

    private static void BuildObjects()
    {
        // The barrel is the only obstacle that explodes, dealing 10 damage with an effect that
        // lasts one second.
        ExplosionObstacle barrel = Obstacle<ExplosionObstacle>("Barrel", 10, 20);
        barrel.m_explosionPrefab = Effect("Explosion");
        barrel.m_damage = 10;
        barrel.m_explosionLifetime = 1f;
        Obstacle<BaseInteractiveObstacle>("Crate", 10, 30);
        Obstacle<BaseInteractiveObstacle>("Totem", 30, 100);
        // s_targets is set to both players and enemies only while the freeze trap's shard config
        // is built, and the line after it puts back s_heroTargets for the configs that follow.
        s_targets = new[] { "Player", "Enemy" };
        Obstacle<FreezeObstacle>("FreezeTrap", 10, 20).m_weaponConfig = Cfg<RangingWeaponConfig>("FreezeShards", 2, 0, 0, "Freeze", 5f);
        s_targets = s_heroTargets;
        // The rock has a collider and an inner-wall tag but no health config, so it is not built
        // as an obstacle.
        GameObject rock = Deco("Rock", 0, typeof(BoxCollider2D));
        rock.tag = "InnerWall";

        Interactive<HPPortion>("HPPotion", "Health Potion").m_hpAmount = 5;
        Interactive<MPPortion>("MPPotion", "Mana Potion").m_mpAmount = 60;
        Interactive<MagicStone>("MagicStone", "Magic Stone");
        Interactive<AdsInInGameShop>("AdsShop", "Watch Ad");
        MakeChest<Chest>("StoneChest", new Vector2Int(2, 5));
        MakeChest<Chest>("SilverChest", new Vector2Int(4, 8));
        MakeChest<ChestBossRoom>("GoldChest", new Vector2Int(8, 12));
        // The cage shows a hero avatar and a dialog every 3 to 6 seconds, each lasting 1.5 to 2.5
        // seconds.
        HeroCage cage = Interactive<HeroCage>("HeroCage", "Free me!");
        cage.m_heroAvatar = SceneKit.Make("Avatar", cage.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        cage.m_dialog = SceneKit.MakeAnimator(SceneKit.Make("Dialog", cage.transform, typeof(SpriteRenderer)), "Start", "End");
        cage.m_heroCage = SceneKit.MakeAnimator(cage.gameObject, "Unleash");
        cage.m_showDialogRate = new Vector2(3f, 6f);
        cage.m_dialogLength = new Vector2(1.5f, 2.5f);
        Deco("ShopStand", 0);
        Deco("PortalEffect", 0);
        Deco("SpawnEffect", 0.6f);
        Deco("UpgradeEffect", 1f);

        // Clouds are named Cloud0 to Cloud2 and islands Island0 and Island1 in s_worldObjects.
        s_clouds = new GameObject[3];
        s_islands = new GameObject[2];
        for (int i = 0; i < s_clouds.Length; i++)
        {
            s_clouds[i] = Deco("Cloud" + i, 0, typeof(CloudController));
            s_clouds[i].GetComponent<CloudController>().m_speedLimit = new Vector2(0.3f, 0.8f);
        }
        for (int i = 0; i < s_islands.Length; i++)
        {
            s_islands[i] = Deco("Island" + i, 0, typeof(IslandController));
            IslandController island = s_islands[i].GetComponent<IslandController>();
            island.m_scale = new Vector2(0.5f, 1.2f);
            island.m_moveByCameraAmountLimit = new Vector2(0.05f, 0.3f);
        }

        // Needs the Crate, Barrel and Totem prefabs made earlier in this method.
        s_tutRoomObstacles = new List<TutRoomObstacle>
        {
            new TutRoomObstacle { prefab = s_worldObjects["Crate"], position = new Vector3(-2, 1, 0) },
            new TutRoomObstacle { prefab = s_worldObjects["Barrel"], position = new Vector3(2, -1, 0) },
            new TutRoomObstacle { prefab = s_worldObjects["Totem"], position = new Vector3(0, 2, 0) },
        };

        s_gameConstants = SceneKit.Asset<GameConstantsConfig>("GameConstants");
        GameConstantsConfig c = s_gameConstants;
        c.maxNumberLives = 3;
        c.maxNumberLivesUnlocked = 5;
        c.reviveCost = 10;
        c.unlockLivingRoomChestCost = 20;
        c.watchAdInLivingRoomReward = 50;
        c.watchAdInIngameShopReward = 30;
        c.dailyRewardValue = 5;
        // 24 * 60 = 1440 minutes, one day.
        c.dailyRewardCooldownMinutes = 24 * 60;
        c.gameOverShareReward = 5;
        c.gameOverShareCooldownMinutes = 24 * 60;
        c.numberWatchAdInShop = 3;
        c.watchAdInShopCooldownMinutes = 60;
        // The first table offers only the loot item at price 0; the others pair two objects with
        // their prices and weights.
        c.ingameShopTables = new[]
        {
            ShopTable(s_lootItemPrefab, 0, 1),
            ShopTable(s_worldObjects["HPPotion"], 15, 60, s_worldObjects["MPPotion"], 10, 40),
            ShopTable(s_worldObjects["MagicStone"], 0, 70, s_worldObjects["AdsShop"], 0, 30),
        };
        // Chest item lists name fixed types; the boss chest holds the legendary melee items,
        // FireBomb and Robot.
        c.livingRoomChestItems = new[] { LootItemType.CommonSword, LootItemType.CommonAxe, LootItemType.Firecracker, LootItemType.PowerDrink };
        c.bossRoomChestItems = new[] { LootItemType.LegendarySword, LootItemType.LegendaryAxe, LootItemType.FireBomb, LootItemType.Robot };
        c.hints = new[] { "Stand by an object and press Interact.", "Break crates and totems for mana.", "Kill enemies fast to grow your combo." };
        c.itemsNameColors = new[]
        {
            new LootItemRarityColor { rarity = LootItemRarity.Common, color = Color.white },
            new LootItemRarityColor { rarity = LootItemRarity.Uncommon, color = Color.green },
            new LootItemRarityColor { rarity = LootItemRarity.Rare, color = Color.blue },
            new LootItemRarityColor { rarity = LootItemRarity.Legendary, color = Color.yellow },
        };

        s_resources = SceneKit.Asset<ResourceConfig>("Resources");
        s_resources.m_iapProducts = new List<ResourceConfig.Product>
        {
            Product(IAP_GEMS_SMALL, 50, null), Product(IAP_GEMS_MEDIUM, 150, null), Product(IAP_GEMS_LARGE, 400, null),
            Product(IAP_REVIVAL_DOLL, 0, GameStorage.KEY_UNLOCKED_REVIVAL_DOLL), Product(IAP_DAILY_REWARD, 0, GameStorage.KEY_UNLOCKED_DAILY_REWARD),
        };
        s_resources.m_adsProducts = new List<ResourceConfig.Product> { Product(ADS_GEMS_FIRST, 5, null), Product(ADS_GEMS_LATER, 2, null) };
    }

    /// <summary>A shop table from (prefab, price, weight) triples.</summary>
    private static ShopTableConfig ShopTable(params object[] items)
    {
        // Integer division turns every three arguments into one entry and drops a trailing
        // incomplete triple; 6 arguments give 2 entries.
        ShopTableConfig table = new ShopTableConfig { itemConfigs = new ShopTableItemConfig[items.Length / 3] };
        for (int i = 0; i < table.itemConfigs.Length; i++)
        {
            // Each price and weight must be passed as an int, or the cast from object throws.
            table.itemConfigs[i] = new ShopTableItemConfig { prefab = (GameObject)items[3 * i], price = (int)items[3 * i + 1], weight = (int)items[3 * i + 2] };
        }
        return table;
    }

    private static ResourceConfig.Product Product(string id, int gems, string unlockId)
    {
        // The product id also serves as its name; unlockId is null for products that only give
        // gems.
        return new ResourceConfig.Product { Name = id, ProductId = id, RewardGem = gems, UnlockID = unlockId };
    }

    private static MapConfig_Art.MapTile Tile(string name, int weight, bool isWall)
    {
        GameObject go = SceneKit.Prefab(name, typeof(SpriteRenderer));
        // Wall tiles are three units tall and get a one-unit "Shadow" child; floor tiles are a
        // single unit.
        go.GetComponent<SpriteRenderer>().sprite = Art(16, isWall ? 48 : 16, name);
        if (isWall)
        {
            SceneKit.Make("Shadow", go.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = Art(16, 16, name + "Shadow");
        }
        return new MapConfig_Art.MapTile { name = name, prefab = go, weight = weight };
    }

    private static MapConfig_Art Theme(string name, MapConfig_Art.MapObstacle[] obstacles)
    {
        MapConfig_Art art = SceneKit.Asset<MapConfig_Art>(name);
        // Each theme has one common and one rarer floor tile (weights 10 and 2) and two wall tiles
        // (5 and 1), all named with the theme prefix.
        art.floorTiles = new[] { Tile(name + "Floor", 10, false), Tile(name + "FloorCracked", 2, false) };
        art.wallTiles = new[] { Tile(name + "Wall", 5, true), Tile(name + "Wall2", 1, true) };
        art.obstacleTiles = obstacles;
        art.undergroundDecos = new MapConfig_Art.UndergroundDeco[0];
        art.startRoomSize = new Vector2Int(9, 9);
        art.portalRoomSize = new Vector2Int(7, 7);
        art.shopRoomSize = new Vector2Int(11, 9);
        art.lootRoomSize = new Vector2Int(7, 7);
        art.corridorSize = new Vector2Int(3, 3);
        // Most effects point to the same SpawnEffect prefab; only upgrade and portal have their
        // own.
        art.enemySpawnEffect = art.playerSpawnEffect = art.playerUnspawnEffect = art.chestSpawnEffect = s_worldObjects["SpawnEffect"];
        art.dizzyEffect = art.pickManaEffect = art.pickHealthEffect = art.pickGoldEffect = s_worldObjects["SpawnEffect"];
        art.upgradeWeaponEffect = s_worldObjects["UpgradeEffect"];
        art.portalEffect = s_worldObjects["PortalEffect"];
        art.stoneChestPrefab = s_worldObjects["StoneChest"];
        art.silverChestPrefab = s_worldObjects["SilverChest"];
        art.goldChestPrefab = s_worldObjects["GoldChest"];
        art.heroCagePrefab = s_worldObjects["HeroCage"];
        art.shopPrefab = s_worldObjects["ShopStand"];
        art.manaPickup = s_manaPickup;
        art.goldPickup = s_goldPickup;
        art.silverPickup = s_silverPickup;
        art.copperPickup = s_copperPickup;
        art.hpPortionPickup = s_worldObjects["HPPotion"];
        art.mpPortionPickup = s_worldObjects["MPPotion"];
        art.themeMusic = SceneKit.Clip(name + "Theme");
        return art;
    }

    /// <summary>A layout texture from a picture (see LEGEND); names with "rot" may be turned.</summary>
    private static Texture2D Layout(string name, params string[] rows)
    {
        // Texture width comes from the first row and height from the row count; every row must be
        // as long as the first, or indexing throws.
        Texture2D tex = SceneKit.Blank(rows[0].Length, rows.Length);
        tex.name = name;
        for (int y = 0; y < rows.Length; y++)
        {
            for (int x = 0; x < rows[0].Length; x++)
            {
                // Texture row y = 0 is the bottom, so it reads the last string; any character not
                // in LEGEND, such as '.', becomes white.
                int k = LEGEND.IndexOf(rows[rows.Length - 1 - y][x]);
                tex.SetPixel(x, y, k < 0 ? Color.white : (Color)LegendColor(k));
            }
        }
        tex.Apply();
        return tex;
    }

    private static Color32 LegendColor(int k)
    {
        // Gives each legend index its own red value from 20 (k = 0) to 195 (k = 7); 'b' at index 2
        // is (70, 128, 64).
        return new Color32((byte)(20 + 25 * k), 128, 64, 255);
    }

    /// <summary>A fighting room: waves as "min-max Kind Kind:weight | ...", and its layouts.</summary>
    private static RoomConfig Room(string waves, params Texture2D[] layouts)
    {
        List<MapConfig_GameDesigner.WaveConfig> list = new List<MapConfig_GameDesigner.WaveConfig>();
        // "2-3 Beast Bug:2 | 2-2 Flower Melee" becomes two waves: 2 to 3 enemies of Beast (weight
        // 1) and Bug (weight 2), then exactly 2 of Flower and Melee.
        foreach (string wave in waves.Split('|'))
        {
            // Parts are split on single spaces, so words must be separated by exactly one space.
            string[] parts = wave.Trim().Split(' ');
            string[] range = parts[0].Split('-');
            MapConfig_GameDesigner.EnemyConfig[] enemies = new MapConfig_GameDesigner.EnemyConfig[parts.Length - 1];
            for (int i = 1; i < parts.Length; i++)
            {
                string[] kw = parts[i].Split(':');
                // Each enemy name must be a key of s_enemies, which BuildEnemies fills before
                // BuildMaps runs.
                enemies[i - 1] = new MapConfig_GameDesigner.EnemyConfig { name = kw[0], prefab = s_enemies[kw[0]], weight = kw.Length > 1 ? int.Parse(kw[1]) : 1 };
            }
            list.Add(new MapConfig_GameDesigner.WaveConfig { min = int.Parse(range[0]), max = int.Parse(range[1]), enemiesConfig = enemies });
        }
        return new RoomConfig { layouts = layouts, wavesConfig = list.ToArray() };
    }

    /// <summary>
    /// A shop or loot room: no layouts and no waves, named after its shop type.
    /// </summary>
    private static RoomConfig Side(RoomConfig.ShopType type)
    {
        return new RoomConfig { name = type.ToString(), layouts = new Texture2D[0], wavesConfig = new MapConfig_GameDesigner.WaveConfig[0], shopType = type };
    }

    /// <summary>
    /// A level holds its rooms in the given order and the gems it rewards.
    /// </summary>
    private static MapConfig_GameDesigner.LevelConfig Level(int gems, params RoomConfig[] rooms)
    {
        return new MapConfig_GameDesigner.LevelConfig { roomsConfig = rooms, gemsReward = gems };
    }

    private static void BuildMaps()
    {
        s_colorMapping = SceneKit.Asset<MapObjectTypeToColorMaping>("MapObjectTypeToColorMapping");
        s_colorMapping.mapping = new List<MapObjectTypeToColorMaping.ObjectToColor>();
        // Maps every LEGEND character's object type to the colour Layout paints for it.
        for (int k = 0; k < LEGEND.Length; k++)
        {
            s_colorMapping.mapping.Add(new MapObjectTypeToColorMaping.ObjectToColor { name = s_legendTypes[k].ToString(), type = s_legendTypes[k], color32 = LegendColor(k) });
        }
        string[] obstacleNames = { null, null, "Barrel", "Crate", "Rock", "Totem", "FreezeTrap", "Barrel" };
        // The two wall characters are skipped, so the six obstacle characters from 'b' onward each
        // become an obstacle entry.
        MapConfig_Art.MapObstacle[] obstacles = new MapConfig_Art.MapObstacle[LEGEND.Length - 2];
        for (int k = 2; k < LEGEND.Length; k++)
        {
            // Both trap characters use existing prefabs: 'f' uses FreezeTrap and 'x' uses Barrel.
            obstacles[k - 2] = new MapConfig_Art.MapObstacle { name = obstacleNames[k], type = s_legendTypes[k], prefab = s_worldObjects[obstacleNames[k]] };
        }
        s_mapArt = new[] { Theme("Desert", obstacles), Theme("Forest", obstacles) };

        // Layout sizes are 13 x 11 for pillars, 11 x 11 for ring, 15 x 9 for halls and 15 x 13 for
        // the open arena.
        Texture2D pillars = Layout("pillars",
            ".............",
            ".............",
            "..#.......#..",
            "..#...c...#..",
            ".....b.t.....",
            ".............",
            ".....t.b.....",
            "..#...c...#..",
            "..#.......#..",
            ".............",
            ".............");
        Texture2D ring = Layout("ring_rot",
            "...........",
            ".r.......r.",
            "...........",
            "...%%.%%...",
            "...%...%...",
            ".....f.....",
            "...%...%...",
            "...%%.%%...",
            "...........",
            ".r.......r.",
            "...........");
        Texture2D halls = Layout("halls_rot",
            "...............",
            "..c.........c..",
            "...###...###...",
            "...............",
            "......b.x......",
            "...............",
            "...###...###...",
            "..t.........t..",
            "...............");
        Texture2D arena = Layout("arena",
            "...............",
            ".r...........r.",
            "...............",
            "...............",
            "...............",
            "...............",
            "...............",
            "...............",
            "...............",
            "...............",
            "...............",
            ".r...........r.",
            "...............");

        s_mapDesigner = SceneKit.Asset<MapConfig_GameDesigner>("MapConfig_GameDesigner");
        // Gem rewards rise by level, 2, 3 and 5 in the desert and 3, 4 and 6 in the forest; both
        // boss rooms use the arena.
        s_mapDesigner.mapsConfig = new[]
        {
            new MapConfig_GameDesigner.MapLevelConfig
            {
                // The desert boss room holds one PyramidDevil wave, while the forest boss room
                // adds a second wave after the GoblinPriest.
                name = "Desert", themeConfig = s_mapArt[0],
                bossRoomConfig = Room("1-1 PyramidDevil", arena),
                levelsConfig = new[]
                {
                    Level(2, Room("1-2 Melee Bug | 2-3 Melee Ranger", pillars), Room("2-3 Beast Bug:2 | 2-2 Flower Melee", ring), Side(RoomConfig.ShopType.Shop)),
                    Level(3, Room("2-3 Ranger Scorpion | 2-3 Bomb Melee", halls, ring), Side(RoomConfig.ShopType.LootRoom), Room("2-3 Worm Bug | 3-4 Melee Beast", pillars)),
                    Level(5, Room("3-4 Melee Ranger Bomb | 2-3 Scorpion Flower", ring), Room("3-4 Beast Worm Bug", halls)),
                },
            },
            new MapConfig_GameDesigner.MapLevelConfig
            {
                name = "Forest", themeConfig = s_mapArt[1],
                bossRoomConfig = Room("1-1 GoblinPriest | 2-3 Melee Ranger", arena),
                levelsConfig = new[]
                {
                    Level(3, Room("2-3 Scorpion Ranger | 3-4 Bug Bomb", halls), Side(RoomConfig.ShopType.Shop), Room("3-4 Melee Worm Flower", pillars)),
                    Level(4, Room("3-4 Beast Ranger:2 | 3-4 Scorpion Bomb", ring), Side(RoomConfig.ShopType.LootRoom), Room("3-5 Melee Bug Worm", halls)),
                    Level(6, Room("4-5 Beast Ranger Bomb | 3-4 Worm Flower Scorpion", pillars, halls), Room("4-5 Melee Beast Bug", ring)),
                },
            },
        };
    }
}
