/*
 * A melee weapon that, after the base attack, can spawn an unpooled MeleeBullet from the config's
 * fakeBullet prefab. The bullet is mirrored with the weapon and is not destroyed when it collides.
 * An assigned m_fakeBullet gets the current config and owner on every frame.
 */
using UnityEngine;

public class MeleeWeapon : BaseWeapon
{
    public BaseBullet m_fakeBullet;

    public MeleeWeaponConfig MeleeConfig { get { return CurrentConfig as MeleeWeaponConfig; } }

    protected override void Update()
    {
        base.Update();

        if(m_fakeBullet)
        {
            m_fakeBullet.WeaponConfig = MeleeConfig;
            m_fakeBullet.Owner = m_owner;
        }
    }

    protected override void DoAttack()
    {
        base.DoAttack();

        // The prefab is optional; without it only the base attack happens.
        if (MeleeConfig.fakeBullet)
        {
            // The bullet is parented under the map generator when one exists, otherwise it goes to
            // the scene root.
            Transform mapGeneratorTransform = GameStats.m_mapGenerator ? GameStats.m_mapGenerator.transform : null;
            GameObject bulletGO = Instantiate(MeleeConfig.fakeBullet, transform.position, transform.rotation, mapGeneratorTransform);
            MeleeBullet bullet = bulletGO.GetComponent<MeleeBullet>();

            //Flip bullet with the weapon
            Vector3 scale = bulletGO.transform.localScale;
            // Example: a local x scale of 1 and a weapon world x scale of −1 give −1, so the
            // bullet faces left.
            scale.x = scale.x * transform.lossyScale.x;
            bulletGO.transform.localScale = scale;

            bullet.Owner = m_owner;
            bullet.WeaponConfig = MeleeConfig;
            bullet.Owner = m_owner;
            // The bullet stays after a collision instead of being destroyed.
            bullet.IsDestroyAfterCollide = false;
        }
    }
}
