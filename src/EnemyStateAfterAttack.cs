/*
 * Recovery action after a dash. It waits m_attackRange / m_attackMoveSpeed seconds (range 3 at
 * speed 6 gives 0.5 s), then lets an EnemyController face the player again, unlocks the weapon's
 * direction and ends.
 */
using NodeCanvas.Framework;
using UnityEngine;

public class EnemyStateAfterAttack : ActionTask<BaseActorController>
{
    public BBParameter<float> m_attackRange;
    public BBParameter<float> m_moveSpeed;
    public BBParameter<float> m_attackMoveSpeed;
    public BBParameter<float> m_bodyRadius;

    private float m_remainTime;

    protected override void OnExecute()
    {
        m_remainTime = m_attackRange.value / m_attackMoveSpeed.value;
    }

    protected override void OnUpdate()
    {
        m_remainTime -= Time.deltaTime;

        // end attack
        if (m_remainTime <= 0f)
        {
            // Only EnemyController agents have IsLookingPlayer, so other actors skip this step.
            EnemyController controller = agent as EnemyController;
            if (controller)
            {
                controller.IsLookingPlayer = true;
            }

            if (agent.m_currentWeapon != null)
            {
                agent.m_currentWeapon.GetComponent<BaseWeapon>().IsLockDirection = false;
            }

            EndAction();
        }
    }
}
