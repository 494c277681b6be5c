/*
 * Builds in code every prefab and config the heroes fight with, and caches them in static
 * dictionaries keyed by name. EnsureHeroes runs the build steps in a fixed order because each step
 * reads what the earlier ones registered: effects supply the bullets' hit effects and debuffs,
 * bullets supply the weapon configs, and weapons supply the hero prefabs. Cfg copies whatever tag
 * list s_targets holds when it is called, so BuildWeapons points it at the player while making the
 * boss's weapons and then restores it. Every public accessor calls EnsureHeroes first, so the
 * first access builds everything and an access after the sentinel prefab is destroyed rebuilds it
 * all.
 */
using System;
using System.Collections.Generic;
using DigitalRuby.LightningBolt;
using UnityEngine;

/// <summary>
/// The heroes' content: hero prefabs and configs, every weapon kind with its level configs, every
/// bullet kind, the debuffs and explosions. Built once on first use, rebuilt when its prefabs were
/// destroyed (EngineLoop.Reset). Loot items, pickups, companions, combo and buffs are in
/// GameContent.HeroesLoot.cs.
/// </summary>
public static partial class GameContent
{
    /// <summary>
    /// Tags hit by configs made for the heroes and their companions.
    /// </summary>
    static readonly string[] s_heroTargets = { "Enemy", "Destructable" };
    /// <summary>
    /// Tags hit by the boss's configs. While Cfg runs between the swaps in BuildWeapons, s_targets
    /// points here.
    /// </summary>
    static readonly string[] s_foeTargets = { "Player" };

    /// <summary>
    /// Its presence marks the content as built. Unity's overloaded null check treats a destroyed
    /// object as null, so destroying this prefab is what triggers a rebuild.
    /// </summary>
    static GameObject s_heroesSentinel;
    static HeroesListConfig s_heroesList;
    /// <summary>
    /// The tag list the next Cfg call copies into enemiesTags. It is a reference to one of the two
    /// arrays above and is never edited in place.
    /// </summary>
    static string[] s_targets = s_heroTargets;
    /// <summary>
    /// Bullet, swing, bolt and beam prefabs by name. Cfg looks its kind up here, so a kind must be
    /// registered before any config that names it.
    /// </summary>
    static readonly Dictionary<string, GameObject> s_bullets = new Dictionary<string, GameObject>();
    /// <summary>
    /// Each MakeBullet name mapped to its hit effect prefab, or to null. Bolt and Beam never get an
    /// entry, so Cfg's GetValueOrDefault gives their configs a null attackEffect.
    /// </summary>
    static readonly Dictionary<string, GameObject> s_hitEffects = new Dictionary<string, GameObject>();
    static readonly Dictionary<string, GameObject> s_weapons = new Dictionary<string, GameObject>();
    /// <summary>
    /// Everything made through Fx, including debuffs and explosions, by name.
    /// </summary>
    static readonly Dictionary<string, GameObject> s_effects = new Dictionary<string, GameObject>();

    /// <summary>
    /// Every hero: Knight, Archer, Mage, Engineer, Gunner, Paladin, Druid.
    /// </summary>
    public static HeroesListConfig HeroesList
    {
        // The list is only built inside EnsureHeroes, so this getter builds the whole content on
        // first use.
        get { EnsureHeroes(); return s_heroesList; }
    }

    /// <summary>
    /// Weapon prefabs: Pistol, Bow, Sword, Fist, Staff, Plasma, Launcher, ShieldThrow, Wand (the
    /// heroes'), PetGun, IllusionGun, RobotGun (companions'), GoblinPriest, TowerLine, TowerCircle
    /// (a boss's).
    /// </summary>
    public static GameObject Weapon(string kind)
    {
        EnsureHeroes();
        // The indexer throws KeyNotFoundException for a kind that was never registered; it does
        // not return null.
        return s_weapons[kind];
    }

    /// <summary>
    /// Effects: Explosion, BigExplosion, PoisonCloud, IceDebuff, PoisonDebuff, BurnDebuff,
    /// ElectricDebuff, AsteroidMark, PowerFire, ShieldBubble.
    /// </summary>
    public static GameObject Effect(string kind)
    {
        EnsureHeroes();
        return s_effects[kind];
    }

