/*
 * Plays the gameplay scene through input and direct calls and checks the results. It covers level
 * building and the minimap, movement and camera, weapon switching, room fights and gates, enemy
 * state machines and bosses, combo and drops, world objects, loot items and companions, the HUD
 * and tutorial, pause, the portal and revival. Input goes through CrossPlatformInputManager, and
 * time passes through Frames and EngineLoop.RunSeconds, so the game's own updates react to each
 * step. Press and Walk release whatever they set, InteractAt moves the hero before pressing
 * Interact, Spawn places an enemy next to the hero, and KillAll clears a room wave by wave.
 */
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using RoomTypes = DynamicMap.MapLayoutStruct.RoomTypes;

/// <summary>The gameplay jobs (J16-J27), driven through the gameplay scene as the start builds it.</summary>
public class GameplayJobTests : GameTest
{
    /// <summary>
    /// Read afresh on each use, because a revived or replaced hero is a different PlayerController.
    /// </summary>
    static PlayerController Hero => GameStats.m_playerController;
    static MapGenerator Map => GameStats.m_mapGenerator;

    /// <summary>
    /// Holds the button for the given frames, then releases it and waits two more frames, so the
    /// next Press is seen as a new button-down.
    /// </summary>
    static void Press(string button, int frames = 2)
    {
        CrossPlatformInputManager.SetButtonDown(button);
        Frames(frames);
        CrossPlatformInputManager.SetButtonUp(button);
        Frames(2);
    }

    /// <summary>
    /// Both axes are set back to zero and one frame is run, so the hero does not keep moving into
    /// the next step.
    /// </summary>
    static void Walk(float x, float y, float seconds)
    {
        CrossPlatformInputManager.SetAxis("Horizontal", x);
        CrossPlatformInputManager.SetAxis("Vertical", y);
        EngineLoop.RunSeconds(seconds);
        CrossPlatformInputManager.SetAxisZero("Horizontal");
        CrossPlatformInputManager.SetAxisZero("Vertical");
        Frames(1);
    }

    /// <summary>Stands the hero on an object (or spot) and presses Interact.</summary>
    static void InteractAt(Vector3 position)
    {
        Hero.transform.position = position;
        // Two frames pass after the move and before the press, so the game can take in where the
        // hero now stands.
        Frames(2);
        Press(BaseInteractiveObj.INTERACT_BUTTON);
    }

    static RoomController FightRoom()
    {
        // A Normal room counts only if it has at least one wave. First throws when no room
        // qualifies.
        return Map.Rooms.First(r => r.RoomType == RoomTypes.Normal && r.Waves != null && r.Waves.Length > 0);
    }

    static EnemyController Spawn(string kind, Vector3 offset)
    {
        RoomController room = Hero.BelongingRoom;
        room.SpawnEnemies(new List<GameObject> { GameContent.Enemies[kind] }, true);
        // The newest enemy is taken to be the last EnemyController under the room, and it is moved
        // to the hero's position plus the offset.
        EnemyController enemy = room.GetComponentsInChildren<EnemyController>().Last();
        enemy.transform.position = Hero.transform.position + offset;
        return enemy;
    }

    /// <summary>Kills the room's enemies, wave after wave, until it is cleared (20 s at most).</summary>
    static void KillAll(RoomController room)
    {
        // Each pass deals 100000 damage to every enemy and then waits one second, so a later wave
        // can appear before the next pass. There are at most 20 passes.
        for (int i = 0; i < 20 && !room.IsCleared; i++)
        {
            foreach (EnemyController e in room.GetComponentsInChildren<EnemyController>())
            {
                e.TakeDamage(100000, false, "test");
            }
            EngineLoop.RunSeconds(1f);
        }
    }

    static bool Active(string name)
    {
        GameObject go = Find(name);
        // A missing object and an inactive one both count as not shown.
        return go != null && go.activeInHierarchy;
    }

    static int ActiveImages(GameObject root)
    {
        // Counts only the images that are active in the hierarchy, which are the ones currently
        // shown.
        return root.GetComponentsInChildren<Image>().Count(i => i.gameObject.activeInHierarchy);
    }

