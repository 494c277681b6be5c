/*
 * Sets up each spawned attack effect's Explosion with this arrow's damage and the weapon's enemy
 * tags.
 */
using UnityEngine;

public class ExplosionArrow : StabbingBullet
{
    public int m_damage;

    protected override void DoWithAttackEffect(GameObject obj)
    {
        base.DoWithAttackEffect(obj);
        Explosion explosion = obj.GetComponent<Explosion>();
        explosion.Damage = m_damage;
        explosion.EnemyTags = WeaponConfig.enemiesTags;
    }
}
