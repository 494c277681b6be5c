/*
 * A rocket that explodes on its first wall or enemy trigger, or when its timer runs out. Start
 * sets the timer to travel distance divided by speed. With halfway exploding and a target, the
 * rocket therefore bursts about where the target stood at launch; otherwise the distance is
 * float.MaxValue and only a collision sets it off. Explode runs once and spawns the weapon's
 * attack effect for DoWithExplosion to configure. It then destroys the rocket, after a one-second
 * delay with hidden sprites when a trail must finish.
 */
using UnityEngine;
using System.Collections;

public class RPGRocket : BaseBullet
{
    protected virtual float TravellingDistance
    {
        get
        {
            return Target != null && m_halfwayExploding ? Vector2.Distance(transform.position, Target.position) : float.MaxValue;
        }
    }

    protected override void Start()
    {
        base.Start();
        m_remainTime = TravellingDistance / m_moveSpeed;
    }

    protected override void Update()
    {
        m_remainTime -= Time.deltaTime;
        if (m_remainTime <= 0)
        {
            Explode();
        }

        base.Update();
    }

    protected override void OnTriggerEnter2D(Collider2D collider)
    {
        // either collide with wall or enemy, the RPG Rocket explodes
        if (s_wallTags.Contains(collider.tag) || WeaponConfig.enemiesTags.Contains(collider.tag))
        {
            Explode();
        }
    }

    protected virtual void Explode()
    {
        // Stops repeat explosions, for example from Update calling Explode every frame while the
        // trail delay keeps the object alive.
        if (isExploded)
        {
            return;
        }
        isExploded = true;

        // animation for explode
        if (WeaponConfig.attackEffect != null)
        {
            // The effect is parented to the map generator when one exists; otherwise it goes to
            // the scene root.
            Transform parent = (GameStats.m_mapGenerator == null) ? null : GameStats.m_mapGenerator.transform;
            Vector3 spawnPos = m_sprite == null ? transform.position : m_sprite.transform.position;
            GameObject go = Instantiate(WeaponConfig.attackEffect, spawnPos, Quaternion.identity, parent);

            DoWithExplosion(go);
        }

        if (m_trail)
        {
            m_trail.Stop();
            SpriteRenderer[] sps = GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer render in sps)
            {
                render.enabled = false;
            }
            StartCoroutine(WaitToDestroy());
        }
        else
        {
            // remove rocket
            Destroy(gameObject);
        }
    }

    IEnumerator WaitToDestroy()
    {
        yield return new WaitForSeconds(1f);

        // remove rocket
        Destroy(gameObject);
    }

    protected virtual void DoWithExplosion(GameObject obj)
    {
        Explosion explosion = obj.GetComponent<Explosion>();
        if (explosion)
        {
            explosion.Damage = WeaponConfig.damage;
            explosion.EnemyTags = WeaponConfig.enemiesTags;
            // apply knockback to enemies inside explosive radius
            if (Target && MyUtils.SqrDistance2D(transform.position, Target.position) < explosion.m_explosiveRadius * explosion.m_explosiveRadius)
            {
                // Knockback reaches only the Target, and only inside the explosion radius,
                // compared as squared 2D distances.
                BaseActorController ba = Target.GetComponent<BaseActorController>();
                if (ba)
                {
                    ba.KnockBack(MoveDir * WeaponConfig.knockback, WeaponConfig.knockbackTime);
                }
            }
        }
    }

    // if true, explodes when it have remainTravellingDistance, 
    // otherwise, explodes when it collides with enemies or walls
    public bool m_halfwayExploding = true;

    public ParticleSystem m_trail;

    protected float m_remainTime = 0;
    protected bool isExploded = false;
}
