/*
 * On hitting a wall or an enemy tag, attaches the attack effect as a debuff to Player- or
 * Enemy-tagged colliders and destroys itself. The base damage and knockback are never called.
 */
using UnityEngine;

public class FreezeBullet : BaseBullet
{
    protected override void OnTriggerEnter2D(Collider2D collider)
    {
        if (s_wallTags.Contains(collider.tag) || WeaponConfig.enemiesTags.Contains(collider.tag))
        {
            if (WeaponConfig.attackEffect != null)
            {
                if (collider.CompareTag("Player") || collider.CompareTag("Enemy"))
                {
                    GameObject attackEffect = Instantiate(WeaponConfig.attackEffect);
                    attackEffect.GetComponent<BaseDebuff>().HostVictim = collider.transform;

                }
            }

            Destroy(gameObject);
        }
    }
}
