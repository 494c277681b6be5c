/*
 * Behaviour-tree action that stops the enemy, clears its weapon's target and waits a random time
 * between m_idleTime.x and m_idleTime.y before ending.
 */
using System;
using UnityEngine;
using NodeCanvas.Framework;
using Random = UnityEngine.Random;

public class EnemyStateIdle : ActionTask<BaseActorController>
{
    #region Parameters
    public BBParameter<Vector2> m_idleTime;
    #endregion

    /// <summary>
    /// Stays at MaxValue until OnExecute draws a real duration.
    /// </summary>
    private float m_remainTime = float.MaxValue;

    protected override void OnExecute()
    {
        agent.Velocity = Vector2.zero;
        GameObject currentWeapon = agent.m_currentWeapon;
        if (currentWeapon != null)
        {
            currentWeapon.GetComponent<BaseWeapon>().Target = null;
        }
        // The float overload includes both ends; for example (1, 3) idles between 1 and 3 seconds.
        m_remainTime = UnityEngine.Random.Range(m_idleTime.value.x, m_idleTime.value.y);
}

    protected override void OnUpdate()
    {
        m_remainTime -= Time.deltaTime;
        if (m_remainTime <= 0)
        {
            EndAction();
        }
    }
}