    [Fact]
    public void J16_TheLevelIsBuiltWithWalledRoomsObstaclesAPortalAndTheHeroInTheStartRoomAndTheMinimapReveals()
    {
        StartGameplay();
        Frames(3);
        // There is one RoomController per generated grid position, with the start room first.
        // Exactly one portal exists, and it sits in the Portal room.
        Assert.Equal(Map.Layout.generatedPositions.Count, Map.Rooms.Count);
        RoomController start = Map.Rooms[0];
        Assert.True(start.IsInRoom(Hero.transform.position, false));
        Assert.Equal(RoomTypes.Portal, Assert.Single(Object.FindObjectsOfType<Portal>()).GetComponentInParent<RoomController>().RoomType);
        Assert.NotEmpty(Object.FindObjectsOfType<BaseInteractiveObstacle>());
        Assert.NotEmpty(Object.FindObjectsOfType<CloudController>());
        Assert.NotEmpty(Object.FindObjectsOfType<IslandController>());

        // The walls keep the hero in: walk for 3 s towards a side without a gate.
        Vector2Int grid = start.GridPosition;
        // Picks the first side of the start room that has no gate, trying left, right, then up.
        // Down is used when the other three all have gates.
        Vector2 dir = !Map.Layout.HasLeftGate(grid) ? Vector2.left : !Map.Layout.HasRightGate(grid) ? Vector2.right
            : !Map.Layout.HasTopGate(grid) ? Vector2.up : Vector2.down;
        // On the way an island in view follows the camera by its share of the camera's move.
        Transform camera = Camera.main.transform;
        IslandController island = Object.FindObjectsOfType<IslandController>()[0];
        // The island is put under the camera at z 0 so that it is in view.
        island.transform.position = new Vector3(camera.position.x, camera.position.y, 0);
        Frames(1);
        Vector3 camera0 = camera.position, island0 = island.transform.position;
        Walk(dir.x, dir.y, 0.5f);
        // The share is the island's movement divided by the camera's movement over the same half
        // second. For example, a camera move of 2 with an island move of 1 gives 0.5, which must
        // lie within m_moveByCameraAmountLimit.
        float share = Vector2.Distance(island.transform.position, island0) / Vector2.Distance(camera.position, camera0);
        Assert.InRange(share, island.m_moveByCameraAmountLimit.x, island.m_moveByCameraAmountLimit.y);
        // After 3 s in total towards a side without a gate, the hero must still be inside the
        // start room.
        Walk(dir.x, dir.y, 2.5f);
        Assert.True(start.IsInRoom(Hero.transform.position, false));
        // An island of a fixed size is still seen.
        IslandController fixedSize = Object.Instantiate(island.gameObject).GetComponent<IslandController>();
        fixedSize.m_scale = new Vector2(1f, 1f);
        Frames(1);
        // With m_scale set to (1, 1), the test expects the sprite's alpha to be 0.2.
        Assert.Equal(0.2f, fixedSize.GetComponent<SpriteRenderer>().color.a, 3);

        // The minimap shows the start room and its neighbour; entering the next room reveals more.
        GameObject minimap = Find("Minimap");
        int shown = ActiveImages(minimap);
        // At least the start room and one neighbour are shown, and at most three images per room.
        Assert.InRange(shown, 2, Map.Rooms.Count * 3);
        // The hero is made unhurtable so that enemies in the next room cannot interfere with the
        // check.
        Hero.IsUnhurtable = true;
        Hero.transform.position = Map.Rooms[1].CentrePosition();
        Frames(2);
        Assert.True(ActiveImages(minimap) > shown);
    }

    [Fact]
    public void J17_TheJoystickMovesTheHeroTheCameraFollowsAndAttackShootsTheNearestEnemy()
    {
        StartGameplay();
        Hero.IsUnhurtable = true;
        Transform camera = Camera.main.transform;
        Vector3 start = Hero.transform.position;
        Walk(1, 0, 0.4f);
        // Half a second of full right input is 0.4 s here, and it must move the hero 1.5 to 2.5
        // units: about 3.75 to 6.25 units per second.
        Assert.InRange(Hero.transform.position.x - start.x, 1.5f, 2.5f);
        EngineLoop.RunSeconds(2f);
        Assert.InRange(Mathf.Abs(camera.position.x - Hero.transform.position.x), 0f, 0.5f);

        RoomController room = FightRoom();
        Hero.transform.position = room.CentrePosition();
        Frames(3);
        EnemyController[] enemies = room.GetComponentsInChildren<EnemyController>();
        Assert.NotEmpty(enemies);
        int health = enemies.Sum(e => e.CurrentHealth);
        CrossPlatformInputManager.SetButtonDown(PlayerController.K_ATTACK_BUTTON);
        Frames(1);
        BaseWeapon weapon = Hero.m_currentWeapon.GetComponent<BaseWeapon>();
        // On the first frame of Attack, the weapon's Target is the room's enemy nearest to the
        // hero.
        Assert.Equal(room.GetNearestEnemy(Hero.transform, false), weapon.Target);
        EngineLoop.RunSeconds(2f);
        CrossPlatformInputManager.SetButtonUp(PlayerController.K_ATTACK_BUTTON);
        // Unity's bool conversion counts a destroyed enemy as 0 health, so a kill also lowers the
        // sum.
        Assert.True(enemies.Sum(e => e ? e.CurrentHealth : 0) < health);
        Assert.True(Hero.CurrentMana < Hero.MaxMana);
        Assert.InRange(Vector2.Distance(camera.position, Hero.transform.position), 0f, 1.5f);
    }

