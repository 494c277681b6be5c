/*
 * Strafing action that runs before an attack. It lasts a random time within m_attackCooldown,
 * shows the danger sign once the remaining time reaches m_warningTime, then calls EndMoveAround,
 * which ends the action unless a subclass overrides it. Meanwhile each patrol leg picks a velocity
 * that mixes forward or back with sideways motion, is pulled toward the m_distanceToPlayer band
 * and is shortened when the way ahead is blocked. Each leg lasts about m_patrolRange /
 * m_moveSpeed, varied by m_patrolRangeVar.
 */
using NodeCanvas.Framework;
using UnityEngine;

public class EnemyStateBeforeAttack : ActionTask<BaseActorController>
{
    public BBParameter<float> m_patrolRange;
    public BBParameter<float> m_patrolRangeVar = 0.2f;
    public BBParameter<float> m_moveSpeed;
    public BBParameter<Vector2> m_distanceToPlayer;
    public BBParameter<Vector2> m_attackCooldown;
    public BBParameter<float> m_warningTime;

    /// <summary>
    /// Time left in the current patrol leg. When it reaches zero, a new leg is chosen.
    /// </summary>
    protected float m_moveTimeLeft;
    /// <summary>
    /// Time left in the whole state. At or below zero, EndMoveAround is called every frame until
    /// something resets it.
    /// </summary>
    protected float m_stateTimeLeft;

    /// <summary>
    /// Null for agents that are not EnemyControllers, so callers check it before use.
    /// </summary>
    protected GameObject DangerSign {
        get
        {
            EnemyController controller = agent as EnemyController;
            if (controller)
            {
                return controller.m_dangerSign;
            }
            return null;
        }
    }

    protected override void OnExecute()
    {
        m_stateTimeLeft = UnityEngine.Random.Range(m_attackCooldown.value.x, m_attackCooldown.value.y);
        StartPatrol();
    }

    protected override void OnUpdate()
    {
        m_stateTimeLeft -= Time.deltaTime;
        if (m_stateTimeLeft <= 0f)
        {
            EndMoveAround();
        }

        m_moveTimeLeft -= Time.deltaTime;
        if (m_moveTimeLeft <= 0f)
        {
            StartPatrol();
        }

        // The sign appears once the warning time remains: a cooldown of 3 with a warning of 1
        // turns it on after 2 s.
        if (m_stateTimeLeft <= m_warningTime.value && DangerSign && !DangerSign.activeSelf)
        {
            DangerSign.SetActive(true);
        }
    }

    protected virtual void EndMoveAround()
    {
        EndAction();
    }

    protected void StartPatrol()
    {
        // With no target the state ends instead of computing a direction.
        if (!agent.Target)
        {
            EndMoveAround();
            return;
        }

        Vector2 enemyPos = agent.transform.position, playerPos = agent.Target.position;
        Vector2 look = playerPos - enemyPos;
        Vector2 forwardVector = look.normalized;
        float distance = Vector2.Distance(enemyPos, playerPos);
        Vector2 rightVector = forwardVector.Perpendicular();

        float randR = UnityEngine.Random.Range(-1f, 1f);
        float randF = UnityEngine.Random.Range(-1f, 1f);
        // Player view range
        if (distance > m_distanceToPlayer.value.y)
        {
            // When the target is beyond the band's far edge (y), the enemy always approaches.
            randF = 1f;
        }
        else if (distance < m_distanceToPlayer.value.x)
        {
            // When the target is inside the band's near edge (x), the enemy always retreats.
            randF = -1f;
        }

        // check no blocking
        int i = 0;
        // Tries the full patrol range along randF, then 2/3, then 1/3. If all three are blocked, i
        // ends at 0 and only sideways motion remains.
        for (i = 3; i > 0; i--)
        {
            if (RoomController.CanWalkThrough(enemyPos, enemyPos + randF * forwardVector * i / 3 * m_patrolRange.value))
            {
                break;
            }
        }

        // Calculate the vector
        Vector2 vector = (forwardVector * randF * i / 3 + rightVector * randR).normalized;
        // The mix is normalized, so speed is always m_moveSpeed. The leg time set next is, for
        // range 2, speed 4 and a variance of 0.2, between 0.4 and 0.6 s.
        agent.Velocity = vector * m_moveSpeed.value;

        // Reset time
        m_moveTimeLeft = m_patrolRange.value / m_moveSpeed.value * (1 + m_patrolRangeVar.value * UnityEngine.Random.Range(-1f, 1f));
    }
}
