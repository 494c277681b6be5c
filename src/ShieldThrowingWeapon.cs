using UnityEngine;

/// <summary>
/// Throws one shield bullet at a time, and Attack is refused while a shield exists. The weapon
/// sprite is hidden while the shield flies, except on a clone. Update destroys the shield once it
/// is returning and within 0.5 units of the owner, then shows the sprite again. Disabling the
/// weapon removes the shield the same way. Shields from a clone are tinted blue.
/// </summary>
public class ShieldThrowingWeapon : RangingWeapon
{
    public SpriteRenderer m_sprite;

    private ShieldBullet m_shotBullet;

    /// <summary>
    /// Compared as a square, so the threshold is 0.25.
    /// </summary>
    private const float DIST_EPSILON = 0.5f;

    private ShieldWeaponConfig ShieldConfig { get { return RangingConfig as ShieldWeaponConfig; } }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Removes the thrown shield when the weapon is disabled, so none is left flying, the
        // reference is cleared and the weapon shows again.
        if (m_shotBullet)
        {
            Destroy(m_shotBullet.gameObject);
            m_shotBullet = null;
            if(!m_isClonedWeapon) m_sprite.enabled = true;
        }
    }

    public override bool Attack()
    {
        // Only one shield may be in flight.
        if (m_shotBullet) return false;

        return base.Attack();
    }

    protected override void DoAttack()
    {
        base.DoAttack();

        // Takes the first bullet of the last cluster that SpawnBullets recorded.
        if(m_shotBullets.Count > 0)
        {
            m_shotBullet = m_shotBullets[0] as ShieldBullet;
            m_shotBullet.ShieldTarget = Target;
            m_shotBullet.BouncingCount = ShieldConfig.bouncingCount;
            m_shotBullet.Owner = m_owner;

            if (m_isClonedWeapon)
            {
                //Change color
                m_shotBullet.GetComponentInChildren<SpriteRenderer>().color = new Color(62 / 255f, 69 / 255f, 233 / 255f, 161 / 255f);

                //Change trail color
                m_shotBullet.GetComponent<TrailRenderer>().startColor = new Color(20.0f / 255, 41.0f / 255, 253.0f / 255, 95.0f / 255);
            }
        }


        if(!m_isClonedWeapon) m_sprite.enabled = false;
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();

        //Show weapon again when shield return to player
        if (m_shotBullet && m_shotBullet.IsGoingBackToHero)
        {
            Vector3 ownerPos = m_owner.transform.position;
            // Both positions are compared in 2D, within 0.5 units of the owner.
            if(MyUtils.SqrDistance2D(m_shotBullet.transform.position, ownerPos) < DIST_EPSILON * DIST_EPSILON)
            {
                Destroy(m_shotBullet.gameObject);
                m_shotBullet = null;
                if(!m_isClonedWeapon) m_sprite.enabled = true;
            }
        }
    }

    public override void CloneWeapon()
    {
        base.CloneWeapon();

        (ClonedWeapon as ShieldThrowingWeapon).m_sprite.enabled = false;
    }
}
