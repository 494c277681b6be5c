/*
 * Base enemy behaviour on top of BaseActorController. Start reads health from the EnemyConfig, and
 * each frame copies Velocity into MoveDir before the base update. The enemy faces its target or
 * the player while IsLookingPlayer is set, and otherwise faces its movement direction. Each hit
 * sends tracking data, replaces this enemy's floating combo multiplier text and reports the damage
 * to the player controller before the base damage handling runs. On death it counts a session
 * kill, notifies its room, shows the ghost, drops mana and coins scaled by max health and combo
 * level, and two seconds later leaves a sprite copy behind as it destroys itself.
 */
using System.Collections;
using UnityEngine;
using GameLogic;

public class EnemyController : BaseActorController
{
    /// <summary>
    /// Read by UpdateFaceDirection. The attack states clear it so facing follows the dash, and
    /// EnemyStateAfterAttack sets it again.
    /// </summary>
    public bool IsLookingPlayer { get; set; } = true;
    /// <summary>
    /// Warning indicator that subclasses and states switch on before attacks. Awake calls SetActive
    /// on it without a null check, so it needs a reference.
    /// </summary>
    public GameObject m_dangerSign;
    /// <summary>
    /// Hidden in Awake and shown when the enemy dies.
    /// </summary>
    public GameObject m_ghost;

    /// <summary>
    /// Cached once at Start. Both the Attack and EndAttack triggers are gated by whether the
    /// animator has an Attack parameter.
    /// </summary>
    protected bool m_animHasAttack;
    /// <summary>
    /// The latest combo text this enemy spawned. It is destroyed before a new one is pushed, so
    /// each enemy shows at most one.
    /// </summary>
    protected GameObject m_comboMessage;

    /// <summary>
    /// This is m_config cast with as, so it is null when the config is not an EnemyConfig.
    /// </summary>
    public EnemyConfig _EnemyConfig
    {
        get { return m_config as EnemyConfig; }
    }

    protected override void Awake()
    {
        base.Awake();

        m_dangerSign.SetActive(false);
        m_ghost.SetActive(false);
    }

    // Use this for initialization
    protected override void Start ()
    {
        base.Start();
        // Health starts at the config's maxHealth, so m_config must already hold the right
        // EnemyConfig when Start runs.
        CurrentHealth = _EnemyConfig.maxHealth;
        m_animHasAttack = MyUtils.AnimatorHasParam(m_animator, "Attack");
    }

    protected override void Update ()
    {
        // MoveDir is set before base.Update so that the base frame logic sees this frame's
        // velocity.
        MoveDir = Velocity;
        base.Update();
    }

    protected override void DoTakeDamage(int dam, bool isCritical, string perpetrator)
    {
        string nameEnemy = m_config.characterName;
        // The current map and level come from PlayerPrefs and are sent to tracking together with
        // the room and layout IDs.
        int map = PlayerPrefs.GetInt(GameStorage.KEY_CURRENT_MAP);
        int level = PlayerPrefs.GetInt(GameStorage.KEY_CURRENT_LEVEL);
        int roomID = BelongingRoom.RoomID;
        string layoutID = BelongingRoom.LayoutID;
        TrackingManager.TrackCreepDamaged(
            nameEnemy, dam, map, level, roomID, 
            perpetrator,
            layoutID
        );

        ComboAttackConfig _config = GameStats.m_heroManager.m_comboConfig;
        // The player's combo total is truncated to an int before the level lookup.
        int _comboDamage = (int)GameStats.m_playerController.ComboDamage;
        
        if (m_comboMessage)
        {
            Destroy(m_comboMessage);
        }

        GameStats.m_playerController.EnemyTakeDamage(dam);
        
        Vector2 velocity = UnityEngine.Random.insideUnitCircle * 2f;
        // ReachedLevel can be negative (DoDie tests for >= 0), so it is clamped to 0 to pick a
        // colour from the first level.
        int reachedLevel = Mathf.Max(_config.ReachedLevel(_comboDamage), 0);
        // The text shows combo progress with one decimal, so 2.46 becomes x2.5. It is launched
        // from the enemy with a random velocity of up to length 2.
        m_comboMessage = GameStats.m_messageNotifier.PushMessage(
                    transform.position,
                    velocity,
                    string.Format("x{0}", _config.ReachedLevelProgress(_comboDamage).ToString("0.0")),
                    _config.levels[reachedLevel].messageColor,
                    -1
                );
        // Base damage handling runs last, after tracking and the combo text.
        base.DoTakeDamage(dam, isCritical, perpetrator);
    }

