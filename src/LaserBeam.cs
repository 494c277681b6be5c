using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PlasmaWeapon's beam. CastLaser sweeps a beam of the config's width from a point along a
/// direction up to the first wall, hits once every actor on the way whose tag is in the config's
/// enemiesTags, and draws the beam with the LineRenderer. The beam object is destroyed by EndLaser
/// or after MaxLifeTime seconds, whichever comes first.
/// </summary>
public class LaserBeam : MonoBehaviour
{
    public LineRenderer m_line;
    /// <summary>
    /// Length of a beam that meets no wall.
    /// </summary>
    public float m_maxDistance = 30f;

    public GameObject Owner { get; set; }
    public LaserWeaponConfig LaserConfig { get; set; }
    public float MaxLifeTime { get; set; }

    private float m_lifeTime;
    private bool m_isEnded;

    void Update()
    {
        m_lifeTime += Time.deltaTime;
        if (m_lifeTime >= MaxLifeTime)
        {
            EndLaser();
        }
    }

    public void CastLaser(Vector3 from, Vector3 dir)
    {
        dir.z = 0;
        dir.Normalize();
        float radius = LaserConfig.beamWidth / 2;
        RaycastHit2D[] hits = Physics2D.CircleCastAll(from, radius, dir, m_maxDistance);

        // Hits come sorted by distance: the beam stops at the first wall.
        float length = m_maxDistance;
        List<BaseActorController> victims = new List<BaseActorController>();
        foreach (RaycastHit2D hit in hits)
        {
            if (BaseBullet.s_wallTags.Contains(hit.collider.tag))
            {
                length = hit.distance;
                break;
            }

            if (LaserConfig.enemiesTags.Contains(hit.collider.tag))
            {
                BaseActorController actor = hit.collider.GetComponent<BaseActorController>();
                if (actor && !victims.Contains(actor))
                {
                    victims.Add(actor);
                }
            }
        }

        foreach (BaseActorController actor in victims)
        {
            HitActor(actor, dir);
        }

        Vector3 to = from + dir * length;
        transform.position = from;
        m_line.positionCount = 2;
        m_line.SetPosition(0, from);
        m_line.SetPosition(1, to);
        m_line.widthMultiplier = LaserConfig.beamWidth;
    }

    public void EndLaser()
    {
        if (m_isEnded)
        {
            return;
        }

        m_isEnded = true;
        m_line.positionCount = 0;
        Destroy(gameObject);
    }

    private void HitActor(BaseActorController actor, Vector3 dir)
    {
        int damage;
        bool isCritical;
        LaserConfig.CalculateCritical(out isCritical, out damage);

        string perpetrator = "unknown";
        if (Owner)
        {
            BaseActorController ownerActor = Owner.GetComponent<BaseActorController>();
            if (ownerActor && ownerActor.m_config)
            {
                perpetrator = ownerActor.m_config.characterName;
            }
        }

        actor.TakeDamage(damage, isCritical, perpetrator);
        actor.KnockBack(dir * LaserConfig.knockback, LaserConfig.knockbackTime);
    }
}