    public static IEnumerable<string> WeaponKinds
    {
        // Returns the dictionary's live key collection rather than a copy, so it reflects the
        // state after a rebuild.
        get { EnsureHeroes(); return s_weapons.Keys; }
    }

    static void EnsureHeroes()
    {
        // Gives an early return while the sentinel prefab exists. This also happens during a
        // build, because the sentinel is assigned before the build steps run.
        if (s_heroesSentinel != null)
        {
            return;
        }
        // The sentinel is set first, so an accessor called from inside a build step returns at
        // once instead of starting the build over.
        s_heroesSentinel = SceneKit.Prefab("HeroesContent");
        // Old entries point at destroyed prefabs, so the caches are emptied before refilling.
        s_bullets.Clear();
        s_hitEffects.Clear();
        s_weapons.Clear();
        s_effects.Clear();
        // Starts each build with the hero tags, whatever s_targets was left as.
        s_targets = s_heroTargets;
        // The order matters: MakeBullet indexes s_effects, Cfg indexes s_bullets, and BuildHeroes
        // indexes s_weapons. Running a step early would throw KeyNotFoundException.
        BuildEffects();
        BuildBullets();
        BuildWeapons();
        BuildCompanions();
        BuildHeroes();
        BuildLoot();
    }

    static GameObject Fx(string name, float lifetime, params Type[] components)
    {
        GameObject go = SceneKit.Prefab(name, components);
        // A lifetime of 0 adds no timed clip event; debuffs pass 0 and set their own m_lifetime
        // instead.
        if (lifetime > 0)
        {
            ClipEvents.Add(go, null, lifetime, null);
        }
        // Writing by name means a repeated name replaces the earlier prefab in the cache.
        s_effects[name] = go;
        return go;
    }

    static T Debuff<T>(string name, float lifetime) where T : BaseDebuff
    {
        // Every debuff shares the same placement: 0.5 above the victim, following it and parented
        // to it.
        GameObject go = Fx(name, 0, typeof(SpriteRenderer), typeof(T));
        T debuff = go.GetComponent<T>();
        debuff.m_lifetime = lifetime;
        debuff.m_verticalOffset = 0.5f;
        debuff.m_attachVictimMode = BaseDebuff.AttachVictimMode.FollowAndChildToVictim;
        return debuff;
    }

    static void Boom(string name, float radius)
    {
        Explosion ex = Fx(name, 1.5f, typeof(Explosion)).GetComponent<Explosion>();
        ex.m_explosiveRadius = radius;
        // AllLayers lets the blast reach every layer, players included.
        ex.m_victimsMask = Physics2D.AllLayers;
    }

    static void BuildEffects()
    {
        // Each debuff is made before anything that refers to it. The PoisonCloud below and the
        // PoisonArrow, slashes and bolt in BuildBullets all fetch these prefabs from the cache.
        IceDebuff ice = Debuff<IceDebuff>("IceDebuff", 2.5f);
        ice.m_freezedTime = 2f;
        ice.m_animator = SceneKit.MakeAnimator(ice.gameObject, "End");
        PoisonDebuff poison = Debuff<PoisonDebuff>("PoisonDebuff", 3f);
        poison.m_damageAmount = 1;
        poison.m_damageRate = 0.5f;
        poison.m_stunTime = 0.5f;
        poison.m_stunAmount = 0.5f;
        // Burn is the PoisonDebuff type with other numbers: 2 damage per 0.4 s over 2 s, and it
        // keeps whatever stun values the type has by default.
        PoisonDebuff burn = Debuff<PoisonDebuff>("BurnDebuff", 2f);
        burn.m_damageAmount = 2;
        burn.m_damageRate = 0.4f;
        Debuff<ElectricDebuff>("ElectricDebuff", 0.5f).m_baseVictimHeight = 1.5f;

        Boom("Explosion", 2f);
        Boom("BigExplosion", 3f);
        GameObject cloud = Fx("PoisonCloud", 0, typeof(CircleCollider2D), typeof(PoisonTrap));
        Trigger(cloud, 1.5f);
        // The cloud holds the poison debuff prefab, so the cloud must be built after it.
        cloud.GetComponent<PoisonTrap>().m_poisonDebuff = poison.gameObject;
        cloud.GetComponent<PoisonTrap>().m_lifetime = 4f;

        Fx("AsteroidMark", 1.5f, typeof(SpriteRenderer));
        Fx("PowerFire", 0, typeof(ParticleSystem));
        // The shield item: bullets meeting it bounce back along the hero's aim (BaseBullet).
        GameObject bubble = Fx("ShieldBubble", 0, typeof(SpriteRenderer), typeof(CircleCollider2D));
        // Only the tag and the trigger circle are set here; the bouncing itself happens in
        // BaseBullet.
        bubble.tag = "BulletBouncer";
        Trigger(bubble, 1.3f);
    }