    [Fact]
    public void J18_EveryWeaponKindFiresAndHurtsAndTheHeroSwitchesToMeleeUpClose()
    {
        StartGameplay();
        EnemyController near = Spawn("Melee", new Vector3(1, 0, 0));
        Frames(2);
        // An enemy 1 unit away makes the hero hold a melee weapon. Moved 5 units further away, it
        // makes the hero switch to a ranged weapon.
        Assert.NotNull(Hero.m_currentWeapon.GetComponent<MeleeWeapon>());
        near.transform.position += new Vector3(5, 0, 0);
        Frames(2);
        Assert.NotNull(Hero.m_currentWeapon.GetComponent<RangingWeapon>());
        Object.Destroy(near.gameObject);

        foreach (string kind in GameContent.WeaponKinds.ToList())
        {
            GameObject prefab = GameContent.Weapon(kind);
            EnemyController foe = Spawn("Melee", new Vector3(1.2f, 0, 0));
            foe.Freeze(100f, 0f);
            // A weapon whose enemiesTags include "Player" is an enemy weapon, so the frozen foe
            // wields it against the hero. Otherwise the hero wields it against the foe and is made
            // unhurtable.
            bool isFoes = prefab.GetComponent<BaseWeapon>().m_config.enemiesTags.Contains("Player");
            BaseActorController owner = isFoes ? foe : Hero, victim = isFoes ? Hero : foe;
            Hero.IsUnhurtable = !isFoes;
            // 1000 health keeps the hero alive through enemy weapons, so the loss can be measured.
            Hero.CurrentHealth = 1000;
            BaseWeapon weapon = Object.Instantiate(prefab, owner.transform).GetComponent<BaseWeapon>();
            weapon.transform.localPosition = new Vector3(0, 0.4f, 0);
            weapon.m_owner = owner.gameObject;
            Frames(1);
            // Health and armor are summed, because a hit may only take armor.
            int before = victim.CurrentHealth + victim.CurrentArmor;
            bool hit = false;
            // Each of up to four cycles sets the target, calls BeforeAttack and Attack, waits 1.1
            // s, calls EndAttack and waits 0.5 s. The loop stops at the first hit.
            for (int i = 0; i < 4 && !hit; i++)
            {
                weapon.Target = victim.transform;
                weapon.BeforeAttack();
                weapon.Attack();
                EngineLoop.RunSeconds(1.1f);
                weapon.EndAttack();
                EngineLoop.RunSeconds(0.5f);
                // Hurt, killed, or (freezing bullets) frozen by the debuff it carries.
                hit = !victim || victim.CurrentHealth + victim.CurrentArmor < before || victim.GetComponentInChildren<BaseDebuff>();
            }
            Assert.True(hit, kind + " hurt nothing");
            Object.Destroy(weapon.gameObject);
            if (foe)
            {
                Object.Destroy(foe.gameObject);
            }
            Frames(2);
        }

        // A bow drawn again soon after a release counts only the new charge's steps.
        BowWeapon bow = Object.Instantiate(GameContent.Weapon("Bow"), Hero.transform).GetComponent<BowWeapon>();
        bow.m_owner = Hero.gameObject;
        Frames(1);
        bow.BeforeAttack();
        EngineLoop.RunSeconds(0.6f);
        bow.EndAttack();
        Frames(1);
        bow.BeforeAttack();
        EngineLoop.RunSeconds(0.4f);
        // The expected power of 1 comes from the 0.4 s draw alone, after the earlier 0.6 s draw
        // was released.
        Assert.Equal(1, Object.FindObjectOfType<BowPowerBar>().m_power);
    }

    [Fact]
    public void J19_WalkingIntoARoomSpawnsItsWavesAndShutsItsGatesUntilTheAttackClearsIt()
    {
        StartGameplay();
        Hero.IsUnhurtable = true;
        RoomController room = FightRoom();
        GameObject gate = room.m_gates[0];
        Vector3 inward = (room.transform.position - gate.transform.position);
        // Snaps the vector from gate to room centre to the unit vector of its larger axis,
        // pointing into the room. For example, (-3, 1) becomes (-1, 0).
        inward = Mathf.Abs(inward.x) > Mathf.Abs(inward.y) ? new Vector3(Mathf.Sign(inward.x), 0, 0) : new Vector3(0, Mathf.Sign(inward.y), 0);
        // The hero starts 1.5 units outside the gate and 0.4 below it. NEnemies at 0 confirms that
        // nothing has spawned yet.
        Hero.transform.position = gate.transform.position - inward * 1.5f - new Vector3(0, 0.4f, 0);
        Frames(2);
        Assert.Equal(0, room.NEnemies);
        Walk(inward.x, inward.y, 1f);
        Assert.True(room.IsFighting);
        // Entering starts the fight with a first-wave count between min and max, and with every
        // gate shut.
        Assert.InRange(room.NEnemies, room.Waves[0].min, room.Waves[0].max);
        Assert.All(room.m_gates, g => Assert.True(g.activeSelf));
        Walk(-inward.x, -inward.y, 1.5f);
        Assert.True(room.IsInRoom(Hero.transform.position, false), "the shut gate lets the hero out");

        CrossPlatformInputManager.SetButtonDown(PlayerController.K_ATTACK_BUTTON);
        // Up to 60 half-second steps (30 s in all) with Attack held.
        for (int i = 0; i < 60 && !room.IsCleared; i++)
        {
            // Walk up to the nearest enemy, as a player would: the hero swings its melee weapon.
            Transform target = room.GetNearestEnemy(Hero.transform, true);
            if (target)
            {
                Hero.transform.position = target.position + new Vector3(-1f, 0, 0);
            }
            EngineLoop.RunSeconds(0.5f);
        }
        CrossPlatformInputManager.SetButtonUp(PlayerController.K_ATTACK_BUTTON);
        Assert.True(room.IsCleared);
        Assert.True(Active("ClearedRoomPanel"));
        Assert.DoesNotContain(room.m_gates, g => g.activeSelf);
    }

