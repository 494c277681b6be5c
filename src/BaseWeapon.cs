/*
 * Base for weapons. BeforeAttack, Attack and EndAttack are gated by the config's attack rate
 * against time since level load. They fire animator triggers and call virtual Do* hooks. Each call
 * also repeats itself on an attached clone 0.2 s later. The starting level comes from the static
 * s_weaponLevel, and CurrentConfig picks the config for the current level. Update aims the weapon
 * at a target or along the owner's aim direction and copies that rotation to the clone.
 */
using System.Collections;
using UnityEngine;

public abstract class BaseWeapon : MonoBehaviour
{
    /// <summary>
    /// With -1, the upgrade in Start leaves a new weapon at level 0.
    /// </summary>
    public static int s_weaponLevel = -1;
    public int WeaponLevel { get; set; }

    public WeaponConfig m_config;
    public Animator m_animator;
    public GameObject m_owner;
    public bool m_attackByAnimation;
    public Transform Target { get; set; }
    public bool DontRotateWeapon { get; set; }
    public bool IsRotateByMoveDir { get; set; }
    public bool IsLockDirection { get; set; }
    public bool IsAttacking { get; set; }
    public WeaponLevelsConfig m_levelsConfig;

    public WeaponConfig CurrentConfig
    {
        // The level indexes into the levels array; without a levels config, m_config is used.
        get { return m_levelsConfig ? m_levelsConfig.levels[WeaponLevel].config : m_config; }
    }

    private float m_lastAtkTime;
    private float m_lastBeforeAtkTime;
    private Quaternion m_oriRot;
    protected bool m_animHasEndAttack;
    protected bool m_animHasBeginAttack;

    public BaseWeapon()
    {
        IsRotateByMoveDir = false;
        IsLockDirection = false;
    }

    public BaseWeapon ClonedWeapon { get; set; }
    protected bool m_isClonedWeapon;

    protected virtual void OnDisable()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
        // Must come before UpgradeWeapon below, which increments it. A clone keeps the level
        // CloneWeapon gave it.
        WeaponLevel = m_isClonedWeapon ? WeaponLevel - 1 : s_weaponLevel;
        m_oriRot = transform.localRotation;
        if (m_animator)
        {
            // The presence of each parameter is cached so these triggers are set only on animators
            // that define them.
            m_animHasEndAttack = MyUtils.AnimatorHasParam(m_animator, "EndAttack");
            m_animHasBeginAttack = MyUtils.AnimatorHasParam(m_animator, "BeginAttack");
        }