    /// <summary>
    /// A bullet: trigger circle (none for radius 0), kinematic body, a "Sprite" child it turns;
    /// hitEffect becomes the attackEffect of the configs firing it.
    /// </summary>
    static T MakeBullet<T>(string name, float radius, string hitEffect = null) where T : BaseBullet
    {
        GameObject go = SceneKit.Prefab(name, typeof(Rigidbody2D), typeof(T));
        // Bullets live on the Bullet layer, which the Staff's obstacle mask leaves out.
        go.layer = LayerMask.NameToLayer("Bullet");
        Rigidbody2D body = go.GetComponent<Rigidbody2D>();
        // A kinematic body with no gravity moves only where the bullet scripts place it.
        body.bodyType = RigidbodyType2D.Kinematic;
        body.gravityScale = 0;
        T bullet = go.GetComponent<T>();
        // With radius 0, as for Group, the bullet gets neither a collider nor a Sprite child, so
        // m_sprite stays unset.
        if (radius > 0)
        {
            go.AddComponent<CircleCollider2D>();
            Trigger(go, radius);
            bullet.m_sprite = SceneKit.Make("Sprite", go.transform, typeof(SpriteRenderer)).transform;
        }
        s_bullets[name] = go;
        // The hit effect name must already be in s_effects, otherwise this throws. A null name
        // stores null.
        s_hitEffects[name] = hitEffect != null ? s_effects[hitEffect] : null;
        return bullet;
    }

