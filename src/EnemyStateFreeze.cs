/*
 * Freeze action that zeroes the agent's Rigidbody2D velocity once on execute and never calls
 * EndAction.
 */
using NodeCanvas.Framework;
using UnityEngine;

public class EnemyStateFreeze : ActionTask<Transform>
{
    private Rigidbody2D m_rigidbody;

    protected override void OnExecute()
    {
        m_rigidbody = agent.GetComponent<Rigidbody2D>();

        m_rigidbody.velocity = new Vector2(0f, 0f);
    }
}
