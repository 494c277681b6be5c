/*
 * Builds the enemy prefabs in code and indexes them by kind in s_enemies, which Enemies hands out
 * after calling EnsureWorld. Enemy makes each prefab's body, animator and blackboard, then adds
 * the controller and its EnemyConfig. Arm adds the weapon, and Brain adds the NodeCanvas FSM,
 * whose task parameters B binds to the blackboard variables by name. Order matters: Arm and Brain
 * need the controller and blackboard that Enemy adds. The bosses also list earlier prefabs as
 * children, so those prefabs must be built first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using GameLogic;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using UnityEngine;

/// <summary>
/// The enemies: a prefab per kind with its EnemyConfig, body, animator, weapon and a NodeCanvas FSM
/// wired with the game's enemy tasks; the two bosses; and the small prefabs they shoot or leave.
/// </summary>
public static partial class GameContent
{
    // Blackboard variables, named after the tasks' parameters without "m_"; a kind's own line comes after.
    private const string BASE_STATS = "bodyRadius=0.4 patrolRange=3 idleChance=0.4 idleTime=0.5,1.5 traceRange=7 traceChance=0.5 " +
        "distanceToPlayer=2,4 attackCooldown=0.8,1.6 warningTime=0.6 chargeTime=0.6 moveSpeed=2 attackMoveSpeed=8 attackRange=2.5";

    /// <summary>
    /// Filled only by BuildEnemies, keyed by the name given to Enemy; building a second prefab with
    /// the same name replaces the first entry.
    /// </summary>
    private static Dictionary<string, GameObject> s_enemies;

    /// <summary>Enemy prefabs by kind: Melee, Beast, Bug, Bomb, Scorpion, Ranger, Flower, Worm; bosses PyramidDevil and GoblinPriest.</summary>
    public static Dictionary<string, GameObject> Enemies { get { EnsureWorld(); return s_enemies; } }

    private static void BuildEnemies()
    {
        s_enemies = new Dictionary<string, GameObject>();

        // Melee gets a five-step attack chain, which Brain turns into states Attack0 to Attack4,
        // each following the previous one and the last returning to Seek.
        GameObject melee = Enemy("Melee", typeof(EnemyController_Melee), 60, 0.4f, "");
        Arm(melee, typeof(MeleeWeapon), Foe<MeleeWeaponConfig>("MeleeClaw", 8, 0.5f, "Slash"));
        Brain(melee, new EnemyStatePatrol(), new EnemyStateTrace(), new EnemyStateBeforeAttack(), new EnemyStateAttack(), new EnemyStateAfterAttack());

        // Each kind's stats string is appended after BASE_STATS in the same blackboard string, so
        // keys such as moveSpeed appear there twice.
        GameObject beast = Beast("Beast", typeof(EnemyController_Beast), 80, "moveSpeed=2.5 attackMoveSpeed=9 attackRange=4 patrolRange=4", Foe<MeleeWeaponConfig>("BeastHorn", 10, 0.5f, "Slash"));
        GameObject bug = Beast("Bug", typeof(EnemyController_Bug), 40, "attackMoveSpeed=6 attackRange=3", Foe<MeleeWeaponConfig>("BugBite", 6, 0.5f, "Slash"));
        GameObject bomb = Beast("Bomb", typeof(EnemyController_Bomb), 30, "moveSpeed=2.5 attackMoveSpeed=7 attackRange=3.5 traceChance=0.8", Foe<MeleeWeaponConfig>("BombBlast", 15, 0.5f, "Slash"));
        EnemyController_Bomb bombCtrl = bomb.GetComponent<EnemyController_Bomb>();
        // Effect prefabs are shared assets; the bomb and scorpion controllers only hold references
        // to them.
        bombCtrl.m_explosionPrefab = Effect("Explosion");
        bombCtrl.m_explodeDelayTime = 0.5f;
        GameObject scorpion = Beast("Scorpion", typeof(EnemyController_Scorpion), 70, "attackRange=3", Foe<MeleeWeaponConfig>("ScorpionSting", 6, 0.5f, "PoisonSlash"));
        EnemyController_Scorpion scorpionCtrl = scorpion.GetComponent<EnemyController_Scorpion>();
        scorpionCtrl.m_poisonTrap = Effect("PoisonCloud");
        scorpionCtrl.m_poisonDebuff = Effect("PoisonDebuff");
        scorpionCtrl.m_explodeDelayTime = 0.3f;

        // attackTimes is the one key parsed as an int; comma pairs such as attackCooldown=1.5,2.5
        // become Vector2(1.5, 2.5).
        GameObject ranger = Enemy("Ranger", typeof(EnemyController_Ranger), 50, 0.4f,
            "attackRange=6 attackTimes=3 attackWait=0.2 attackCooldown=1.5,2.5 distanceToPlayer=3,5 patrolRange=2");
        Arm(ranger, typeof(RangingWeapon), Foe<RangingWeaponConfig>("RangerBow", 5, 0.15f, "Bullet", 6f));
        Brain(ranger, new EnemyStatePatrol(), Chase(), new EnemyStateAttack_Ranger());

        GameObject flower = Enemy("Flower", typeof(EnemyController_Flower), 60, 0.45f, "");
        flower.GetComponent<EnemyController_Flower>().m_emitRate = new Vector2(2f, 3.5f);
        // The arguments read: damage 5, rate 0.5, bullet kind "Bullet", speed 4, one bullet, angle
        // 0, and 8 clusters, which Foe writes into numberBulletClusters.
        Arm(flower, typeof(RangingWeapon), Foe<RangingWeaponConfig>("FlowerSeeds", 5, 0.5f, "Bullet", 4f, 1, 0f, 8));
        ClipEvents.Add(flower, "Attack", 0.3f, "DoAttack");
        // With no patrol, Brain builds only Seek, Idle, Die and Freeze, and Idle repeats; this
        // kind's controller is left to do the attacking.
        Brain(flower, null, null);

        GameObject worm = Enemy("Worm", typeof(EnemyController_Worm), 50, 0.4f, "");
        EnemyController_Worm wormCtrl = worm.GetComponent<EnemyController_Worm>();
        wormCtrl.m_showTime = new Vector2(3f, 4f);
        wormCtrl.m_hideTime = new Vector2(1f, 2f);
        Arm(worm, typeof(RangingWeapon), Foe<RangingWeaponConfig>("WormSpit", 6, 0.5f, "PoisonArrow", 5f, 3, 30f));
        ClipEvents.Add(worm, "Appear", 0.5f, "PrepareAttack", "Attack", 0.3f, "DoAttack");
        Brain(worm, null, null);

        GameObject devil = Enemy("PyramidDevil", typeof(PyramidDevilController), 500, 0.9f, "");
        PyramidDevilController devilCtrl = devil.GetComponent<PyramidDevilController>();
        devilCtrl.m_dyingTime = 3f;
        devilCtrl.m_devilColor = Color.red;
        devilCtrl.m_dyingColor = Color.gray;
        // The three phases shorten attackRate from 2 to 1.2 to 0.8 and spawn children from the
        // prefabs built above, which is why melee, bug, ranger, beast, bomb and scorpion must
        // exist before this line.
        devilCtrl.m_stateInfos = new List<PyramidDevilStateInfo>
        {
            new PyramidDevilStateInfo { state = PyramidDevilState.Normal, attackRate = 2f, childrenSpawnRate = 6f, childrenNumber = 2, childPrefabs = new[] { melee, bug } },
            new PyramidDevilStateInfo { state = PyramidDevilState.Berserk, attackRate = 1.2f, childrenSpawnRate = 5f, childrenNumber = 3, childPrefabs = new[] { melee, bug, ranger } },
            new PyramidDevilStateInfo { state = PyramidDevilState.Devil, attackRate = 0.8f, childrenSpawnRate = 4f, childrenNumber = 3, childPrefabs = new[] { beast, bomb, scorpion } },
        };
        Arm(devil, typeof(RangingWeapon), Foe<RangingWeaponConfig>("DevilOrbs", 8, 0.5f, "Homing", 5f, 3, 20f, 6));
        devil.AddComponent<BossController>();
        Brain(devil, null, null);

        // The goblin priest keeps its distance and holds its own weapon: each attack is the next of its cycle.
        GameObject priest = Enemy("GoblinPriest", typeof(EnemyController_Ranger), 400, 0.8f,
            "moveSpeed=1.5 attackRange=9 attackCooldown=1.5,2.5 warningTime=0.8 distanceToPlayer=4,6");
        // The priest takes a copy of the shared "GoblinPriest" weapon instead of one from Arm, so
        // owner and current weapon are set by hand here and no Tip child is added.
        GameObject staff = UnityEngine.Object.Instantiate(Weapon("GoblinPriest"), priest.transform);
        staff.GetComponent<BaseWeapon>().m_owner = priest;
        priest.GetComponent<EnemyController>().m_currentWeapon = staff;
        priest.AddComponent<BossController>();
        Brain(priest, new EnemyStatePatrol(), Chase(), new EnemyStateBeforeAttack(), new EnemyActionAttack(), new EnemyStateAfterAttack());
        // Setting knockbackAffect to 0 on each boss's config covers both the devil and the priest.
        foreach (GameObject boss in new[] { devil, priest })
        {
            boss.GetComponent<EnemyController>().m_config.knockbackAffect = 0;
        }
    }

    /// <summary>A beast-like enemy: a touch trigger (child, so bullets hit its body once), beast patrol and charge.</summary>
    private static GameObject Beast(string name, Type controller, int hp, string stats, MeleeWeaponConfig weapon)
    {
        GameObject go = Enemy(name, controller, hp, 0.4f, stats);
        // The touch trigger is a separate child collider, so the body collider is still the only
        // one bullets strike; it is radius 0.55, raised 0.4 to sit over the body.
        Trigger(SceneKit.Make("Touch", go.transform, typeof(CircleCollider2D)), 0.55f);
        go.transform.Find("Touch").GetComponent<CircleCollider2D>().offset = new Vector2(0f, 0.4f);
        Arm(go, typeof(MeleeWeapon), weapon);
        Brain(go, new EnemyStatePatrol_Beast(), new EnemyStateTrace(), new EnemyStateBeforeAttack(), new EnemyStateAttack_Beast());
        return go;
    }

    private static GameObject Enemy(string name, Type controller, int hp, float radius, string stats)
    {
        // Each prefab gets the tag and layer "Enemy" and zero gravity, because the 2D world is
        // top-down.
        GameObject go = SceneKit.Prefab(name, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D));
        go.tag = "Enemy";
        go.layer = LayerMask.NameToLayer("Enemy");
        go.GetComponent<SpriteRenderer>().sprite = Art();
        // The pivot is at the feet, as for the heroes: weapons aim half a unit above it.
        go.GetComponent<CircleCollider2D>().radius = radius;
        // Raising the collider by its radius puts its bottom edge on the pivot, so a radius of 0.4
        // gives a circle centred 0.4 above the feet.
        go.GetComponent<CircleCollider2D>().offset = new Vector2(0f, radius);
        Rigidbody2D body = go.GetComponent<Rigidbody2D>();
        body.gravityScale = 0f;
        // Rooted kinds (flower, worm, devil) are not pushed around.
        if (controller == typeof(EnemyController_Flower) || controller == typeof(EnemyController_Worm) || controller == typeof(PyramidDevilController))
        {
            body.bodyType = RigidbodyType2D.Kinematic;
        }
        // The triggers and the Speed float are the animator parameters that the controllers and
        // states use.
        SceneKit.Params(SceneKit.MakeAnimator(go, "Attack", "EndAttack", "Hurt", "Die", "Appear", "Disappear"), AnimatorControllerParameterType.Float, "Speed");
        Blackboard bb = go.AddComponent<Blackboard>();
        // Each space-separated "key=value" pair becomes one blackboard variable:
        // "idleTime=0.5,1.5" gives a Vector2, "attackTimes=3" an int, and "warningTime=0.6" a
        // float. A pair without '=' throws at kv[1].
        foreach (string pair in (BASE_STATS + " " + stats).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] kv = pair.Split('=');
            string[] v = kv[1].Split(',');
            if (v.Length == 2)
            {
                bb.AddVariable(kv[0], new Vector2(F(v[0]), F(v[1])));
            }
            else if (kv[0] == "attackTimes")
            {
                bb.AddVariable(kv[0], int.Parse(v[0]));
            }
            else
            {
                bb.AddVariable(kv[0], F(v[0]));
            }
        }
        EnemyController actor = (EnemyController)go.AddComponent(controller);
        // The config asset is named after the kind, and characterName, maxHealth and height are
        // overwritten on it here.
        EnemyConfig config = SceneKit.Asset<EnemyConfig>(name);
        config.characterName = name;
        config.maxHealth = hp;
        // Height scales with the body: a radius of 0.4 gives 1.0, and the devil's 0.9 gives 2.25.
        config.height = radius * 2.5f;
        actor.m_config = config;
        actor.m_dangerSign = SceneKit.Make("DangerSign", go.transform, typeof(SpriteRenderer));
        actor.m_ghost = SceneKit.Make("Ghost", go.transform, typeof(SpriteRenderer));
        s_enemies[name] = go;
        return go;
    }

    private static float F(string s)
    {
        // Parsing with the invariant culture keeps "0.4" meaning four tenths even on locales whose
        // decimal mark is a comma.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    private static void Arm(GameObject owner, Type weaponType, WeaponConfig config)
    {
        GameObject go = SceneKit.Make("Weapon", owner.transform, weaponType);
        BaseWeapon weapon = go.GetComponent<BaseWeapon>();
        weapon.m_config = config;
        weapon.m_owner = owner;
        RangingWeapon gun = weapon as RangingWeapon;
        if (gun)
        {
            // Only ranged weapons get a Tip, placed 0.4 along the weapon's local x axis as the
            // point bullets leave from.
            gun.m_tip = SceneKit.Make("Tip", go.transform).transform;
            gun.m_tip.localPosition = new Vector3(0.4f, 0f, 0f);
        }
        // This needs the EnemyController that Enemy adds; called on a bare object, GetComponent
        // returns null and this line throws.
        owner.GetComponent<EnemyController>().m_currentWeapon = go;
    }

    /// <summary>A weapon config aimed at the hero, made by the heroes' Cfg with a bullet kind of theirs.</summary>
    private static T Foe<T>(string name, int damage, float rate, string kind, float speed = 6f, int bullets = 1, float angle = 0f, int clusters = 1) where T : WeaponConfig
    {
        // Cfg reads the shared s_targets, so it is switched to the foe targets only for this call
        // and then set back to s_heroTargets, whatever it held before.
        s_targets = s_foeTargets;
        T config = Cfg<T>(name, damage, rate, 0, kind, speed, bullets, angle);
        s_targets = s_heroTargets;
        RangingWeaponConfig gun = config as RangingWeaponConfig;
        if (gun)
        {
            gun.numberBulletClusters = clusters;
        }
        return config;
    }

    private static void Trigger(GameObject go, float radius)
    {
        CircleCollider2D area = go.GetComponent<CircleCollider2D>();
        area.isTrigger = true;
        area.radius = radius;
    }

    private static BBParameter<T> V<T>(string name)
    {
        return new BBParameter<T> { name = name };
    }

    /// <summary>Binds each m_ parameter of a game task to the blackboard variable of the same name without "m_".</summary>
    private static T B<T>(T task) where T : Task
    {
        // The walk climbs from the task's own type to Task, reading each level's declared public
        // fields, so inherited parameters are also found. For example m_attackRange gets the name
        // "attackRange", and a null field first gets a new parameter of its own type.
        for (Type t = task.GetType(); t != typeof(Task); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                if (typeof(BBParameter).IsAssignableFrom(f.FieldType) && f.Name.StartsWith("m_"))
                {
                    BBParameter p = (BBParameter)(f.GetValue(task) ?? Activator.CreateInstance(f.FieldType));
                    p.name = f.Name.Substring(2);
                    f.SetValue(task, p);
                }
            }
        }
        return task;
    }

    /// <summary>The strafing chase of GameLogic, keeping the hero within attack range.</summary>
    private static EnemyStateTrace2 Chase()
    {
        // Chase binds its fields explicitly, because their names lack the "m_" prefix that B looks
        // for.
        return new EnemyStateTrace2 { attackRange = V<float>("attackRange"), traceSpeed = V<float>("moveSpeed") };
    }

    /// <summary>
    /// The enemy FSM. "Seek" (EnemyStateTrace2 entered for a frame) makes the hero the target; then
    /// Idle, Patrol and back to Seek; Idle/Patrol go to Trace on EnemyConditionTrace; Idle/Patrol/Trace
    /// go to the attack chain on EnemyConditionAttack, each step when the previous one ends, the last
    /// back to Seek. From any state: Die on EnemyConditionDie, Freeze on EnemyConditionFreeze (left on
    /// EnemyConditionUnFreeze). Without patrol (rooted kinds, whose controllers attack) Idle repeats.
    /// </summary>
    private static void Brain(GameObject go, ActionTask patrol, ActionTask trace, params ActionTask[] chain)
    {
        // Transitions with a null source apply from any state, and those with a null condition
        // fire when their state ends; Die and Freeze are therefore reachable everywhere.
        FSMOwner fsm = go.AddComponent<FSMOwner>();
        fsm.AddState("Seek", Chase());
        // Idle repeats only for kinds without patrol; otherwise it ends and the transition added
        // below moves it to Patrol.
        fsm.AddState("Idle", B(new EnemyStateIdle())).repeat = patrol == null;
        fsm.AddState("Die", new EnemyStateDie());
        fsm.AddState("Freeze", new EnemyStateFreeze());
        fsm.AddTransition(null, new EnemyConditionDie(), "Die");
        fsm.AddTransition(null, new EnemyConditionFreeze(), "Freeze");
        fsm.AddTransition("Freeze", new EnemyConditionUnFreeze(), "Idle");
        fsm.AddTransition("Seek", new EnemyConditionUnFreeze(), "Idle");
        if (patrol == null)
        {
            return;
        }
        fsm.AddState("Patrol", B(patrol));
        fsm.AddState("Trace", B(trace));
        for (int i = 0; i < chain.Length; i++)
        {
            fsm.AddState("Attack" + i, B(chain[i]));
            // For a chain of one, as the ranger has, Attack0 returns directly to Seek; for the
            // melee's five steps, Attack4 does.
            fsm.AddTransition("Attack" + i, null, i + 1 < chain.Length ? "Attack" + (i + 1) : "Seek");
        }
        foreach (string from in new[] { "Idle", "Patrol", "Trace" })
        {
            // The attack conditions are added before the trace conditions, so from Idle and Patrol
            // an attack is checked ahead of a trace.
            fsm.AddTransition(from, B(new EnemyConditionAttack()), "Attack0");
        }
        foreach (string from in new[] { "Idle", "Patrol" })
        {
            fsm.AddTransition(from, B(new EnemyConditionTrace()), "Trace");
        }
        fsm.AddTransition("Idle", null, "Patrol");
        fsm.AddTransition("Patrol", null, "Seek");
        fsm.AddTransition("Trace", null, "Seek");
    }
}
