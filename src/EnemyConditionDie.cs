/*
 * Condition that returns the agent's IsDie result for NodeCanvas graphs.
 */
using NodeCanvas.Framework;
using UnityEngine;

public class EnemyConditionDie : ConditionTask<BaseActorController>
{
    protected override bool OnCheck()
    {
        return agent.IsDie();
    }
}