    [Fact]
    public void J20_AnEnemyGoesFromIdleToTraceAndAttackThenDiesAndTheBossFightShowsItsIntro()
    {
        StartGameplay();
        Hero.IsUnhurtable = true;
        EnemyController enemy = Spawn("Melee", new Vector3(5, 0, 0));
        FSMOwner fsm = enemy.GetComponent<FSMOwner>();
        HashSet<string> states = new HashSet<string>();
        // Runs up to 600 frames, recording each state name and stopping once Attack1 is reached.
        for (int i = 0; i < 600 && !states.Contains("Attack1"); i++)
        {
            Frames(1);
            states.Add(fsm.currentStateName);
        }
        Assert.Contains("Idle", states);
        Assert.Contains("Trace", states);
        Assert.Contains("Attack0", states);
        Assert.Contains("Attack1", states);
        enemy.TakeDamage(1000, false, "test");
        Frames(2);
        // Lethal damage puts the state machine into Die, and 3 s later the enemy object is gone.
        Assert.Equal("Die", fsm.currentStateName);
        EngineLoop.RunSeconds(3f);
        Assert.True(enemy == null);

        // A ranger stands still while it fires.
        EnemyController ranger = Spawn("Ranger", new Vector3(4, 0, 0));
        BaseWeapon rangerBow = ranger.m_currentWeapon.GetComponent<BaseWeapon>();
        List<float> firingSpeeds = new List<float>();
        // Over 480 frames, every frame in which the weapon locks its direction must show zero
        // speed.
        for (int i = 0; i < 8 * 60; i++)
        {
            Frames(1);
            if (rangerBow.IsLockDirection)
            {
                firingSpeeds.Add(ranger.Velocity.magnitude);
            }
        }
        Assert.NotEmpty(firingSpeeds);
        Assert.All(firingSpeeds, speed => Assert.Equal(0f, speed));
        Object.Destroy(ranger.gameObject);

        // An enemy with no clear way to patrol ends its patrol rather than searching again at once.
        EnemyController boxed = Spawn("Melee", new Vector3(4, 0, 0));
        Blackboard bb = boxed.GetComponent<Blackboard>();
        // With idleChance and traceRange at 0 and patrolRange at 100, the 300 frames must include
        // the Patrol state.
        bb.GetVariable<float>("patrolRange").value = 100f;
        bb.GetVariable<float>("idleChance").value = 0f;
        bb.GetVariable<float>("traceRange").value = 0f;
        fsm = boxed.GetComponent<FSMOwner>();
        states.Clear();
        for (int i = 0; i < 5 * 60; i++)
        {
            Frames(1);
            states.Add(fsm.currentStateName);
        }
        Assert.Contains("Patrol", states);
        Object.Destroy(boxed.gameObject);

        // The last level of a map ends in the boss room.
        PlayerPrefs.SetInt(GameStorage.KEY_CURRENT_LEVEL, 2);
        StartGameplay();
        Hero.IsUnhurtable = true;
        RoomController bossRoom = Map.Rooms.Single(r => r.RoomType == RoomTypes.Boss);
        Hero.transform.position = bossRoom.CentrePosition();
        Frames(3);
        Assert.True(Active("IntroBossPanel"));
        Assert.True(Active("BossHealthSlider"));
        Assert.NotNull(bossRoom.GetComponentInChildren<BossController>());
        EngineLoop.RunSeconds(3f);
        KillAll(bossRoom);
        Assert.True(bossRoom.IsCleared);
        Assert.NotNull(bossRoom.GetComponentInChildren<ChestBossRoom>());
    }

    [Fact]
    public void TheLastMapsBossIsTheGoblinPriestWhoseAttacksComeInTurnAndHurtTheHero()
    {
        PlayerPrefs.SetInt(GameStorage.KEY_CURRENT_MAP, 1);
        PlayerPrefs.SetInt(GameStorage.KEY_CURRENT_LEVEL, 2);
        StartGameplay();
        Hero.CurrentHealth = 1000;
        RoomController bossRoom = Map.Rooms.Single(r => r.RoomType == RoomTypes.Boss);
        // Map index 1, level index 2 is the boss level here. The hero stands 3 units below the
        // room centre with 1000 health, enough to take the attacks.
        Hero.transform.position = bossRoom.CentrePosition() + new Vector3(0, -3, 0);
        Frames(3);
        Assert.NotNull(bossRoom.GetComponentInChildren<BossController>().GetComponentInChildren<GoblinPriestWeapon>());
        var attacks = new List<string>();
        // Records each attack's clone name the first time it appears, for up to 2400 frames or
        // until all three are seen. The recorded order must be circle, then line, then asteroid.
        for (int i = 0; i < 40 * 60 && attacks.Count < 3; i++)
        {
            Frames(1);
            foreach (string name in new[] { "TowerCircle(Clone)", "TowerLine(Clone)", "Asteroid(Clone)" })
            {
                if (!attacks.Contains(name) && GameObject.Find(name))
                {
                    attacks.Add(name);
                }
            }
        }
        Assert.Equal(new[] { "TowerCircle(Clone)", "TowerLine(Clone)", "Asteroid(Clone)" }, attacks);
        Assert.True(Hero.CurrentHealth < 1000);
    }

