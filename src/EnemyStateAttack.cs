/*
 * Dash attack. On execute the agent heads for its target, or along PrevMoveDir when it has none,
 * at m_attackMoveSpeed. It starts its attack, stops facing the player and fires its weapon with
 * the direction locked. Once the travel time for the capped distance runs out, it hides the danger
 * sign and asks AfterChargePlayer whether to end. That returns true here, and a subclass can
 * return false to keep the action running.
 */
using NodeCanvas.Framework;
using UnityEngine;

public class EnemyStateAttack : ActionTask<BaseActorController>
{
    public BBParameter<float> m_attackRange;
    public BBParameter<float> m_attackMoveSpeed;

    protected float m_remainTime;

    protected override void OnExecute()
    {
        Vector2 fromPos = agent.transform.position,
            toPos = agent.Target != null ? (Vector2)agent.Target.position : fromPos + agent.PrevMoveDir;
        Vector2 deltaPos = toPos - fromPos;
        // Distance is capped at the range: a target 5 away with range 3 and speed 6 gives a 0.5 s
        // dash.
        float distance = Mathf.Min(deltaPos.magnitude, m_attackRange.value);
        m_remainTime = distance / m_attackMoveSpeed.value;

        // move to target mode
        agent.Velocity = deltaPos.normalized * m_attackMoveSpeed.value;
        agent.Attack();

        // set parameter
        EnemyController controller = agent as EnemyController;
        if (controller)
        {
            controller.IsLookingPlayer = false;
        }
        // weapon attack
        GameObject weaponObj = agent.m_currentWeapon;
        if (weaponObj != null)
        {
            BaseWeapon weapon = weaponObj.GetComponent<BaseWeapon>();
            weapon.Attack();
            weapon.IsLockDirection = true;
        }
    }

    protected virtual bool AfterChargePlayer()
    {
        return true;
    }

    protected override void OnUpdate()
    {
        m_remainTime -= Time.deltaTime;

        if (m_remainTime <= 0f)
        {
            EnemyController controller = agent as EnemyController;
            if (controller
                && controller.m_dangerSign
                && controller.m_dangerSign.activeSelf)
            {
                controller.m_dangerSign.SetActive(false);
            }

            if (AfterChargePlayer())
            {
                EndAction();
            }

            // Setting MaxValue keeps this block from running again while a subclass keeps the
            // action alive.
            m_remainTime = float.MaxValue;
        }
    }
}
