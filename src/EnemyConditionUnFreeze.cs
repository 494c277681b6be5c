/*
 * Condition that always passes, because its check returns true unconditionally.
 */
using NodeCanvas.Framework;
using UnityEngine;


public class EnemyConditionUnFreeze : ConditionTask
{
    protected override bool OnCheck()
    {
        return true;
    }
}
