/*
 * Condition that never passes, because its check returns false unconditionally.
 */
using NodeCanvas.Framework;
using UnityEngine;

public class EnemyConditionFreeze : ConditionTask
{
    protected override bool OnCheck()
    {
        return false;
    }
}
