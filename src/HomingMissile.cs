/*
 * Steers the bullet toward its Target, or along MoveDir when there is none, before the base update
 * moves it. A random sideways jitter scaled by m_singularityFactor bends the desired direction,
 * and MoveDir turns toward it by at most m_steeringSpeed degrees per second.
 */
using UnityEngine;

public class HomingMissile : BaseBullet
{
    protected override void Update()
    {
        Vector2 dir = (Target == null ? MoveDir : (Target.position - transform.position)).normalized;

        // Generate real dir
        Vector2 randSingularity = new Vector2(dir.y, -dir.x) * Random.Range(-m_singularityFactor, m_singularityFactor);
        Vector3 desiredPos = transform.position + (Vector3)dir + (Vector3)randSingularity;
        dir = desiredPos - transform.position;

        // homing missile direction
        Quaternion desiredTurn = Quaternion.FromToRotation(MoveDir, dir);
        Quaternion result = Quaternion.RotateTowards(Quaternion.identity, desiredTurn, m_steeringSpeed * Time.deltaTime);
        MoveDir = result * MoveDir;

        base.Update();
    }

    public float m_steeringSpeed;
    public float m_singularityFactor;
}
