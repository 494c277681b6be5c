/*
 * An RPGRocket thrown in an arc that explodes on its timer or on an outer wall, and passes its
 * enemy tags to any PoisonTrap in the explosion.
 */
using UnityEngine;

public class ThrowingBomb : RPGRocket
{
    protected override float TravellingDistance
    {
        get
        {
            Vector3 pos = transform.position;
            float dist = m_distanceWithoutTarget;

            if (Target)
            {
                Vector3 targetPos = Target.position;
                dist = Vector2.Distance(pos, targetPos);
            }

            dist = Mathf.Max(dist, 0.01f);
            float minDist = 8;
            // Throws shorter than 8 units are scaled up: a 2-unit throw gets modifier 4 and
            // distance 8, so the timer is 8/speed. Start then quarters the speed, so the bomb
            // still covers 2 units in that time.
            if (dist < minDist)
            {
                m_distModifier = minDist / dist;
            }
            else
            {
                m_distModifier = 1;
            }

            return m_distModifier * dist;
        }
    }

    protected override void Start()
    {
        base.Start();
        m_rotateByMoveDir = false;
        m_moveSpeed /= m_distModifier;

        m_anim.Play();
        // Makes the MoveUp animation last exactly the flight time.
        m_anim["MoveUp"].speed = 1 / m_remainTime;
    }

    protected override void OnTriggerEnter2D(Collider2D collider)
    {
        if (s_outterWallTags.Contains(collider.tag))
        {
            Explode();
        }
    }

    protected override void DoWithExplosion(GameObject obj)
    {
        base.DoWithExplosion(obj);

        PoisonTrap poisonTrap = obj.GetComponent<PoisonTrap>();
        if (poisonTrap)
        {
            poisonTrap.EnemyTags = WeaponConfig.enemiesTags;
        }
    }

    public Animation m_anim;
    public float m_distanceWithoutTarget = 3;
    private float m_distModifier = 1;
};
