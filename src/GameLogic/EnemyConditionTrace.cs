/*
 * NodeCanvas chase condition. It uses the same target test as the attack condition but with
 * m_traceRange, and is gated by a roll made each time the task is enabled. With an m_traceChance
 * of 0.3, about 30% of enables allow tracing until the next enable.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using GameLogic;

namespace GameLogic
{
    [Name("Enemy Can Trace")]
    [Category("Enemy")]
    public class EnemyConditionTrace : ConditionTask<BaseActorController>
    {
        public BBParameter<float> m_traceRange;
        public BBParameter<float> m_traceChance;

        private bool m_isTrace;

        protected override void OnEnable()
        {
            // Float Range includes both ends, so a chance of 1 always passes and 0 passes only on
            // an exact 0 roll.
            float rand = UnityEngine.Random.Range(0f, 1f);
            m_isTrace = rand <= m_traceChance.value;
        }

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

            // The roll is checked first, so a failed roll rejects the target even in range.
            return m_isTrace && bTargetActive && MyUtils.SqrDistance(p1, p2) < m_traceRange.value * m_traceRange.value;
        }
    } 
}
