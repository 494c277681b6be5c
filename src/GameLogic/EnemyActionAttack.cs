/*
 * Behaviour-tree action that makes the enemy attack, fires its current weapon if it has one, and
 * ends the task in the same call.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace GameLogic
{
    [Category("Enemy")]
    [Name("Enemy Attack", 0)]
    public class EnemyActionAttack : ActionTask<EnemyController>
    {
        protected override void OnExecute()
        {
            base.OnExecute();
            agent.Attack();

            if (agent.m_currentWeapon)
            {
                agent.m_currentWeapon.GetComponent<BaseWeapon>().Attack();
            }

            // Ending right away means the task never stays running over frames.
            EndAction();
        }
    }
}
