/*
 * Moves a projectile along MoveDir and resolves what it touches. Start reads speed and
 * acceleration from a ranged config, and Update moves the bullet each frame while easing its speed
 * toward 0.1. A trigger on a wall (unless m_dontHitWalls is set) or on an enemy tag from the
 * config damages and knocks back any actor through OnHitActor. It then spawns the attack effect
 * and can destroy the bullet. A bouncer contact re-aims the bullet along the player's current
 * weapon and swaps in a copied config that also hits "Enemy".
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BaseBullet : MonoBehaviour
{
    public static List<string> s_wallTags = new List<string> {"Wall", "InnerWall", "BulletBarrier"};
    /// <summary>
    /// Same tags as s_wallTags without InnerWall.
    /// </summary>
    public static List<string> s_outterWallTags = new List<string> {"Wall", "BulletBarrier"};
    
    public WeaponConfig WeaponConfig { get; set; }
    public Transform m_sprite;
    public bool m_dontHitWalls;
    public bool IsDestroyAfterCollide { get; set; }

    protected float m_moveSpeed;
    protected float m_moveAcc;
    protected float m_oriMoveSpeed;
    public Transform Target { get; set; }
    public GameObject Owner { get; set; }
    public Vector3 MoveDir { get; set; }
    protected bool m_rotateByMoveDir = true;

    protected virtual void Start()
    {
        // Any config that is not ranged leaves the bullet stationary, with speed and acceleration
        // both 0.
        RangingWeaponConfig rangedConfig = WeaponConfig as RangingWeaponConfig;
        if (rangedConfig != null)
        {
            m_moveSpeed = rangedConfig.bulletMoveSpeed;
            m_moveAcc = rangedConfig.bulletMoveAcceleration;
        }
        else
        {
            m_moveSpeed = 0;
            m_moveAcc = 0;
        }
        // The starting speed scales deceleration in Update; a value of 0 turns that easing off.
        m_oriMoveSpeed = m_moveSpeed;

        UpdateRotation();
    }

    protected virtual void Update()
    {
        UpdateRotation();
        // Normalizing makes m_moveSpeed units per second whatever MoveDir's length; a zero MoveDir
        // stays zero, so the bullet does not move.
        MoveDir = MoveDir.normalized;
        transform.Translate(MoveDir * m_moveSpeed * Time.deltaTime, Space.World);
        if (m_oriMoveSpeed != 0)
        {
            // The step shrinks with the current/original speed ratio. Example: starting speed 10
            // and acceleration 20 give a step of 20*dt, which falls to 10*dt at speed 5. The
            // target is 0.1, so the bullet never fully stops.
            m_moveSpeed = Mathf.MoveTowards(m_moveSpeed, 0.1f, m_moveAcc * Time.deltaTime * m_moveSpeed / m_oriMoveSpeed);
        }
    }

    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        // Without a config nothing is handled at all, including the bouncer.
        if (!WeaponConfig)
            return;
        if ((!m_dontHitWalls && s_wallTags.Contains(collider.tag)) || WeaponConfig.enemiesTags.Contains(collider.tag))
        {
            bool isCritical = false;
            BaseActorController actor = collider.GetComponent<BaseActorController>();
            if (actor)
            {
                isCritical = OnHitActor(actor);
            }

            if (WeaponConfig.attackEffect != null)
            {
                // The effect is parented under the map generator when one exists, otherwise at the
                // scene root.
                Transform parent = GameStats.m_mapGenerator == null ? null : GameStats.m_mapGenerator.transform;
                GameObject attackEffect = Instantiate(WeaponConfig.attackEffect, transform.position,
                    Quaternion.identity, parent);
                // The bullet's right axis is flipped by the sign of its x scale, so with
                // lossyScale.x = -1 the effect is offset to the left.
                Vector3 toHit = transform.right * transform.lossyScale.x;
                toHit = toHit.normalized;
                attackEffect.transform.Translate(toHit * WeaponConfig.attackEffectOffset);

                if (isCritical && !WeaponConfig.dontScaleAttackEffect)
                {
                    // Critical hits double the effect's scale unless the config opts out.
                    attackEffect.transform.localScale *= 2;
                }

                DoWithAttackEffect(attackEffect);
            }

            // Wall hits and enemy hits both destroy the bullet when this flag is set.
            if (IsDestroyAfterCollide)
            {
                Destroy(gameObject);
            }
        }

        // This runs independently of the hit block above.
        if (collider.CompareTag("BulletBouncer"))
        {
            Transform weapon = GameStats.m_playerController.m_currentWeapon.transform;
            MoveDir = weapon.right * weapon.lossyScale.x;
            
            RangingWeaponConfig rangedConfig = WeaponConfig as RangingWeaponConfig;
            if (rangedConfig)
            {
                // Changes go to a copy made by Instantiate, and the bullet then switches to that
                // copy. The copy adds "Enemy" to the target tags, removes deceleration and has a
                // speed of at least 5.
                RangingWeaponConfig newConfig = Instantiate(rangedConfig);
                newConfig.enemiesTags.Add("Enemy");
                newConfig.bulletMoveAcceleration = 0;
                newConfig.bulletMoveSpeed = Mathf.Max(rangedConfig.bulletMoveSpeed, 5);
                // The new values are written to the fields directly because Start has already read
                // the old config.
                m_moveAcc = newConfig.bulletMoveAcceleration;
                m_moveSpeed = newConfig.bulletMoveSpeed;
                WeaponConfig = newConfig;
            }
        }
    }

    protected void UpdateRotation()
    {
        // Z is dropped so FromToRotation gives a rotation in the 2D plane.
        MoveDir = new Vector3(MoveDir.x, MoveDir.y, 0);
        Quaternion rot = Quaternion.FromToRotation(Vector3.right, MoveDir);
        if (m_sprite && m_rotateByMoveDir)
        {
            m_sprite.rotation = rot;
        }
    }

    protected virtual void DoWithAttackEffect(GameObject obj)
    {
    }

    protected virtual void KnockbackVictim(BaseActorController actor, bool isCritical)
    {
        // A critical hit multiplies both knockback force and knockback duration by 1.5.
        float multiplier = isCritical ? 1.5f : 1;
        // When MoveDir has no x/y component, the knockback uses the bullet's facing instead.
        Vector3 knockbackDir = ((Vector2)MoveDir != Vector2.zero) ? MoveDir : transform.right * transform.lossyScale.x;
        actor.KnockBack(knockbackDir * WeaponConfig.knockback * multiplier, WeaponConfig.knockbackTime * multiplier);
    }

    /// <summary>
    /// Returns the critical flag so OnTriggerEnter2D can scale the attack effect. The damage is
    /// credited to the owner's character name, or to "unknown".
    /// </summary>
    protected virtual bool OnHitActor(BaseActorController actor)
    {
        int dmg;
        bool isCritical;
        WeaponConfig.CalculateCritical(out isCritical, out dmg);

        string perpetrator = "unknown";
        if (Owner)
        {
            BaseActorController actorController = Owner.GetComponent<BaseActorController>();
            if (actorController && actorController.m_config)
            {
                perpetrator = actorController.m_config.characterName;
            }
        }
        actor.TakeDamage(dmg, isCritical, perpetrator);
        KnockbackVictim(actor, isCritical);

        return isCritical;
    }
}