    static void BuildBullets()
    {
        // "Bullet" is registered first because the child configs below, the Group bullet and later
        // configs all look it up by name.
        MakeBullet<BaseBullet>("Bullet", 0.15f);
        HomingMissile homing = MakeBullet<HomingMissile>("Homing", 0.2f);
        homing.m_steeringSpeed = 180f;
        homing.m_singularityFactor = 0.3f;
        BreakableHomingBullet breakable = MakeBullet<BreakableHomingBullet>("BreakableHoming", 0.2f);
        breakable.m_steeringSpeed = 120f;
        // This child config uses rate 0, 5 bullets and a 300° angle. It is built with the hero
        // tags, since s_targets is still s_heroTargets at this point.
        breakable.m_childConfig = Cfg<RangingWeaponConfig>("Shards", 2, 0, 0, "Bullet", 8f, 5, 300f);
        ClusterBullet cluster = MakeBullet<ClusterBullet>("Cluster", 0.2f);
        cluster.m_clusterizingTime = 0.4f;
        cluster.m_childConfig = Cfg<RangingWeaponConfig>("ClusterShards", 2, 0, 0, "Bullet", 8f, 6, 300f);
        GroupBullet group = MakeBullet<GroupBullet>("Group", 0);
        // Group stores the plain Bullet prefab directly, not a config.
        group.m_bullet = s_bullets["Bullet"];
        group.m_numberPolygon = new Vector2Int(3, 5);
        group.m_numberBulletsEdge = new Vector2Int(2, 3);
        group.m_bulletsDistance = 0.3f;

        MakeBullet<StabbingBullet>("Arrow", 0.15f).m_stabbingTime = 1f;
        PoisonBullet poisonArrow = MakeBullet<PoisonBullet>("PoisonArrow", 0.15f);
        poisonArrow.m_stabbingTime = 1f;
        poisonArrow.m_poisonDebuff = s_effects["PoisonDebuff"];
        ExplosionArrow boomArrow = MakeBullet<ExplosionArrow>("ExplosionArrow", 0.15f, "Explosion");
        boomArrow.m_stabbingTime = 1f;
        boomArrow.m_damage = 6;
        // Freeze is registered before IceShards below names it.
        MakeBullet<FreezeBullet>("Freeze", 0.2f, "IceDebuff");

        MakeBullet<RPGRocket>("Rocket", 0.2f, "Explosion");
        ThrowingBomb bomb = MakeBullet<ThrowingBomb>("Bomb", 0.2f, "Explosion");
        bomb.m_anim = bomb.gameObject.AddComponent<Animation>();
        ThrowingIceBomb iceBomb = MakeBullet<ThrowingIceBomb>("IceBomb", 0.2f, "Explosion");
        iceBomb.m_anim = iceBomb.gameObject.AddComponent<Animation>();
        iceBomb.m_weaponConfig = Cfg<RangingWeaponConfig>("IceShards", 1, 0, 0, "Freeze", 6f);
        TrailSpamBullet trail = MakeBullet<TrailSpamBullet>("Trail", 0.2f);
        trail.m_childConfig = Cfg<RangingWeaponConfig>("TrailShards", 1, 0, 0, "Bullet", 4f);
        trail.m_spamRate = 0.2f;
        trail.m_decreaseSpeedFactor = 0.5f;
        trail.m_decreaseAccelerationFactor = 0.5f;
        trail.m_childrenLifetime = 1f;
        AsteroidBullet asteroid = MakeBullet<AsteroidBullet>("Asteroid", 0.3f, "Explosion");
        asteroid.m_spawnEffect = s_effects["AsteroidMark"];

        // Melee swings follow their owner and last as long as their swing clip.
        string[] slashes = { "Slash", "IceSlash", "PoisonSlash", "FlameSlash" };
        string[] debuffs = { null, "IceDebuff", "PoisonDebuff", "BurnDebuff" };
        // slashes and debuffs are paired by index. debuffs[0] is null but is never read, because
        // only the debuffed branch indexes the array.
        for (int i = 0; i < slashes.Length; i++)
        {
            // The first entry is a plain swing; the other three carry a debuff.
            MeleeBullet slash = i == 0 ? MakeBullet<MeleeBullet>(slashes[i], 0.9f) : MakeBullet<DebuffedMeleeBullet>(slashes[i], 0.9f);
            slash.m_ownerOffset = new Vector3(0, 0.4f, 0);
            // The 0.25 s clip event gives each swing a fixed lifetime.
            ClipEvents.Add(slash.gameObject, null, 0.25f, null);
            if (slash is DebuffedMeleeBullet debuffed)
            {
                debuffed.m_debuffPrefab = s_effects[debuffs[i]];
            }
        }
        MakeBullet<ShieldBullet>("Shield", 0.3f).gameObject.AddComponent<TrailRenderer>();

        // The lightning bolt is pooled and shown by SetActive, so its prefab stays inactive.
        GameObject bolt = SceneKit.Prefab("Bolt", typeof(LightningBoltScript), typeof(LightningBolt));
        bolt.SetActive(false);
        LightningBolt lb = bolt.GetComponent<LightningBolt>();
        lb.m_lightningBolt = bolt.GetComponent<LightningBoltScript>();
        lb.m_startMuzzle = SceneKit.Make("StartMuzzle", bolt.transform).transform;
        lb.m_endMuzzle = SceneKit.Make("EndMuzzle", bolt.transform).transform;
        lb.m_background1 = SceneKit.Make("Background1", bolt.transform, typeof(LineRenderer)).GetComponent<LineRenderer>();
        lb.m_background2 = SceneKit.Make("Background2", bolt.transform, typeof(LineRenderer)).GetComponent<LineRenderer>();
        lb.m_boltLine = SceneKit.Make("BoltLine", bolt.transform, typeof(LineRenderer)).GetComponent<LineRenderer>();
        lb.m_eletricShockPrefab = s_effects["ElectricDebuff"];
        lb.m_eletricShockTime = 0.3f;
        // Registered by hand so that BoltCfg's kind "Bolt" resolves.
        s_bullets["Bolt"] = bolt;

        GameObject beam = SceneKit.Prefab("Beam", typeof(LineRenderer), typeof(LaserBeam));
        beam.GetComponent<LaserBeam>().m_line = beam.GetComponent<LineRenderer>();
        s_bullets["Beam"] = beam;
    }

