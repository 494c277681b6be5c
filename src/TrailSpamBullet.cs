/*
 * While alive, the bullet fires clusters of child bullets out of both sides, perpendicular to
 * MoveDir, every m_spamRate seconds. Each round copies m_childConfig and divides its speed and
 * acceleration by generation times factor plus one, so later rounds fly slower. The children and
 * their config copy are destroyed after m_childrenLifetime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrailSpamBullet : BaseBullet
{
    protected override void Start()
    {
        base.Start();
        StartCoroutine(SpamBullet());
    }

    IEnumerator SpamBullet()
    {
        while (true)
        {
            float[] angles = { 90, -90 };

            // Spam 2 bullets
            foreach (float angle in angles)
            {
                Vector3 dir = Quaternion.AngleAxis(angle, Vector3.forward) * MoveDir;

                // decrease distance and velocity of child bullets
                RangingWeaponConfig config = Instantiate(m_childConfig);
                // For example, generation 2 with factor 0.5 gives divisor 2 and halves the speed;
                // generation 0 keeps the original speed.
                config.bulletMoveSpeed = m_childConfig.bulletMoveSpeed / (m_generation * m_decreaseSpeedFactor + 1);
                config.bulletMoveAcceleration = m_childConfig.bulletMoveAcceleration / (m_generation * m_decreaseAccelerationFactor + 1);

                List<BaseBullet> bls = new List<BaseBullet>();
                RangingWeapon.ShootCluster(config, transform.position, dir,
                    m_childConfig.numberBullets, m_childConfig.bulletsMoveAngle,
                    0, Owner, bls);

                // kill bullets after lifetime
                foreach (BaseBullet bl in bls)
                {
                    Destroy(bl.gameObject, m_childrenLifetime);
                }
                // The copy goes with the bullets that use it.
                Destroy(config, m_childrenLifetime);
            }

            m_generation++;
            yield return new WaitForSeconds(m_spamRate);
        }
    }

    public RangingWeaponConfig m_childConfig;
    public float m_spamRate;
    public float m_decreaseSpeedFactor;
    public float m_decreaseAccelerationFactor;
    public float m_childrenLifetime;

    private int m_generation = 0;
}