    [Fact]
    public void J21_HitsBuildTheComboWhichMultipliesTheDropsAndThePickupsFlyToTheHero()
    {
        StartGameplay();
        Hero.IsUnhurtable = true;
        // Two GoblinPriest enemies are spawned: one takes a single hit worth the threshold of
        // combo level 2, and the other is killed for drops.
        ComboAttackConfig.ComboLevel top = GameContent.Combo.levels[2];
        EnemyController tough = Spawn("GoblinPriest", new Vector3(2, 2, 0)), victim = Spawn("GoblinPriest", new Vector3(-2, -2, 0));
        Frames(1);
        // Damage equal to the threshold sets ComboDamage to it, shows that level's popup and fills
        // the combo bar past half.
        tough.TakeDamage(top.damageThreshold, false, "test");
        Assert.Equal(top.damageThreshold, Hero.ComboDamage, 0);
        Frames(1);
        Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.text == top.popupMessage);
        Assert.True(Find("ComboBarSlider").GetComponent<Slider>().value > 0.5f);

        int golds = Object.FindObjectsOfType<GoldPickup>().Length;
        victim.TakeDamage(100000, false, "test");
        int dropped = Object.FindObjectsOfType<GoldPickup>().Length - golds;
        // The number of gold drops is floor(sqrt(maxHealth / 20) * goldsMultiplier). For example,
        // a maxHealth of 500 and a multiplier of 2 give floor(5 * 2) = 10 pickups.
        Assert.Equal(Mathf.FloorToInt(Mathf.Sqrt(victim._EnemyConfig.maxHealth / 20f) * top.goldsMultiplier), dropped);
        Assert.NotEmpty(Object.FindObjectsOfType<ManaPickup>());

