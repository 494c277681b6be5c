/*
 * The player's hero: each frame, while it is the active player (GameStats.m_playerController) and
 * alive, it reads the joystick and buttons, picks a target and a weapon, and sets its velocity
 * from movement plus a fading impulse. Awake loads the run's items and gold from PlayerPrefs, or
 * copies them from the hero it replaces, then registers itself; Start then fills health, armor and
 * mana. Mana is paid through ChangeMana whenever the weapon reports a shot on press, hold or
 * release. Combo damage grows through EnemyTakeDamage and decays in Update. On death it ends any
 * attack, removes the illusion and later shows the die panel only when no spare life remains.
 */
using System.Collections;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The hero: moves with the joystick, attacks with the attack button (press, hold, release so a
/// bow charges while held), aims at the nearest enemy of its room, holds gold, mana, combo and
/// loot items, and feeds the HUD.
/// </summary>
public class PlayerController : BaseActorController
{
    /// <summary>
    /// Used with K_SILVER_TO_COPPER by the coin pickups; a remainder below the rate stays in
    /// m_silvers or m_coppers.
    /// </summary>
    public const int K_GOLD_TO_SILVER = 10;
    public const int K_SILVER_TO_COPPER = 10;

    /// <summary>
    /// Names of the cross-platform buttons (ButtonHandler.Name) the hero reads. A loot item of
    /// group g is used with K_USE_ITEM_BUTTON + g, e.g. "UseItemMelee". The interact button is
    /// read by BaseInteractiveObj.
    /// </summary>
    public const string K_ATTACK_BUTTON = "Attack";
    public const string K_USE_ITEM_BUTTON = "UseItem";

    /// <summary>
    /// How fast an impulse from AddImpulseForce dies out, in units per second per second.
    /// </summary>
    const float K_IMPULSE_DAMPING = 10f;

    /// <summary>
    /// Only hidden in Start here.
    /// </summary>
    public GameObject m_trail;
    /// <summary>
    /// Applied to the illusion's spawn position in Clone.
    /// </summary>
    public Vector3 m_clonedWeaponOffset = new Vector3(-0.5f, 0.3f, 0);
    public GameObject m_illusionPrefab;
    /// <summary>
    /// Seconds WaitToShowDiePanel waits after DoDie before deciding on the die panel.
    /// </summary>
    public float m_dieDelay = 1.5f;

    /// <summary>
    /// -1 means not set yet; Start then takes HeroesManager.s_heroId. SpawnAHero sets it right
    /// after instantiation, before Start runs.
    /// </summary>
    public int HeroId { get; set; } = -1;
    /// <summary>
    /// The default means no limit: FindTarget squares it, float.MaxValue squared becomes +Infinity,
    /// and no distance is greater.
    /// </summary>
    public float SightDistance { get; set; } = float.MaxValue;
    public int CurrentMana { get; set; }
    public int Golds { get; private set; }
    public float ComboDamage { get; private set; }
    /// <summary>
    /// Both arrays are indexed by (int)LootItemGroup and sized in Awake; an id of -1 marks an empty
    /// slot.
    /// </summary>
    public int[] LootItemId { get; private set; }
    public int[] LootItemQuantity { get; private set; }

    public PlayerConfig _PlayerConfig
    {
        get { return m_config as PlayerConfig; }
    }

    public bool IsActivePlayer
    {
        get { return GameStats.m_playerController == this; }
    }

    /// <summary>
    /// Without a level config the current value is its own cap, so the Min in Start keeps it and
    /// ChangeMana can never raise mana above the current amount.
    /// </summary>
    public int MaxHealth => LevelConfig != null ? LevelConfig.health : CurrentHealth;
    public int MaxArmor => LevelConfig != null ? LevelConfig.armor : CurrentArmor;
    public int MaxMana => LevelConfig != null ? LevelConfig.mana : CurrentMana;

    /// <summary>
    /// The hero's config from the heroes manager (gameplay) or the choose-hero menu (living room).
    /// </summary>
    public HeroConfig _HeroConfig
    {
        get
        {
            HeroesListConfig list = null;
            if (GameStats.m_heroManager)
            {
                list = GameStats.m_heroManager.m_heroesList;
            }
            else if (GameStats.m_chooseHeroMenu)
            {
                list = GameStats.m_chooseHeroMenu.m_heroesList;
            }
            // An id outside the list gives no config, and LevelConfig and HUD lookups then fall
            // back.
            if (list == null || HeroId < 0 || HeroId >= list.heroList.Length)
            {
                return null;
            }
            return list.heroList[HeroId];
        }
    }

    /// <summary>
    /// Caps of health, armor and mana at the hero's stored level.
    /// </summary>
    public HeroLevelConfig LevelConfig
    {
        get
        {
            HeroConfig hero = _HeroConfig;
            if (hero == null || hero.levelsConfig == null || hero.levelsConfig.Length == 0)
            {
                return null;
            }
            // The stored level is clamped to the config array: level 7 with 5 entries uses entry
            // 4, and a stored -1 uses entry 0.
            int level = PlayerPrefs.GetInt(GameStorage.HeroLevelKey(HeroId), 0);
            return hero.levelsConfig[Mathf.Clamp(level, 0, hero.levelsConfig.Length - 1)];
        }
    }

    private bool m_isReplacingHero;
    private int m_replacedMana;
    private WeaponManager m_weaponManager;
    private CompanionController m_illusion;
    private Vector2 m_impulse;
    private int m_silvers;
    private int m_coppers;
    /// <summary>
    /// -1 means no combo level reached; it rises only in EnemyTakeDamage and falls in Update, so a
    /// level's message pops again only after the combo has dropped below it.
    /// </summary>
    private int m_comboLevel = -1;
    private bool m_isAttacking;
    private bool m_isOutOfMana;
    /// <summary>
    /// Per-group button state from the last frame and earliest next use time, for UseLootItem.
    /// </summary>
    private bool[] m_wasUsePressed;
    private float[] m_nextUseTime;
    private float m_spawnTime;

    protected override void Awake()
    {
        base.Awake();
        int nGroups = (int)LootItemGroup.NGroups;
        LootItemId = new int[nGroups];
        LootItemQuantity = new int[nGroups];
        m_wasUsePressed = new bool[nGroups];
        m_nextUseTime = new float[nGroups];
        for (int i = 0; i < nGroups; i++)
        {
            // Defaults are an empty slot and zero quantity when nothing was saved.
            LootItemId[i] = PlayerPrefs.GetInt(GameStorage.KEY_LOOT_ITEM_ID[i], -1);
            LootItemQuantity[i] = PlayerPrefs.GetInt(GameStorage.KEY_LOOT_ITEM_QUANTITY[i], 0);
        }
        Golds = PlayerPrefs.GetInt(GameStorage.KEY_GOLDS, 0);

        // A hero replacing another one (hero cage, a lost life) takes over the run's gold, mana
        // and items, and gets full health and armor in Start.
        PlayerController previous = GameStats.m_playerController;
        // Only a previous hero whose own Awake has allocated its item arrays is copied from.
        if (previous && previous != this && previous.LootItemId != null)
        {
            m_isReplacingHero = true;
            m_replacedMana = previous.CurrentMana;
            Golds = previous.Golds;
            for (int i = 0; i < nGroups; i++)
            {
                LootItemId[i] = previous.LootItemId[i];
                LootItemQuantity[i] = previous.LootItemQuantity[i];
            }
        }
        // Registering must come after reading the previous hero, otherwise previous would be this
        // one.
        GameStats.m_playerController = this;
        m_weaponManager = GetComponentInChildren<WeaponManager>();
    }

    protected override void Start()
    {
        base.Start();
        if (HeroId < 0)
        {
            HeroId = HeroesManager.s_heroId;
        }
        // DoDie reports time alive as the time since this moment.
        m_spawnTime = Time.timeSinceLevelLoad;
        if (m_trail)
        {
            m_trail.SetActive(false);
        }

        if (m_isReplacingHero)
        {
            // A replacing hero is healed to its caps but keeps the mana the dead or swapped hero
            // had.
            CurrentHealth = MaxHealth;
            CurrentArmor = MaxArmor;
            CurrentMana = m_replacedMana;
        }
        else
        {
            // Values saved at the end of the previous level, full bars on a new run.
            CurrentHealth = PlayerPrefs.GetInt(GameStorage.KEY_HERO_HEALTH, MaxHealth);
            CurrentArmor = PlayerPrefs.GetInt(GameStorage.KEY_HERO_ARMOR, MaxArmor);
            CurrentMana = PlayerPrefs.GetInt(GameStorage.KEY_HERO_MANA, MaxMana);
        }
        // Stored values above the current level's caps are cut down, e.g. a saved health of 120
        // with a cap of 100 becomes 100.
        CurrentHealth = Mathf.Min(CurrentHealth, MaxHealth);
        CurrentArmor = Mathf.Min(CurrentArmor, MaxArmor);
        CurrentMana = Mathf.Min(CurrentMana, MaxMana);

        // An inactive hero's Start leaves the HUD to the active one.
        if (IsActivePlayer)
        {
            for (int i = 0; i < LootItemId.Length; i++)
            {
                UpdateLootItemHUD((LootItemGroup)i);
            }
            HeroConfig hero = _HeroConfig;
            if (GameStats.m_inGameMenu && hero != null)
            {
                GameStats.m_inGameMenu.SetImage(InGameMenu.GUIImageType.HeroAvatar, hero.avatarHead);
            }
        }
    }

    protected override void Update()
    {
        if (IsActivePlayer && !IsDie())
        {
            ReadInput();
            FindTarget();
        }
        else
        {
            // A dead or inactive hero stops walking, but a pending impulse still moves it below.
            MoveDir = Vector2.zero;
        }
        // The push loses 10 units of speed per second: an impulse of 5 is gone in half a second.
        m_impulse = Vector2.MoveTowards(m_impulse, Vector2.zero, K_IMPULSE_DAMPING * Time.deltaTime);
        float moveSpeed = _PlayerConfig ? _PlayerConfig.moveSpeed : 0f;
        Velocity = MoveDir * moveSpeed + m_impulse;

        ComboAttackConfig combo = GameStats.m_heroManager ? GameStats.m_heroManager.m_comboConfig : null;
        if (combo)
        {
            // Combo damage drains at cooldownSpeed per second and never drops below 0.
            ComboDamage = Mathf.Max(0, ComboDamage - combo.cooldownSpeed * Time.deltaTime);
            // Min only lets the level fall as the combo drains; rising, and its message, happen in
            // EnemyTakeDamage.
            m_comboLevel = Mathf.Min(m_comboLevel, combo.ReachedLevel((int)ComboDamage));
        }

        base.Update();

        if (IsActivePlayer)
        {
            UpdateHUD();
        }
    }

    void ReadInput()
    {
        Vector2 input = new Vector2(CrossPlatformInputManager.GetAxis("Horizontal"), CrossPlatformInputManager.GetAxis("Vertical"));
        // Diagonal input is no faster: (1, 1) becomes about (0.71, 0.71).
        MoveDir = Vector2.ClampMagnitude(input, 1f);

        HandleAttackInput(CrossPlatformInputManager.GetButton(K_ATTACK_BUTTON));

        for (int i = 0; i < m_wasUsePressed.Length; i++)
        {
            bool pressed = CrossPlatformInputManager.GetButton(K_USE_ITEM_BUTTON + (LootItemGroup)i);
            // Only the frame the button goes down uses an item, so holding it does not repeat
            // uses.
            if (pressed && !m_wasUsePressed[i])
            {
                UseLootItem(i);
            }
            m_wasUsePressed[i] = pressed;
        }
    }

    /// <summary>
    /// Press: BeforeAttack and a first shot; hold: Attack (the weapon keeps its own rate);
    /// release: EndAttack. Each shot costs the weapon's mana.
    /// </summary>
    void HandleAttackInput(bool pressed)
    {
        BaseWeapon weapon = m_currentWeapon ? m_currentWeapon.GetComponent<BaseWeapon>() : null;
        if (!weapon)
        {
            m_isAttacking = false;
            return;
        }
        int manaCost = weapon.CurrentConfig.manaCost;
        // With too little mana m_isAttacking stays false, so a held button retries this branch
        // every frame until mana suffices.
        if (pressed && !m_isAttacking)
        {
            if (CurrentMana >= manaCost)
            {
                m_isAttacking = true;
                m_isOutOfMana = false;
                Attack();
            }
            else
            {
                OutOfMana();
            }
        }
        else if (pressed)
        {
            // Weapon.Attack returns true only when it actually fired at its own rate, and only
            // then is mana paid.
            if (CurrentMana >= manaCost && weapon.Attack())
            {
                ChangeMana(-manaCost);
            }
        }
        else if (m_isAttacking)
        {
            m_isAttacking = false;
            EndAttack();
        }
    }

    void OutOfMana()
    {
        // The message and tracking happen once per shortage; a successful press clears the flag.
        if (m_isOutOfMana)
        {
            return;
        }
        m_isOutOfMana = true;
        TrackingManager.TrackOutMana(HeroName, PlayerPrefs.GetInt(GameStorage.KEY_CURRENT_MAP), PlayerPrefs.GetInt(GameStorage.KEY_CURRENT_LEVEL));
        if (GameStats.m_messageNotifier)
        {
            GameStats.m_messageNotifier.PushMessage(transform.position, new Vector2(0, 1.5f), "Out of mana", MessageNotifier.COLOR_MANA);
        }
    }

    public override void Attack()
    {
        base.Attack();
        if (!m_currentWeapon)
        {
            return;
        }
        BaseWeapon weapon = m_currentWeapon.GetComponent<BaseWeapon>();
        weapon.BeforeAttack();
        // Mana is paid only if the first shot fired; the press branch checked the cost before
        // calling.
        if (weapon.Attack())
        {
            ChangeMana(-weapon.CurrentConfig.manaCost);
        }
    }

    public override void EndAttack()
    {
        base.EndAttack();
        if (!m_currentWeapon)
        {
            return;
        }
        BaseWeapon weapon = m_currentWeapon.GetComponent<BaseWeapon>();
        // A weapon that shoots on release (the bow) pays then.
        if (weapon.EndAttack())
        {
            ChangeMana(-weapon.CurrentConfig.manaCost);
        }
    }

    /// <summary>
    /// Aims at the nearest enemy of the room within SightDistance, and switches to the melee
    /// weapon when it is within the weapon manager's melee range.
    /// </summary>
    void FindTarget()
    {
        Transform target = BelongingRoom ? BelongingRoom.GetNearestEnemy(transform, false) : null;
        float sqrDistance = target ? MyUtils.SqrDistance2D(target.position, transform.position) : float.MaxValue;
        // Squared distances avoid a square root: a SightDistance of 8 compares against 64.
        if (target && sqrDistance > SightDistance * SightDistance)
        {
            target = null;
        }
        Target = target;

        // Weapons are swapped only between attacks, so a held attack keeps its weapon when the
        // target crosses the melee range.
        if (m_weaponManager && !m_isAttacking)
        {
            if (target && sqrDistance <= m_weaponManager.m_meleeRange * m_weaponManager.m_meleeRange)
            {
                m_weaponManager.EquipMeleeWeapon();
            }
            else
            {
                m_weaponManager.EquipDefaultWeapon();
            }
        }
        if (m_currentWeapon)
        {
            // The weapon's target is refreshed every frame, and set to null when no enemy
            // qualifies.
            m_currentWeapon.GetComponent<BaseWeapon>().Target = Target;
        }
    }

    void UpdateHUD()
    {
        InGameMenu menu = GameStats.m_inGameMenu;
        if (!menu)
        {
            return;
        }
        menu.SetPropertyBarValue(InGameMenu.GUIPropertyBarType.Health, CurrentHealth, MaxHealth);
        menu.SetPropertyBarValue(InGameMenu.GUIPropertyBarType.Mana, CurrentMana, MaxMana);
        // A zero armor cap shows an empty slider instead of dividing by zero.
        menu.SetSliderValue(InGameMenu.GUISliderType.Armor, MaxArmor > 0 ? (float)CurrentArmor / MaxArmor : 0f);
        menu.SetText(InGameMenu.GUITextType.Golds, Golds.ToString());
        if (m_currentWeapon)
        {
            menu.SetText(InGameMenu.GUITextType.WeaponMana, m_currentWeapon.GetComponent<BaseWeapon>().CurrentConfig.manaCost.ToString());
        }
        if (GameStats.m_heroManager)
        {
            ComboAttackConfig combo = GameStats.m_heroManager.m_comboConfig;
            // The combo bar is updated only when the combo has levels and a positive first
            // threshold.
            if (combo && combo.levels != null && combo.levels.Length > 0 && combo.levels[0].damageThreshold > 0)
            {
                // The level progress is divided by the number of levels and clamped to 0..1 for
                // the slider.
                menu.SetSliderValue(InGameMenu.GUISliderType.ComboBar, Mathf.Clamp01(combo.ReachedLevelProgress((int)ComboDamage) / combo.levels.Length));
            }
        }
    }

    public string HeroName
    {
        get
        {
            HeroConfig hero = _HeroConfig;
            // Falls back to the actor config's name, then to the object's name.
            return hero != null ? hero.heroName : (m_config ? m_config.characterName : name);
        }
    }

    void SpawnEffect(GameObject prefab)
    {
        if (prefab)
        {
            // The effect follows the hero and is destroyed two seconds later.
            GameObject effect = Instantiate(prefab, transform);
            Destroy(effect, 2f);
        }
    }

    MapConfig_Art ArtConfig
    {
        get { return GameStats.m_mapGenerator ? GameStats.m_mapGenerator._ArtConfig : null; }
    }

    public void ChangeGolds(int amount)
    {
        // Gold never goes below 0: 3 gold minus 5 leaves 0.
        Golds = Mathf.Max(0, Golds + amount);
        if (amount > 0 && ArtConfig)
        {
            SpawnEffect(ArtConfig.pickGoldEffect);
        }
    }

    /// <summary>
    /// K_GOLD_TO_SILVER silvers make a gold.
    /// </summary>
    public void PickSilvers(int amount)
    {
        m_silvers += amount;
        // E.g. 23 silvers give 2 gold and leave 3 silvers.
        if (m_silvers >= K_GOLD_TO_SILVER)
        {
            ChangeGolds(m_silvers / K_GOLD_TO_SILVER);
            m_silvers %= K_GOLD_TO_SILVER;
        }
    }

    /// <summary>
    /// K_SILVER_TO_COPPER coppers make a silver.
    /// </summary>
    public void PickCoppers(int amount)
    {
        m_coppers += amount;
        // PickCoppers(25): 25 coppers give PickSilvers(2) and 5 coppers stay; 2 silvers are below
        // 10 so no gold yet.
        if (m_coppers >= K_SILVER_TO_COPPER)
        {
            PickSilvers(m_coppers / K_SILVER_TO_COPPER);
            m_coppers %= K_SILVER_TO_COPPER;
        }
    }

    /// <summary>
    /// Mana stays between 0 and the hero level's cap.
    /// </summary>
    public void ChangeMana(int amount)
    {
        // A zero change leaves mana untouched even when it is above the cap.
        if (amount == 0)
        {
            return;
        }
        // E.g. 10 mana and a change of -15 give 0.
        CurrentMana = Mathf.Clamp(CurrentMana + amount, 0, MaxMana);
        if (amount > 0 && ArtConfig)
        {
            SpawnEffect(ArtConfig.pickManaEffect);
        }
    }

    /// <summary>
    /// Health stays within the hero level's cap; reaching 0 kills the hero.
    /// </summary>
    public void ChangeHealth(int amount)
    {
        // A dead hero ignores healing and damage here, so Die runs once.
        if (IsDie())
        {
            return;
        }
        CurrentHealth = Mathf.Clamp(CurrentHealth + amount, 0, MaxHealth);
        if (amount > 0 && ArtConfig)
        {
            SpawnEffect(ArtConfig.pickHealthEffect);
        }
        if (CurrentHealth <= 0)
        {
            Die("Health");
        }
    }

    /// <summary>
    /// Adds the damage the hero's side dealt to the combo; a new combo level pops its message.
    /// </summary>
    public void EnemyTakeDamage(int dam)
    {
        // The combo grows even without a combo config; the level is read from the whole part of
        // the damage.
        ComboDamage += dam;
        ComboAttackConfig combo = GameStats.m_heroManager ? GameStats.m_heroManager.m_comboConfig : null;
        if (!combo)
        {
            return;
        }
        int level = combo.ReachedLevel((int)ComboDamage);
        // Only a higher level pops: jumping from level 0 to 2 shows level 2's message, not level
        // 1's.
        if (level > m_comboLevel && level >= 0 && GameStats.m_messageNotifier)
        {
            GameStats.m_messageNotifier.PushMessage(transform.position, new Vector2(0, 2f),
                combo.levels[level].popupMessage, combo.levels[level].messageColor);
        }
        m_comboLevel = Mathf.Max(m_comboLevel, level);
    }

    /// <summary>
    /// Pushes the hero; the push fades out over time.
    /// </summary>
    public void AddImpulseForce(Vector2 force)
    {
        m_impulse += force;
    }

    protected override void DoTakeDamage(int dam, bool isCritical, string perpetrator)
    {
        // The room id is -1 and the layout empty when the hero has no room.
        TrackingManager.TrackHeroDamaged(HeroName, dam,
            PlayerPrefs.GetInt(GameStorage.KEY_CURRENT_MAP), PlayerPrefs.GetInt(GameStorage.KEY_CURRENT_LEVEL),
            BelongingRoom ? BelongingRoom.RoomID : -1, perpetrator,
            BelongingRoom ? BelongingRoom.LayoutID : "", -1);
        base.DoTakeDamage(dam, isCritical, perpetrator);
        if (GameStats.m_cameraShake)
        {
            GameStats.m_cameraShake.ShakeCamera(0.1f, 0.1f);
        }
    }

    protected override void DoDie(string perpetrator)
    {
        TrackingManager.TrackHeroDie(HeroName, HeroName,
            PlayerPrefs.GetInt(GameStorage.KEY_CURRENT_MAP), PlayerPrefs.GetInt(GameStorage.KEY_CURRENT_LEVEL),
            perpetrator, Time.timeSinceLevelLoad - m_spawnTime);
        // A held attack gets its release call, so a release weapon can still fire and be paid.
        if (m_isAttacking)
        {
            m_isAttacking = false;
            EndAttack();
        }
        Unclone();
        if (m_rigidbody)
        {
            // The body stops at once instead of sliding on.
            m_rigidbody.velocity = Vector2.zero;
        }
        StartCoroutine(WaitToShowDiePanel());
    }

    IEnumerator WaitToShowDiePanel()
    {
        yield return new WaitForSeconds(m_dieDelay);
        // With a spare life the heroes manager puts the next hero in this one's place instead.
        bool hasSpareLife = GameStats.m_heroManager && GameStats.m_heroManager.Lives > 1;
        // A hero already replaced is no longer the active player and shows no panel.
        if (GameStats.m_inGameMenu && IsActivePlayer && !hasSpareLife)
        {
            GameStats.m_inGameMenu.EnablePanel(InGameMenu.GUIPanelType.PlayerDie);
        }
    }

    LootItemConfig GetLootItemConfig(int id)
    {
        // Any negative id is an empty slot; a missing HUD or weight config yields no config.
        if (id < 0 || !GameStats.m_lootItemsUserInput || !GameStats.m_lootItemsUserInput.m_itemsWeight)
        {
            return null;
        }
        // Item ids index the HUD's weight list, so they must stay within it.
        return GameStats.m_lootItemsUserInput.m_itemsWeight.lootItems[id].item;
    }

    /// <summary>
    /// Puts an item in its group's slot (replacing the one there) with the given quantity.
    /// </summary>
    public void EquipLootItem(int id, int quantity, LootItemGroup group)
    {
        LootItemId[(int)group] = id;
        // Emptying a slot (id below 0) also zeroes its quantity.
        LootItemQuantity[(int)group] = id < 0 ? 0 : quantity;
        UpdateLootItemHUD(group);
    }

    /// <summary>
    /// Uses the item of a group: UseItem now, UnuseItem after its useTime; waits useRate (or the
    /// use time) before the next use. A finite item leaves the slot when its quantity runs out.
    /// </summary>
    void UseLootItem(int group)
    {
        LootItemConfig config = GetLootItemConfig(LootItemId[group]);
        if (config == null || IsDie() || Time.time < m_nextUseTime[group])
        {
            return;
        }
        // A finite item with nothing left is not used and keeps its cooldown.
        if (!config.isInfinity && LootItemQuantity[group] <= 0)
        {
            return;
        }
        // The cooldown covers the effect: useRate 1 and useTime 3 allow the next use after 3
        // seconds.
        m_nextUseTime[group] = Time.time + Mathf.Max(config.useRate, config.useTime);
        // The item id is also reported as a LootItemType name.
        TrackingManager.TrackUseItem(config.itemName, config.group.ToString(), ((LootItemType)LootItemId[group]).ToString(), 1);
        config.UseItem();
        if (config.useTime > 0)
        {
            // The coroutine runs on this hero, so Unity stops it if the hero object is destroyed
            // or deactivated first.
            StartCoroutine(UnuseLootItem(config, config.useTime));
        }
        if (!config.isInfinity)
        {
            LootItemQuantity[group]--;
            if (LootItemQuantity[group] <= 0)
            {
                // The slot empties when the last item is used.
                LootItemId[group] = -1;
            }
        }
        UpdateLootItemHUD((LootItemGroup)group);
    }

    IEnumerator UnuseLootItem(LootItemConfig config, float time)
    {
        yield return new WaitForSeconds(time);
        config.UnuseItem();
    }

    void UpdateLootItemHUD(LootItemGroup group)
    {
        LootItemsUserInput hud = GameStats.m_lootItemsUserInput;
        if (!hud || !IsActivePlayer)
        {
            return;
        }
        LootItemConfig config = GetLootItemConfig(LootItemId[(int)group]);
        // An empty slot shows the question mark icon; infinite items show no count.
        hud.SetImage(group, config != null ? config.avatar : hud.m_questionMarkIcon);
        hud.SetText(group, (config == null || config.isInfinity) ? string.Empty : LootItemQuantity[(int)group].ToString());
    }

    public void SaveLootItems()
    {
        // Stored per group for the next level, where Awake reads them back.
        for (int i = 0; i < LootItemId.Length; i++)
        {
            PlayerPrefs.SetInt(GameStorage.KEY_LOOT_ITEM_ID[i], LootItemId[i]);
            PlayerPrefs.SetInt(GameStorage.KEY_LOOT_ITEM_QUANTITY[i], LootItemQuantity[i]);
        }
    }

    /// <summary>
    /// The illusion: a companion copy of the hero beside it, until Unclone.
    /// </summary>
    public void Clone()
    {
        // At most one illusion exists at a time.
        Unclone();
        if (!m_illusionPrefab)
        {
            return;
        }
        // The illusion is a sibling of the hero, not a child, and copies its scale.
        GameObject obj = Instantiate(m_illusionPrefab, transform.position + m_clonedWeaponOffset, Quaternion.identity, transform.parent);
        obj.transform.localScale = transform.localScale;
        m_illusion = obj.GetComponent<CompanionController>();
        if (m_illusion)
        {
            // Shares the hero's room so it acts there.
            m_illusion.BelongingRoom = BelongingRoom;
        }
    }

    public void Unclone()
    {
        if (m_illusion)
        {
            Destroy(m_illusion.gameObject);
        }
        m_illusion = null;
    }
}
