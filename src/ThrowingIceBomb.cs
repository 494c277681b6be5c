/*
 * Before the normal explosion, fires nine bullets from m_weaponConfig in a full 360-degree ring
 * around the sprite's position.
 */
using UnityEngine;

public class ThrowingIceBomb : ThrowingBomb
{
    protected override void Explode()
    {
        Vector3 pos = m_sprite == null ? transform.position : m_sprite.transform.position;

        // generate effect
        RangingWeapon.ShootCluster(m_weaponConfig, pos, Vector3.right,
            9, 360f, 0f, Owner);

        base.Explode();
    }

    public RangingWeaponConfig m_weaponConfig;
}