    /// <summary>
    /// A weapon config aimed at s_targets; kind names the bullet (ranged), swing (melee) or beam
    /// (laser) prefab, whose hit effect it takes.
    /// </summary>
    static T Cfg<T>(string name, int damage, float rate, int mana, string kind, float speed = 12f, int bullets = 1, float angle = 0f) where T : WeaponConfig
    {
        T c = SceneKit.Asset<T>(name);
        c.damage = damage;
        // Critical damage is always twice the base, so damage 6 gives 12, with a fixed 10 critical
        // chance.
        c.criticalDamage = damage * 2;
        c.criticalChance = 10;
        c.attackRate = rate;
        c.manaCost = mana;
        c.knockback = 3f;
        c.knockbackTime = 0.1f;
        // A fresh list copied from s_targets at this moment. Changing s_targets later does not
        // affect configs already built.
        c.enemiesTags = new List<string>(s_targets);
        c.attackEffect = s_hitEffects.GetValueOrDefault(kind);
        if (c is RangingWeaponConfig r)
        {
            // For ranged, melee and laser configs an unknown kind throws here. For other config
            // types kind only selects the hit effect.
            r.bulletPrefab = s_bullets[kind];
            r.bulletMoveSpeed = speed;
            r.numberBullets = bullets;
            r.bulletsMoveAngle = angle;
            r.inaccuracy = 3f;
        }
        if (c is MeleeWeaponConfig m)
        {
            m.fakeBullet = s_bullets[kind];
        }
        if (c is LaserWeaponConfig l)
        {
            l.beamPrefab = s_bullets[kind];
            // A default width that BeamCfg then overwrites with its own value.
            l.beamWidth = 0.5f;
        }
        return c;
    }

    /// <summary>
    /// A weapon prefab (sprite, animator, "Tip" child) whose levels are the given configs.
    /// </summary>
    static T Weap<T>(string name, params WeaponConfig[] levels) where T : BaseWeapon
    {
        GameObject go = SceneKit.Prefab(name, typeof(SpriteRenderer), typeof(T));
        T w = go.GetComponent<T>();
        w.m_animator = SceneKit.MakeAnimator(go, "Attack", "Aim", "AttackSwing", "AttackStomp");
        Transform tip = SceneKit.Make("Tip", go.transform).transform;
        tip.localPosition = new Vector3(0.6f, 0, 0);
        // The first config is the base level. An empty params list would throw here, but every
        // call passes at least one config.
        w.m_config = levels[0];
        if (levels.Length > 1)
        {
            // A levels asset is only made when there are several levels. Costs are 60 × index, so
            // three levels cost 0, 60 and 120.
            w.m_levelsConfig = SceneKit.Asset<WeaponLevelsConfig>(name + "Levels");
            w.m_levelsConfig.levels = new WeaponLevelConfig[levels.Length];
            for (int i = 0; i < levels.Length; i++)
            {
                w.m_levelsConfig.levels[i] = new WeaponLevelConfig { config = levels[i], cost = 60 * i };
            }
        }
        // Only RangingWeapon and PlasmaWeapon are given the Tip child, placed 0.6 ahead of the
        // weapon.
        if (w is RangingWeapon ranging)
        {
            ranging.m_tip = tip;
        }
        if (w is PlasmaWeapon plasma)
        {
            plasma.m_tip = tip;
            plasma.m_beamTime = 0.4f;
        }
        s_weapons[name] = go;
        return w;
    }