    protected override void DoDie(string perpetrator)
    {
        // The session kill counter is read, incremented and written back through PlayerPrefs.
        int nKilledMonsters = PlayerPrefs.GetInt(GameStorage.KEY_SESSION_KILLED_MONSTERS);
        nKilledMonsters++;
        PlayerPrefs.SetInt(GameStorage.KEY_SESSION_KILLED_MONSTERS, nKilledMonsters);

        BelongingRoom.KilledEnemy(gameObject);
        if (m_currentWeapon != null)
        {
            m_currentWeapon.SetActive(false);
        }

        if (m_ghost != null)
        {
            m_ghost.SetActive(true);
        }

        // Spawn items
        int manaToSpawn = (int)Mathf.Sqrt(_EnemyConfig.maxHealth / 10f);
        // Both drops grow with the square root of max health. For example, 250 health gives
        // sqrt(25) = 5 mana and sqrt(12.5) ≈ 3.54 gold before any multiplier.
        float goldsToSpawn = Mathf.Sqrt(_EnemyConfig.maxHealth / 20f);

        ComboAttackConfig _comboConfig = GameStats.m_heroManager.m_comboConfig;
        int _comboDamage = (int)GameStats.m_playerController.ComboDamage;
        int reachedLevelIdx = _comboConfig.ReachedLevel(_comboDamage);
        // A negative index means no combo level was reached, so gold keeps its base amount.
        if (reachedLevelIdx >= 0)
        {
            goldsToSpawn *= _comboConfig.levels[reachedLevelIdx].goldsMultiplier;
        }
        // Enemies with less than 100 max health drop no coins one time in three, because Range(0,
        // 3) yields 0, 1 or 2.
        if (UnityEngine.Random.Range(0, 3) == 0 && _EnemyConfig.maxHealth < 100)
        {
            goldsToSpawn = 0;
        }

        int nConvertRate = PlayerController.K_GOLD_TO_SILVER * PlayerController.K_SILVER_TO_COPPER;
        int nSpawnGold = Mathf.FloorToInt(goldsToSpawn);
        // The fractional gold is split into silver and then copper. With both rates at 10, 3.5
        // gold gives 3 gold, 5 silver and 0 copper.
        int nSpawnSilver = Mathf.FloorToInt((goldsToSpawn - nSpawnGold) * PlayerController.K_GOLD_TO_SILVER);
        int nSpawnCopper = Mathf.FloorToInt(((goldsToSpawn - nSpawnGold) * PlayerController.K_GOLD_TO_SILVER - nSpawnSilver) * PlayerController.K_SILVER_TO_COPPER);
        
        // Mana passes 0 and manaToSpawn as its two count arguments, while each coin type passes
        // its own count twice.
        Chest.SpawnPickup(GameStats.m_mapGenerator._ArtConfig.manaPickup, 0, manaToSpawn, transform.position, m_config.characterName);
        Chest.SpawnPickup(GameStats.m_mapGenerator._ArtConfig.goldPickup, nSpawnGold, nSpawnGold, transform.position, m_config.characterName);
        Chest.SpawnPickup(GameStats.m_mapGenerator._ArtConfig.silverPickup, nSpawnSilver, nSpawnSilver, transform.position, m_config.characterName);
        Chest.SpawnPickup(GameStats.m_mapGenerator._ArtConfig.copperPickup, nSpawnCopper, nSpawnCopper, transform.position, m_config.characterName);

        // self destroy
        StartCoroutine(WaitToDestroy());
    }

    protected override void UpdateFaceDirection()
    {
        // Uses the target when one is set, otherwise the player.
        Transform target = Target != null ? Target.transform : GameStats.m_playerController?.transform;
        if (IsLookingPlayer && target != null)
        {
            // The sign of the horizontal offset picks the side: a target at x=5 seen from x=2
            // gives +3.
            SetFaceDirection(target.position.x - transform.position.x);
        }
        else
        {
            SetFaceDirection(MoveDir.x);
        }
    }

    /// <summary>
    /// Leaves a Shadow-layer sprite copy with the enemy's current sprite, then destroys the enemy.
    /// Any coroutine a subclass starts on this object stops at this point as well.
    /// </summary>
    IEnumerator WaitToDestroy()
    {
        yield return (new WaitForSeconds(2f));

        string name = gameObject.name + "_died";
        GameObject obj = new GameObject(name);
        SpriteRenderer sprite = obj.AddComponent<SpriteRenderer>();
        sprite.sprite = GetComponent<SpriteRenderer>().sprite;
        sprite.sortingLayerName = "Shadow";
        // The parent is set before localPosition and localScale, so those values are applied in
        // the same space as the original's.
        obj.transform.SetParent(transform.parent);
        obj.transform.localPosition = transform.localPosition;
        obj.transform.localScale = transform.localScale;

        Destroy(gameObject);
    }

    public override void Attack()
    {
        // The weapon's BeforeAttack call and the Attack trigger follow the base attack.
        base.Attack();
        if (m_currentWeapon)
        {
            m_currentWeapon.GetComponent<BaseWeapon>().BeforeAttack();
        }
        if (m_animHasAttack)
        {
            m_animator.SetTrigger("Attack");
        }
    }

    public override void EndAttack()
    {
        // This mirrors Attack: the weapon ends its attack and the EndAttack trigger fires, gated
        // on the same Attack parameter check.
        base.EndAttack();
        if (m_currentWeapon)
        {
            m_currentWeapon.GetComponent<BaseWeapon>().EndAttack();
        }
        if (m_animHasAttack)
        {
            m_animator.SetTrigger("EndAttack");
        }
    }
}