        UpgradeWeapon();
    }

    protected virtual void Update()
    {
        // Weapons without an owner neither aim nor sync their clone.
        if (m_owner == null)
        {
            return;
        }

        if (!DontRotateWeapon)
            RotateWeapon();
        
        if (ClonedWeapon)
        {
            // The clone has DontRotateWeapon set, so its rotation is copied from here each frame.
            ClonedWeapon.transform.rotation = this.transform.rotation;
        }
    }

    protected void RotateWeapon()
    {
        BaseActorController actor = m_owner.GetComponent<BaseActorController>();
        Vector2 aimDir = actor.AimDir;
        Vector3 dirVec = Vector3.zero;
        Vector3 refVec = Vector3.right;
        if (Target != null)
        {
            // Aims at the target position shifted by 0.5 on x and y, flattened to the plane.
            dirVec = Target.position - transform.position + Vector3.one * 0.5f;
            dirVec.z = 0;
        }
        else
        {
            dirVec = aimDir;
        }

        if (!IsLockDirection)
        {
            if (dirVec.x != 0 || dirVec.y != 0)
            {
                // For left-facing aims the reference becomes left and y is mirrored. Example:
                // aiming (-1, 1) turns (-1, 0) toward (-1, -1), a 45° rotation, the same as aiming
                // (1, 1).
                if (dirVec.x < 0)
                {
                    refVec.x = -refVec.x;
                    dirVec.y = -dirVec.y;
                }

                transform.localRotation = Quaternion.FromToRotation(refVec, dirVec);
            }
            
            // With no target and no move-direction rotation, the aim rotation above is replaced by
            // the original rotation.
            if (Target == null && !IsRotateByMoveDir)
            {
                transform.localRotation = m_oriRot;
            }
        }
    }

    IEnumerator ClonedWeapon_BeforeAttack()
    {
        yield return new WaitForSeconds(0.2f);
        if (ClonedWeapon)
        {
            ClonedWeapon.BeforeAttack();
        }
    }

    IEnumerator ClonedWeapon_Attack()
    {
        yield return new WaitForSeconds(0.2f);
        if (ClonedWeapon)
        {
            ClonedWeapon.Attack();
        }
    }

    IEnumerator ClonedWeapon_EndAttack()
    {
        yield return new WaitForSeconds(0.2f);
        if (ClonedWeapon)
        {
            ClonedWeapon.EndAttack();
        }
    }

    public virtual bool BeforeAttack()
    {
        // The clone is scheduled on every call, even when the cooldown blocks this weapon; the
        // clone checks its own cooldown.
        StartCoroutine(ClonedWeapon_BeforeAttack());

        // BeforeAttack and Attack share attackRate but keep separate timestamps.
        if (Time.timeSinceLevelLoad >= m_lastBeforeAtkTime + CurrentConfig.attackRate)
        {
            if (m_animHasBeginAttack)
            {
                m_animator.SetTrigger("BeginAttack");
            }

            IsAttacking = true;
            m_lastBeforeAtkTime = Time.timeSinceLevelLoad;
            return DoBeforeAttack();
        }
        return false;
    }

    public virtual bool Attack()
    {
        StartCoroutine(ClonedWeapon_Attack());

        if (Time.timeSinceLevelLoad >= m_lastAtkTime + CurrentConfig.attackRate)
        {
            if (m_animator)
            {
                m_animator.SetTrigger("Attack");
            }
            // When attacks are driven by animation, DoAttack is skipped here; the cooldown and the
            // trigger still apply.
            if (!m_attackByAnimation)
            {
                DoAttack();
            }

            m_lastAtkTime = Time.timeSinceLevelLoad;
            return true;
        }
        return false;
    }

    public virtual bool EndAttack()
    {
        StartCoroutine(ClonedWeapon_EndAttack());

        // Only BeforeAttack sets IsAttacking, so EndAttack does nothing after a bare Attack.
        if (IsAttacking)
        {
            if (m_animHasEndAttack)
            {
                m_animator.SetTrigger("EndAttack");
            }

            IsAttacking = false;

            return DoEndAttack();
        }
        return false;
    }

    public virtual WeaponLevelConfig GetNextLevelConfig()
    {
        // Returns null at the highest level; this requires m_levelsConfig.
        if (WeaponLevel < m_levelsConfig.levels.Length - 1)
        {
            return m_levelsConfig.levels[WeaponLevel + 1];
        }
        return null;
    }

    public virtual void UpgradeWeapon()
    {
        WeaponLevel++;
        if (GameStats.m_inGameMenu)
        {
            // The level is shown 1-based.
            GameStats.m_inGameMenu.SetText(InGameMenu.GUITextType.WeaponLevel, (WeaponLevel + 1).ToString());
        }
    }

    public virtual void CloneWeapon()
    {
        // The clone shares this weapon's parent, and its x offset is scaled by lossyScale.x so it
        // mirrors with the facing.
        GameObject clonedWeaponObj = Instantiate(gameObject, transform.parent);
        Vector3 cloneOffset = GameStats.m_playerController.m_clonedWeaponOffset;
        cloneOffset.x *= transform.lossyScale.x;
        clonedWeaponObj.transform.Translate(cloneOffset, Space.Self);
        ClonedWeapon = clonedWeaponObj.GetComponent<BaseWeapon>();
        // These are set before the clone's Start runs. Start decrements the level and
        // UpgradeWeapon restores it: level 2 becomes 1, then 2 again.
        ClonedWeapon.m_isClonedWeapon = true;
        ClonedWeapon.WeaponLevel = WeaponLevel;
        ClonedWeapon.DontRotateWeapon = true;
        SortZBaseOnYRuntime sortZ = clonedWeaponObj.GetComponent<SortZBaseOnYRuntime>();
        if (sortZ)
        {
            // The clone is depth-sorted by its pivot with an extra 0.5 y offset.
            sortZ.m_usePivot = true;
            sortZ.m_yOffset += 0.5f;
        }
    }

    public virtual void UnCloneWeapon()
    {
        // Requires an existing clone.
        Destroy(ClonedWeapon.gameObject);
        ClonedWeapon = null;
    }

    protected virtual void DoAttack()
    {
        GameStats.m_soundManager.PlayOneShot(CurrentConfig.attackSound);
    }

    protected virtual bool DoBeforeAttack()
    {
        return false;
    }

    protected virtual bool DoEndAttack()
    {
        return false;
    }

    
}