    static BowWeaponConfig BowCfg(string name, int damage, string arrow)
    {
        // Bow shots cost 2 mana, fire every 0.5 s and move at 14. Charging for 1 s unlocks the
        // extra damages 2, 3 and 5.
        BowWeaponConfig c = Cfg<BowWeaponConfig>(name, damage, 0.5f, 2, arrow, 14f);
        c.extraDamages = new[] { 2, 3, 5 };
        c.chargeTime = 1f;
        return c;
    }

    static LightningWeaponConfig BoltCfg(string name, int damage, int count, LightningWeaponMode mode)
    {
        // "Bolt" has no hit effect entry, so lightning configs get a null attackEffect.
        LightningWeaponConfig c = Cfg<LightningWeaponConfig>(name, damage, 0.4f, 1, "Bolt");
        c.range = 8f;
        c.lightningLife = 0.2f;
        c.attackCount = count;
        c.mode = mode;
        return c;
    }

    static LaserWeaponConfig BeamCfg(string name, int damage, float width)
    {
        LaserWeaponConfig c = Cfg<LaserWeaponConfig>(name, damage, 0.6f, 2, "Beam");
        c.beamWidth = width;
        return c;
    }

    static MultiTargetWeaponConfig MultiCfg(string name, int damage, string bullet, int seconds)
    {
        MultiTargetWeaponConfig c = Cfg<MultiTargetWeaponConfig>(name, damage, 0.6f, 2, bullet, 9f);
        // The secondary shot always uses Homing at 2 damage and speed 8. Only the number of shots
        // varies, through seconds.
        c.secondBulletConfig = Cfg<RangingWeaponConfig>(name + "Second", 2, 0, 0, "Homing", 8f);
        c.numberSecondBullets = seconds;
        return c;
    }

    static ShieldWeaponConfig ShieldCfg(string name, int damage, int bounces, int stun)
    {
        ShieldWeaponConfig c = Cfg<ShieldWeaponConfig>(name, damage, 0.5f, 1, "Shield", 10f);
        c.bouncingCount = bounces;
        c.stunChance = stun;
        return c;
    }

