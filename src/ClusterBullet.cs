/*
 * Flies like a normal bullet, then after m_clusterizingTime seconds splits into an m_childConfig
 * cluster at its position and destroys itself.
 */
using UnityEngine;

public class ClusterBullet : BaseBullet
{
    public float m_clusterizingTime;
    public RangingWeaponConfig m_childConfig; 
    private float m_remainTime;

    private void Awake()
    {
        // The countdown starts from the inspector value when the object is created.
        m_remainTime = m_clusterizingTime;
    }

    protected override void Update()
    {
        base.Update();
        m_remainTime -= Time.deltaTime;
        
        if (m_remainTime <= 0)
        {
            RangingWeapon.ShootCluster(m_childConfig, transform.position, MoveDir, m_childConfig.numberBullets, m_childConfig.bulletsMoveAngle, 0, Owner);
            Destroy(gameObject);
        }
    }
}
