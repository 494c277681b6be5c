/*
 * A homing missile that bursts into a cluster of child bullets on touching a wall or a
 * Destructable. It then runs the normal hit handling.
 */
using UnityEngine;

public class BreakableHomingBullet : HomingMissile
{
    public RangingWeaponConfig m_childConfig;

    protected override void OnTriggerEnter2D(Collider2D collider)
    {
        if (s_wallTags.Contains(collider.tag) || collider.CompareTag("Destructable"))
        {
            GameStats.m_soundManager.PlayOneShot(m_childConfig.attackSound);
            RangingWeapon.ShootCluster(m_childConfig, transform.position, MoveDir, m_childConfig.numberBullets, m_childConfig.bulletsMoveAngle, 0, Owner);
        }
        base.OnTriggerEnter2D(collider);
    }
}