    static void BuildWeapons()
    {
        // The Pistol's levels move from one Bullet to two Homing shots spread over 20°, then to a
        // slower Cluster.
        Weap<RangingWeapon>("Pistol", Cfg<RangingWeaponConfig>("Pistol1", 6, 0.3f, 1, "Bullet"),
            Cfg<RangingWeaponConfig>("Pistol2", 8, 0.3f, 1, "Homing", 10f, 2, 20f),
            Cfg<RangingWeaponConfig>("Pistol3", 10, 0.35f, 2, "Cluster", 9f));

        // The bow shows a power bar of segments (copies of its first child) while charging.
        GameObject bar = SceneKit.Prefab("BowPowerBar", typeof(BowPowerBar));
        // The single Segment child is the template that gets copied.
        SceneKit.Make("Segment", bar.transform, typeof(SpriteRenderer));
        BowPowerBar powerBar = bar.GetComponent<BowPowerBar>();
        powerBar.m_backgroundColor = Color.gray;
        powerBar.m_foregroundColor = Color.yellow;
        powerBar.m_offsetToPlayer = new Vector3(0, 1.6f, 0);
        Weap<BowWeapon>("Bow", BowCfg("Bow1", 8, "Arrow"), BowCfg("Bow2", 10, "PoisonArrow"), BowCfg("Bow3", 12, "ExplosionArrow"))
            .m_powerBarPrefab = bar;

        Weap<MeleeWeapon>("Sword", Cfg<MeleeWeaponConfig>("Sword1", 10, 0.4f, 0, "Slash"),
            Cfg<MeleeWeaponConfig>("Sword2", 14, 0.4f, 0, "Slash"), Cfg<MeleeWeaponConfig>("Sword3", 18, 0.35f, 0, "Slash"));
        Weap<FakeWeapon>("Fist", Cfg<MeleeWeaponConfig>("Fist1", 6, 0.35f, 0, "Slash"),
            Cfg<MeleeWeaponConfig>("Fist2", 8, 0.35f, 0, "Slash"), Cfg<MeleeWeaponConfig>("Fist3", 10, 0.3f, 0, "Slash"));
        // The Staff's levels move from 2-target emission to chains of 3 and then 4.
        Weap<LightningWeapon>("Staff", BoltCfg("Staff1", 6, 2, LightningWeaponMode.Emission),
            BoltCfg("Staff2", 8, 3, LightningWeaponMode.Chain), BoltCfg("Staff3", 10, 4, LightningWeaponMode.Chain))
            .m_obstacleMask = ~LayerMask.GetMask("Player", "Bullet", "EnemyBullet");
        Weap<PlasmaWeapon>("Plasma", BeamCfg("Plasma1", 8, 0.4f), BeamCfg("Plasma2", 12, 0.6f), BeamCfg("Plasma3", 16, 0.8f));
        Weap<MultiTargetWeapon>("Launcher", MultiCfg("Launcher1", 12, "Rocket", 1), MultiCfg("Launcher2", 14, "Rocket", 2),
            MultiCfg("Launcher3", 10, "Trail", 3));
        ShieldThrowingWeapon shield = Weap<ShieldThrowingWeapon>("ShieldThrow", ShieldCfg("ShieldThrow1", 8, 1, 20),
            ShieldCfg("ShieldThrow2", 10, 2, 30), ShieldCfg("ShieldThrow3", 12, 3, 40));
        shield.m_sprite = shield.GetComponent<SpriteRenderer>();
        Weap<EmitterWeapon>("Wand", Cfg<RangingWeaponConfig>("Wand1", 6, 0.5f, 2, "Freeze", 6f, 3),
            Cfg<RangingWeaponConfig>("Wand2", 6, 0.5f, 2, "BreakableHoming", 6f, 3),
            Cfg<RangingWeaponConfig>("Wand3", 4, 0.6f, 3, "Group", 4f)).m_bulletLifeTime = new Vector2(1.5f, 2.5f);

        // Companion weapons have a single level, so they get no levels asset.
        Weap<TowerWeapon>("PetGun", Cfg<RangingWeaponConfig>("PetShot", 2, 0.8f, 0, "Bullet", 10f));
        Weap<TowerWeapon>("IllusionGun", Cfg<RangingWeaponConfig>("IllusionShot", 3, 0.5f, 0, "Homing", 10f));
        Weap<RangingWeapon>("RobotGun", Cfg<RangingWeaponConfig>("RobotShot", 2, 0.1f, 0, "Bullet", 14f));

        // The goblin priest boss: bullet waves, towers shooting on their own, asteroids.
        s_targets = s_foeTargets;
        TowerWeapon line = Weap<TowerWeapon>("TowerLine", Cfg<RangingWeaponConfig>("TowerLineShot", 2, 1f, 0, "Bullet", 6f));
        ClipEvents.Add(line.gameObject, null, 6f, null);
        TowerWeapon circle = Weap<TowerWeapon>("TowerCircle", Cfg<RangingWeaponConfig>("TowerCircleShot", 2, 0.8f, 0, "Bullet", 6f));
        ((RangingWeaponConfig)circle.m_config).numberBulletClusters = 8;
        ClipEvents.Add(circle.gameObject, null, 4f, null);
        // Waves fire 10 bullets over 324° every 2 s. Asteroids fire 5 per use with rate 0.
        GoblinPriestWeapon priest = Weap<GoblinPriestWeapon>("GoblinPriest", Cfg<RangingWeaponConfig>("GoblinWaves", 3, 2f, 0, "Bullet", 6f, 10, 324f));
        priest.m_asteroidsConfig = Cfg<RangingWeaponConfig>("GoblinAsteroids", 6, 0, 0, "Asteroid", 10f, 5);
        priest.m_towerLineShoot = line.gameObject;
        priest.m_towerCircularShoot = circle.gameObject;
        // The boss's swing and stomp clips call its attacks.
        ClipEvents.Add(priest.gameObject, "AttackSwing", 0.3f, "SwingAttack", "AttackStomp", 0.3f, "StompAttack");
        // Restores the hero targets; without it BuildCompanions and BuildLoot would create configs
        // aimed at the player.
        s_targets = s_heroTargets;
    }

