/*
 * Ranged attack built on the strafing state. It circles the target, and once the state timer runs
 * out it stops and fires. On execute, if the last attack is older than the average cooldown, the
 * timer is cut to the warning time so the danger sign shows and firing follows soon. Firing either
 * repeats Attack m_attackTimes times, m_attackWait apart, or holds the weapon between BeforeAttack
 * and EndAttack for a random time within m_attackTime. Afterwards it strafes for a fresh cooldown
 * while the target stays within m_attackRange, and otherwise ends.
 */
using System.Collections;
using NodeCanvas.Framework;
using UnityEngine;

public class EnemyStateAttack_Ranger : EnemyStateBeforeAttack
{
    public BBParameter<float> m_attackRange;
    public BBParameter<int> m_attackTimes = 1;
    public BBParameter<Vector2> m_attackTime;
    public BBParameter<float> m_attackWait = 0.1f;

    private bool m_isAttacking;

    protected override void OnExecute()
    {
        base.OnExecute();

        // With a cooldown of (2, 4) the average is 3, so an agent that last attacked more than 3 s
        // ago starts in the warning phase.
        float avgAttackCoolDown = (m_attackCooldown.value.x + m_attackCooldown.value.y) / 2;
        if (Time.timeSinceLevelLoad >= agent.LastAttackTime + avgAttackCoolDown)
        {
            m_stateTimeLeft = m_warningTime.value;
        }

        // weapon target
        agent.m_currentWeapon.GetComponent<BaseWeapon>().Target = agent.Target;
    }

    protected override void EndMoveAround()
    {
        // The base OnUpdate calls this every frame once the timer is at or below zero, and the
        // flag lets only one firing coroutine start.
        if (!m_isAttacking)
        {
            StartCoroutine(Attack());
        }
    }

    IEnumerator Attack()
    {
        BaseWeapon weapon = agent.m_currentWeapon.GetComponent<BaseWeapon>();

        m_isAttacking = true;
        agent.Velocity = Vector2.zero;
        // The base OnUpdate starts no new patrol leg while firing; StartPatrol below resets it.
        m_moveTimeLeft = float.MaxValue;

        // state for ranger : stop move, turn on weapon, then attack
        
        if (m_attackTime.value.x == 0f && m_attackTime.value.y == 0f)
        {
            // An m_attackTime of (0, 0) selects bursts: 3 shots with a 0.1 s wait take 0.3 s.
            for (int i = 0; i < m_attackTimes.value; i++)
            {
                agent.Attack();
                weapon.IsLockDirection = true;

                weapon.Attack();
                yield return (new WaitForSeconds(m_attackWait.value));
            }
        }
        else
        {
            // Otherwise the weapon is held active for a random time within m_attackTime.
            weapon.BeforeAttack();
            yield return (new WaitForSeconds(UnityEngine.Random.Range(m_attackTime.value.x, m_attackTime.value.y)));
            weapon.EndAttack();
        }

        // end attack
        weapon.IsLockDirection = false;

        if (DangerSign)
        {
            DangerSign.SetActive(false);
        }

        // Range is checked again after firing, and only a target still in range starts a new
        // cooldown and strafing leg.
        if (CanAttack())
        {
            m_stateTimeLeft = UnityEngine.Random.Range(m_attackCooldown.value.x, m_attackCooldown.value.y);
            StartPatrol();
        }
        else
        {
            EndAction();
        }
        // Cleared only after the timer or the action has been reset, so no second firing starts
        // inside this one.
        m_isAttacking = false;

        yield return null;
    }

    /// <summary>
    /// The same target test as EnemyConditionAttack: the target exists, is active, is alive and is
    /// strictly within range.
    /// </summary>
    private bool CanAttack()
    {
        if (!agent.Target)
        {
            return false;
        }

        Vector3 p1 = agent.transform.position;
        Vector3 p2 = agent.Target.position;

        bool bTargetActive =
            agent.Target.gameObject.activeSelf && !agent.Target.GetComponent<BaseActorController>().IsDie();

        return bTargetActive && MyUtils.SqrDistance(p1, p2) < m_attackRange.value * m_attackRange.value;
    }
}
