/*
 * NodeCanvas condition that passes only when the agent has a target that is active, not dead, and
 * strictly inside m_attackRange of the agent.
 */
using NodeCanvas.Framework;
using UnityEngine;

public class EnemyConditionAttack : ConditionTask<BaseActorController>
{
    public BBParameter<float> m_attackRange;

    protected override bool OnCheck()
    {
        if (!agent.Target)
        {
            return false;
        }

        Vector3 p1 = agent.transform.position;
        Vector3 p2 = agent.Target.position;

        bool bTargetActive =
            agent.Target.gameObject.activeSelf && !agent.Target.GetComponent<BaseActorController>().IsDie();

        // Squared distance is compared with the squared range, so no square root is needed: a
        // range of 3 accepts targets less than 9 squared units away.
        return bTargetActive && MyUtils.SqrDistance(p1, p2) < m_attackRange.value * m_attackRange.value;
    }
}