    static void BuildHeroes()
    {
        // name, default weapon, melee weapon, purchase type, price in gems
        var heroes = new (string name, string weapon, string melee, HeroPurchaseType type, int gems)[]
        {
            ("Knight", "Pistol", "Sword", HeroPurchaseType.Free, 0),
            ("Archer", "Bow", "Fist", HeroPurchaseType.Free, 0),
            ("Mage", "Staff", "Fist", HeroPurchaseType.Gems, 30),
            ("Engineer", "Plasma", "Sword", HeroPurchaseType.Gems, 60),
            ("Gunner", "Launcher", "Sword", HeroPurchaseType.Gems, 90),
            ("Paladin", "ShieldThrow", "Sword", HeroPurchaseType.Gems, 120),
            ("Druid", "Wand", "Fist", HeroPurchaseType.Cash, 0),
        };
        s_heroesList = SceneKit.Asset<HeroesListConfig>("HeroesList");
        s_heroesList.heroList = new HeroConfig[heroes.Length];
        for (int i = 0; i < heroes.Length; i++)
        {
            var h = heroes[i];
            // Each hero is its own prefab; the only differences between heroes are the name and
            // weapons from the table.
            GameObject go = SceneKit.Prefab(h.name, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(PlayerController));
            go.tag = "Player";
            go.layer = LayerMask.NameToLayer("Player");
            CircleCollider2D col = go.GetComponent<CircleCollider2D>();
            col.radius = 0.35f;
            // The body circle sits 0.4 above the pivot, the same height as the Weapons child
            // below.
            col.offset = new Vector2(0, 0.4f);
            go.GetComponent<Rigidbody2D>().gravityScale = 0;

            PlayerConfig config = SceneKit.Asset<PlayerConfig>(h.name);
            config.characterName = h.name;
            config.height = 1.2f;
            config.moveSpeed = 5f;
            PlayerController player = go.GetComponent<PlayerController>();
            player.m_config = config;
            // The animator gets Hurt and Die, plus a float Speed parameter.
            player.m_animator = SceneKit.Params(SceneKit.MakeAnimator(go, "Hurt", "Die"), AnimatorControllerParameterType.Float, "Speed");
            player.m_illusionPrefab = s_illusionPrefab;
            player.m_trail = SceneKit.Make("Trail", go.transform, typeof(TrailRenderer));
            SceneKit.Make("CameraTarget", go.transform).transform.localPosition = new Vector3(0, 0.6f, 0);
            WeaponManager weapons = SceneKit.Make("Weapons", go.transform, typeof(WeaponManager)).GetComponent<WeaponManager>();
            weapons.transform.localPosition = new Vector3(0, 0.4f, 0);
            // Index 0 is the hero's main weapon and index 1 its melee weapon. Both names must
            // already be in s_weapons.
            weapons.m_weaponsList = new[] { s_weapons[h.weapon], s_weapons[h.melee] };
            weapons.m_defaultWeapon = 0;
            weapons.m_meleeWeapon = 1;
            // Within this range the swing (0.9 around the weapons' point) reaches an enemy's body on every side.
            weapons.m_meleeRange = 1.2f;

            HeroConfig hero = SceneKit.Asset<HeroConfig>(h.name);
            hero.heroName = h.name;
            hero.prefab = go;
            // Avatars are blank sprites.
            hero.avatar = SceneKit.BlankSprite();
            hero.avatarHead = SceneKit.BlankSprite();
            hero.purchaseType = h.type;
            // Cash heroes, here the Druid, keep a gem price of 0.
            hero.gemsPrice = h.gems;
            hero.levelsConfig = new HeroLevelConfig[3];
            for (int lvl = 0; lvl < 3; lvl++)
            {
                hero.levelsConfig[lvl] = new HeroLevelConfig
                {
                    strength = 40 + 20 * lvl, health = 30 + 10 * lvl, armor = 10 + 5 * lvl, mana = 120 + 30 * lvl, upgradeCost = 50 * (lvl + 1)
                };
            }
            // The list order follows the table order, so the Knight is at index 0.
            s_heroesList.heroList[i] = hero;
        }
    }
}
