/*
 * Death action that runs once per task instance. It zeroes velocity, turns on gravity and pushes
 * the body away from the player with an impulse of 15, then hides the danger sign and clears the
 * target. Half a second later it stops the body, turns gravity off and disables all of the agent's
 * Collider2D components.
 */
using System.Collections;
using NodeCanvas.Framework;
using UnityEngine;

public class EnemyStateDie : ActionTask<Transform>
{
    Rigidbody2D m_rigidbody;
    /// <summary>
    /// Blocks a repeat execute from reapplying the knockback.
    /// </summary>
    bool m_isDie;
    EnemyController m_enemyController;

    protected override void OnExecute()
    {
        if (m_isDie == true)
        {
            return;
        }
        m_isDie = true;
        m_rigidbody = agent.GetComponent<Rigidbody2D>();

        Vector3 enemyPos = agent.transform.position,
            playerPos = GameStats.m_playerController.transform.position;

        // The push points from the player to the enemy, so an enemy at (3,0) and a player at (0,0)
        // give a force of (15,0).
        Vector3 force = (enemyPos - playerPos).normalized * 15f;

        m_rigidbody.velocity = new Vector2(0f, 0f);
        // Gravity stays on only until WaitToStopBody sets it back to 0.
        m_rigidbody.gravityScale = 1f;
        m_rigidbody.AddForce(force, ForceMode2D.Impulse);

        StartCoroutine(WaitToStopBody());

        m_enemyController = agent.gameObject.GetComponent<EnemyController>();
        if (m_enemyController != null)
        {
            if (m_enemyController.m_dangerSign != null)
            {
                m_enemyController.m_dangerSign.SetActive(false);
            }

            // Clears the controller's target.
            m_enemyController.Target = null;
        }
    }

    IEnumerator WaitToStopBody()
    {
        // Colliders are disabled only after the 0.5 s push, so the body keeps colliding while it
        // slides.
        yield return (new WaitForSeconds(0.5f));
        m_rigidbody.velocity = new Vector2(0f, 0f);
        m_rigidbody.gravityScale = 0f;

        Collider2D[] colliders = agent.gameObject.GetComponents<Collider2D>();
        foreach (var collider in colliders)
        {
            collider.enabled = false;
        }
    }
}
