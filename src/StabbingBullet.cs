/*
 * On its first hit on an enemy-tagged Player or Enemy, the bullet leaves a copy of its sprite
 * parented to the victim for m_stabbingTime. It records the victim and calls BeginStabbing so
 * subclasses can react. Once a victim is recorded, later triggers skip all of this, including the
 * base collision handling.
 */
using UnityEngine;

// move to the hit point to the victim, stay there for few secs,
// and disappear.
public class StabbingBullet : BaseBullet
{
    protected override void OnTriggerEnter2D(Collider2D collider)
    {
        // only affect one enemy
        if (m_hostVictim != null) { return; }

        if (WeaponConfig.enemiesTags.Contains(collider.tag))
        {
            // attach to the body
            if (collider.CompareTag("Player") || collider.CompareTag("Enemy"))
            {
                GameObject effect = new GameObject("Stabbed Bullet");
                effect.transform.SetParent(collider.transform);
                effect.transform.position = m_sprite.transform.position;
                effect.transform.rotation = m_sprite.transform.rotation;

                SpriteRenderer ren = effect.AddComponent<SpriteRenderer>();
                SpriteRenderer source = m_sprite.GetComponent<SpriteRenderer>();
                ren.sprite = source.sprite;
                ren.sortingLayerID = source.sortingLayerID;
                // Order -1 draws the stuck sprite behind renderers on the same layer at order 0 or
                // higher.
                ren.sortingOrder = -1;
                Destroy(effect, m_stabbingTime);

                m_hostVictim = collider.gameObject;
                BeginStabbing();
            }
        }

        base.OnTriggerEnter2D(collider);
    }

    virtual protected void BeginStabbing() { }

    public float m_stabbingTime;

    protected GameObject m_hostVictim = null;
}