        // Mana is drained so that the mana pickups show up. After 4 s, every pickup must have
        // reached the hero.
        Hero.ChangeMana(-Hero.CurrentMana);
        float combo = Hero.ComboDamage;
        EngineLoop.RunSeconds(4f);
        Assert.Empty(Object.FindObjectsOfType<BasePickup>());
        Assert.True(Hero.Golds >= golds + dropped);
        Assert.True(Hero.CurrentMana > 0);
        // The combo falls by cooldownSpeed per second, so 4 s takes off four times that rate, give
        // or take 0.1 s.
        Assert.InRange(combo - Hero.ComboDamage, 3.9f * GameContent.Combo.cooldownSpeed, 4.1f * GameContent.Combo.cooldownSpeed); // it cools down
    }

    [Fact]
    public void J22_PotionsHealTheStoneUpgradesTheWeaponABarrelBlowsUpAndTheCagedHeroJoins()
    {
        StartGameplay();
        Vector3 spot = Hero.transform.position + new Vector3(3, 0, 0);
        // Put spawns a named world object at the shared spot, under the hero's room. Later lines
        // move spot so that objects are placed apart.
        GameObject Put(string name) => Object.Instantiate(GameContent.WorldObjects[name], spot, Quaternion.identity, Hero.BelongingRoom.transform);

        Hero.ChangeHealth(-10);
        Hero.ChangeMana(-100);
        int health = Hero.CurrentHealth, mana = Hero.CurrentMana;
        InteractAt(Put("HPPotion").transform.position);
        InteractAt(Put("MPPotion").transform.position);
        // The HP potion must give 5 health and the MP potion 60 mana.
        Assert.Equal((health + 5, mana + 60), (Hero.CurrentHealth, Hero.CurrentMana));

        Hero.ChangeGolds(60);
        GameObject stone = Put("MagicStone");
        Hero.transform.position = stone.transform.position;
        Frames(2);
        // With 60 golds the stone is affordable, and its info label reads "2". The purchase spends
        // all 60 golds, leaves the weapon at level 1 (shown as "2") and removes the stone.
        Assert.Equal("2", TextOf("WeaponInfoText0"));
        InteractAt(stone.transform.position);
        Assert.Equal((1, 0, "2"), (Hero.m_currentWeapon.GetComponent<BaseWeapon>().WeaponLevel, Hero.Golds, TextOf("WeaponLevelText")));
        Assert.True(stone == null);
        // A power drink then clones the upgraded weapon at its level.
        LootItemConfig drink = GameContent.ItemsWeight.lootItems[(int)LootItemType.PowerDrink].item;
        Hero.EquipLootItem((int)LootItemType.PowerDrink, 1, drink.group);
        Press(PlayerController.K_USE_ITEM_BUTTON + drink.group);
        // Drinking adds a second weapon next to the first, with both at level 1.
        Assert.Equal(new[] { 1, 1 }, Hero.GetComponentsInChildren<BaseWeapon>().Select(w => w.WeaponLevel));
        Assert.Equal("2", TextOf("WeaponLevelText"));
        EngineLoop.RunSeconds(drink.useTime);

        // The hero moves 6 units left of the spot. The barrel goes on the spot and the crate 1
        // unit to its right.
        Hero.transform.position = spot + new Vector3(-6, 0, 0);
        BaseActorController barrel = Put("Barrel").GetComponent<BaseActorController>();
        spot += new Vector3(1, 0, 0);
        BaseActorController crate = Put("Crate").GetComponent<BaseActorController>();
        Frames(1);
        int crateHealth = crate.CurrentHealth;
        barrel.TakeDamage(100, false, "test");
        EngineLoop.RunSeconds(1f);
        Assert.True(barrel == null);
        // The barrel's blast must destroy or hurt the crate next to it.
        Assert.True(crate == null || crate.CurrentHealth < crateHealth);

        HeroCage cage = Put("HeroCage").GetComponent<HeroCage>();
        // Freeing the cage of hero 1 turns the hero into hero 1, adds a life (shown as "2") and
        // stores a level for hero 1. GetInt's default of -1 tells a missing key apart from a
        // stored level.
        cage.HeroId = 1;
        InteractAt(cage.transform.position);
        EngineLoop.RunSeconds(1f);
        Assert.Equal(1, Hero.HeroId);
        Assert.Equal(2, GameStats.m_heroManager.Lives);
        Assert.Equal("2", TextOf("LivesText"));
        Assert.True(PlayerPrefs.GetInt(GameStorage.HeroLevelKey(1), -1) >= 0);
    }

    [Fact]
    public void J23_ALootItemIsBoughtAndUsedAndTheCompanionFightsBesideTheHero()
    {
        StartGameplay();
        Hero.IsUnhurtable = true;
        LootItemGroup group = GameContent.ItemsWeight.lootItems[(int)LootItemType.Robot].item.group;
        LootItem item = Object.Instantiate(GameContent.LootItemPrefab, Hero.transform.position + new Vector3(3, 0, 0), Quaternion.identity).GetComponent<LootItem>();
        item.m_itemID = LootItemType.Robot;
        // The item costs 12 golds. With only 10 it is not bought; after 2 more, the next Interact
        // buys it and leaves 0 golds.
        item.m_requiredGolds = 12;
        Hero.ChangeGolds(10);
        InteractAt(item.transform.position);
        Assert.Equal(-1, Hero.LootItemId[(int)group]);
        Hero.ChangeGolds(2);
        Press(BaseInteractiveObj.INTERACT_BUTTON);
        Assert.Equal(((int)LootItemType.Robot, 0), (Hero.LootItemId[(int)group], Hero.Golds));

        // The hero stands 1 unit left of the room centre, with a frozen enemy 3 units to its right
        // for the companion to attack.
        Hero.transform.position = Hero.BelongingRoom.CentrePosition() - new Vector3(1, 0, 0);
        EnemyController enemy = Spawn("Melee", new Vector3(3, 0, 0));
        enemy.Freeze(100f, 0f);
        Frames(1);
        int health = enemy.CurrentHealth + enemy.CurrentArmor;
        Press(PlayerController.K_USE_ITEM_BUTTON + group);
        CompanionController companion = Object.FindObjectOfType<CompanionController>();
        Assert.NotNull(companion);
        EngineLoop.RunSeconds(3f);
        // Within 3 s the companion must hurt or kill the enemy.
        Assert.True(enemy == null || enemy.CurrentHealth + enemy.CurrentArmor < health);
    }

    [Fact]
    public void APowerDrinkClonesTheDefaultWeaponAndEndingWithTheMeleeWeaponOutTakesTheCloneAndFireAway()
    {
        StartGameplay();
        Hero.IsUnhurtable = true;
        LootItemConfig drink = GameContent.ItemsWeight.lootItems[(int)LootItemType.PowerDrink].item;
        Hero.EquipLootItem((int)LootItemType.PowerDrink, 1, drink.group);
        // The default weapon is upgraded first, so the clone's level and its label can be checked.
        Hero.m_currentWeapon.GetComponent<BaseWeapon>().UpgradeWeapon();
        EnemyController enemy = Spawn("Melee", new Vector3(1, 0, 0));
        enemy.GetComponent<FSMOwner>().enabled = false; // it stands still and never hits
        Frames(2);
        // An enemy 1 unit away makes the melee weapon current at the moment the drink is used.
        Assert.NotNull(Hero.m_currentWeapon.GetComponent<MeleeWeapon>());
        Press(PlayerController.K_USE_ITEM_BUTTON + drink.group);

        // Drunk with the melee weapon out, the clone goes to the default weapon, which keeps it while the melee weapon is out.
        enemy.transform.position += new Vector3(5, 0, 0);
        Frames(2);
        // Moving the enemy away brings out the ranged weapons, the default and its clone, both at
        // level 1.
        Assert.Equal(new[] { 1, 1 }, Hero.GetComponentsInChildren<RangingWeapon>().Select(w => w.WeaponLevel));
        Assert.Equal("2", TextOf("WeaponLevelText")); // the clone is as upgraded as its original
        enemy.transform.position -= new Vector3(5, 0, 0);
        Frames(2);
        Assert.NotNull(Hero.m_currentWeapon.GetComponent<MeleeWeapon>());
        // The drink wears off while the melee weapon is out. Going back to range must then leave a
        // single weapon, ranged, with no PowerFire child.
        EngineLoop.RunSeconds(drink.useTime);
        enemy.transform.position += new Vector3(5, 0, 0);
        Frames(2);
        Assert.Single(Hero.GetComponentsInChildren<BaseWeapon>());
        Assert.NotNull(Hero.m_currentWeapon.GetComponent<RangingWeapon>());
        Assert.DoesNotContain(Hero.GetComponentsInChildren<Transform>(), t => t.name.StartsWith("PowerFire"));
    }

    [Fact]
    public void J24_TheHUDFollowsTheHeroAndTheTutorialHintsChain()
    {
        StartGameplay();
        Frames(2);
        // The HUD starts at level "1-1", with one life, weapon level "1" and no golds.
        Assert.Equal(("1-1", "1", "1", "0"), (TextOf("MapLevelIDText"), TextOf("LivesText"), TextOf("WeaponLevelText"), TextOf("GoldsText")));
        Hero.ChangeGolds(7);
        Hero.ChangeHealth(-10);
        Frames(1);
        Assert.Equal("7", TextOf("GoldsText"));
        Assert.Contains((Hero.MaxHealth - 10).ToString(), TextOf("HealthText"));
        // The health bar holds current health over maximum health. For example, with a MaxHealth
        // of 50, 40 / 50 = 0.8.
        Assert.Equal((float)(Hero.MaxHealth - 10) / Hero.MaxHealth, Find("HealthBar").GetComponent<Slider>().value, 2);
        Assert.Contains(Hero.CurrentMana.ToString(), TextOf("ManaText"));

        // A run still in the tutorial: move hint, then the attack hint once it is closed.
        PlayerPrefs.SetInt(GameStorage.KEY_IS_COMPLETE_TUTORIAL, 0);
        // Reloading gameplay with the tutorial unfinished shows the move hint within 1.2 s, with
        // time stopped.
        SceneManager.LoadScene(SceneIDsDefine.SCENE_ID_GAMEPLAY);
        EngineLoop.RunSeconds(1.2f);
        Assert.True(Active("TutPanelMove"));
        Assert.Equal(0f, Time.timeScale);
        Click("TutMove");
        EngineLoop.RunSeconds(0.6f);
        Assert.False(Active("TutPanelMove"));
        EngineLoop.RunSeconds(1.5f);
        Assert.True(Active("TutPanelAttack"));
        Assert.False(string.IsNullOrEmpty(TextOf("TutHintAttack")));
        Click("TutAttack");
        // Closing the attack hint restores normal time.
        Assert.Equal(1f, Time.timeScale);

        // Clearing the first fighting room turns the camera to the portal under the Intro hint; its button turns it back.
        Hero.IsUnhurtable = true;
        // Map.Rooms[1] is taken as the first fighting room.
        RoomController room = Map.Rooms[1];
        Hero.transform.position = room.CentrePosition();
        Frames(3);
        KillAll(room);
        EngineLoop.RunSeconds(1f);
        Assert.True(Active("TutPanelIntro"));
        // Converting the positions to Vector2 drops z, so only the x and y of the camera and the
        // portal are compared.
        Assert.InRange(Vector2.Distance(Camera.main.transform.position, Object.FindObjectOfType<Portal>().transform.position), 0f, 1f);
        Click("TutIntro");
        EngineLoop.RunSeconds(2f);
        Assert.InRange(Vector2.Distance(Camera.main.transform.position, Hero.transform.position), 0f, 1f);
    }

    [Fact]
    public void J25_PauseStopsTheGameSettingsOpenResumeGoesOnAndMenuQuits()
    {
        StartGameplay();
        Click("Pause");
        Assert.True(Active("PausePanel"));
        Vector3 position = Hero.transform.position;
        Walk(1, 0, 0.5f);
        // While the game is paused, half a second of input must not move the hero at all.
        Assert.Equal(position, Hero.transform.position);

        Click("PauseSettings");
        Assert.Contains("SetTrigger TransIn", Find("SettingsPanel").GetComponent<Animator>().calls);
        // The Sound toggle in the pause settings must change the stored KEY_DISABLED_SOUND value.
        int muted = PlayerPrefs.GetInt(GameStorage.KEY_DISABLED_SOUND);
        Click("Sound");
        Assert.NotEqual(muted, PlayerPrefs.GetInt(GameStorage.KEY_DISABLED_SOUND));

        Click("Resume");
        Assert.False(Active("PausePanel"));
        Walk(1, 0, 0.3f);
        // After Resume, 0.3 s of input must move the hero more than 1 unit to the right.
        Assert.True(Hero.transform.position.x > position.x + 1);

        Click("Pause");
        Click("Menu");
        Assert.Equal(SceneIDsDefine.SCENE_ID_SPLASH_SCREEN, SceneManager.GetActiveScene().name);
        // Leaving for the menu from the pause must set time back to normal.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void J26_ThePortalEndsTheLevelAndTheNextOneKeepsTheHeroAndTheLastOneIsWon()
    {
        StartGameplay();
        Hero.ChangeGolds(7);
        Hero.ChangeHealth(-4);
        int health = Hero.CurrentHealth;
        // Using the portal shows the end panel with time stopped. Two seconds and three frames
        // later, the next level has loaded.
        InteractAt(Object.FindObjectOfType<Portal>().transform.position);
        Assert.True(Active("EndLevelPanel"));
        Assert.Equal(0f, Time.timeScale);
        EngineLoop.RunSeconds(2f);
        Frames(3);
        Assert.False(Active("EndLevelPanel"));
        // The stored position moves from (0, 0) to (0, 1), shown as "1-2". The 7 golds and the
        // lowered health carry over, and the hero starts in the start room.
        Assert.Equal((0, 1), (PlayerPrefs.GetInt(GameStorage.KEY_CURRENT_MAP), PlayerPrefs.GetInt(GameStorage.KEY_CURRENT_LEVEL)));
        Assert.Equal("1-2", TextOf("MapLevelIDText"));
        Assert.Equal((7, health), (Hero.Golds, Hero.CurrentHealth));
        Assert.True(Map.Rooms[0].IsInRoom(Hero.transform.position, false));

        PlayerPrefs.SetInt(GameStorage.KEY_CURRENT_MAP, 1);
        PlayerPrefs.SetInt(GameStorage.KEY_CURRENT_LEVEL, 2);
        StartGameplay();
        // Map 1, level 2 is the final level, so its portal ends the game with VICTORY.
        InteractAt(Object.FindObjectOfType<Portal>().transform.position);
        Assert.True(Active("GameOverPanel"));
        Assert.Equal("VICTORY", TextOf("GameOverTitle"));
        Click("Menu");
        Assert.Equal(SceneIDsDefine.SCENE_ID_SPLASH_SCREEN, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void J27_ADeadHeroIsRevivedWithGemsAnAdOrTheDollElseTheGameIsOverAndASpareLifeTakesOver()
    {
        // Die puts the hero 2 units right of and 1 unit above its room's centre, kills it and
        // waits 2 s for the panel. Revived clicks a button and expects a new, living hero at that
        // same spot.
        int cost = GameContent.GameConstants.reviveCost;
        void Die()
        {
            Hero.transform.position = Hero.BelongingRoom.CentrePosition() + new Vector3(2, 1, 0);
            Frames(1);
            Hero.TakeDamage(100000, false, "test");
            EngineLoop.RunSeconds(2f);
            Assert.True(Active("PlayerDiePanel"));
        }
        void Revived(string button)
        {
            PlayerController dead = Hero;
            Click(button);
            Assert.False(Active("PlayerDiePanel"));
            Assert.True(Hero != dead && !Hero.IsDie());
            Assert.Equal(Hero.BelongingRoom.CentrePosition() + new Vector3(2, 1, 0), Hero.transform.position);
        }

        // Gems exactly equal to reviveCost pay for one revival and leave 0. Without a doll, the
        // card button is hidden.
        PlayerPrefs.SetInt(GameStorage.KEY_GEMS, cost);
        StartGameplay();
        Die();
        Assert.Equal(cost.ToString(), TextOf("GemsText"));
        Assert.False(Active("UseCardToRevive"));
        Revived("PayToRevive");
        Assert.Equal(0, PlayerPrefs.GetInt(GameStorage.KEY_GEMS));
        Die();
        // On the second death with 0 gems, paying fails and the panel stays, but the ad button
        // revives the hero.
        Click("PayToRevive");
        Assert.True(Active("PlayerDiePanel")); // no gems left
        Revived("WatchAdsToRevive");

        // The doll, bought in the shop, revives instead of gems.
        SceneManager.LoadScene(SceneIDsDefine.SCENE_ID_SHOP, LoadSceneMode.Additive);
        Frames(2);
        // The doll is bought through the shop's purchase listener, and then the shop scene is
        // unloaded.
        UnityEngine.Purchasing.CodelessIAPStoreListener.CompletePurchaseForTest(GameContent.IAP_REVIVAL_DOLL);
        SceneManager.UnloadSceneAsync(SceneIDsDefine.SCENE_ID_SHOP);
        Frames(2);
        Die();
        // With the doll, the gem button is hidden and the card button revives the hero. After the
        // next death, Exit ends in GAME OVER.
        Assert.False(Active("PayToRevive"));
        Revived("UseCardToRevive");
        Die();
        Click("Exit");
        Assert.True(Active("GameOverPanel"));
        Assert.Equal("GAME OVER", TextOf("GameOverTitle"));

        // With a spare life the next hero takes over without the panel.
        PlayerPrefs.SetInt(GameStorage.KEY_HERO_LIVES_AMOUNT, 2);
        PlayerPrefs.SetInt(GameStorage.HeroLivesSlotKey(1), 1);
        StartGameplay();
        Frames(2);
        Assert.Equal("2", TextOf("LivesText"));
        Hero.TakeDamage(100000, false, "test");
        EngineLoop.RunSeconds(3f);
        Assert.False(Active("PlayerDiePanel"));
        Assert.Equal((1, false, "1"), (Hero.HeroId, Hero.IsDie(), TextOf("LivesText")));
    }
}
