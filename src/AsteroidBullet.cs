/*
 * Drops a projectile onto a random spot near its target. The landing point lies within 3 units of
 * the target on each axis, and the bullet starts half the window diagonal back along MoveDir. A
 * spawn effect marks the landing point.
 */
using UnityEngine;

public class AsteroidBullet : RPGRocket
{
    private Vector3 m_targetPoint;
    private Vector3 m_startPoint;
    public GameObject m_spawnEffect;

    public AsteroidBullet()
    {
    }
    
    /// <summary>
    /// The distance runs from the chosen start point to the landing point, not from the launcher.
    /// </summary>
    protected override float TravellingDistance => Vector2.Distance(m_startPoint, m_targetPoint);

    protected override void Start()
    {
        Vector2 randomVec = new Vector2(Random.Range(-1f, 1), Random.Range(-1f, 1));
        float maxDist = MyUtils.WindowSizeInWorld.magnitude / 2;
        m_targetPoint = Target.position + (Vector3)randomVec * 3;
        m_startPoint = m_targetPoint - MoveDir * maxDist;
        transform.position = m_startPoint;
        Instantiate(m_spawnEffect, m_targetPoint, Quaternion.identity);
        base.Start();
    }

    /// <summary>
    /// Empty override, so no inherited trigger handling runs for this bullet.
    /// </summary>
    protected override void OnTriggerEnter2D(Collider2D collider)
    {
    }
}
