/*
 * Patrol action for enemies: each leg picks a random point within the patrol range that has a
 * clear path, sets the velocity toward it and runs for m_patrolRange / m_moveSpeed seconds. When a
 * leg expires, a random roll against m_idleChance either ends the action or starts another leg.
 * The base version biases its pick toward a target (the agent's own, otherwise the player if
 * active and alive), then away from it; the Beast variant samples the whole circle. RandomPosition
 * supplies the points by circle-casting the body along each sample and rejecting paths that hit
 * wall-tagged colliders other than BulletBarrier.
 */
using System;
using System.Linq;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Random = UnityEngine.Random;

public class EnemyStatePatrol : ActionTask<BaseActorController>
{
    #region Parameters
    public BBParameter<float> m_bodyRadius;
    public BBParameter<float> m_patrolRange;
    public BBParameter<float> m_moveSpeed;
    public BBParameter<float> m_idleChance;
    #endregion

    /// <summary>
    /// Stays at MaxValue until SucceedRandomPos sets a leg duration.
    /// </summary>
    private float m_remainTime = float.MaxValue;
    protected Vector3 m_randomPos;
    /// <summary>
    /// Number of samples RandomPosition tries before it gives up.
    /// </summary>
    private const int RANDOM_POS_COUNT = 100;

    protected override void OnExecute()
    {
        StartState();
    }

    protected override void OnUpdate()
    {
        m_remainTime -= Time.deltaTime;
        if (m_remainTime <= 0)
        {
            EndState();
        }
    }

    /// <summary>
    /// With a collider present, the radius is 90% of the smaller half-extent, e.g. extents (0.5,
    /// 0.4) give 0.36; without one it falls back to the transform position and m_bodyRadius.
    /// </summary>
    protected void GetCenterAndRadius(out Vector3 center, out float radius)
    {
        center = agent.transform.position;
        radius = m_bodyRadius.value;
        Collider2D myCol = agent.GetComponent<Collider2D>();
        if (myCol != null)
        {
            center = myCol.bounds.center;
            radius = Mathf.Min(myCol.bounds.extents.x, myCol.bounds.extents.y);
            radius *= 0.9f;
        }
    }

    protected virtual void StartState()
    {
        Vector3 center = Vector3.zero;
        float radius = 0;
        GetCenterAndRadius(out center, out radius);

        // Get target position
        Transform targetTransform = agent.Target;
        if (!targetTransform)
        {
            PlayerController player = GameStats.m_playerController;
            bool canTrackPlayer = player.gameObject.activeSelf && !player.IsDie();
            if (canTrackPlayer)
            {
                targetTransform = player.transform;
            }
            else
            {
                targetTransform = null;
            }
        }
        Vector3? target = targetTransform?.position;
        // The target mirrored through the agent: agent at (1,0) and target at (3,0) gives (-1,0).
        // With no target both values stay null, so both attempts sample the full circle.
        Vector3? oppositeTarget = (targetTransform != null) ? 2 * agent.transform.position - target : null;
        
        // Tries toward the target first, then away from it, and ends the action if neither side has
        // a clear path.
        if(RandomPosition(out m_randomPos, center, m_patrolRange.value, radius, target))
        {
            SucceedRandomPos();
        }
        else if(RandomPosition(out m_randomPos, center, m_patrolRange.value, radius, oppositeTarget))
        {
            SucceedRandomPos();
        }
        else
        {
            EndAction();
        }
    }
    
    protected void SucceedRandomPos()
    {
        Vector3 direction = m_randomPos - agent.transform.position;
        agent.Velocity = direction.normalized * m_moveSpeed.value;
        // The leg duration covers the full patrol range, not the distance to m_randomPos; e.g.
        // range 4 at speed 2 runs for 2 seconds.
        m_remainTime = m_patrolRange.value / m_moveSpeed.value;
    }

    protected void EndState()
    {
        // Ending either stops the action or immediately starts a new leg.
        float chance = Random.Range(0.0f, 1.0f);
        // The float overload includes both ends; an idle chance of 0.3 ends the action about 30%
        // of the time.
        if (chance < m_idleChance.value)
        {
            EndAction();
        }
        else
        {
            StartState();
        }
    }

    /// <summary>
    /// Each sample is a unit direction toward the target side when a target is given, or a point
    /// inside the unit circle otherwise. It is scaled by range and accepted if a circle cast along
    /// it meets no blocking wall. result keeps the last sample even when false is returned.
    /// </summary>
    public static bool RandomPosition(out Vector3 result, Vector3 center, float range, float bodyRadius, Vector3? target = null)
    {
        result = Vector3.zero;
        for (int i = 0; i < RANDOM_POS_COUNT; ++i)
        {
            Vector3 randomPos = Vector3.zero;
            if (target != null)
            {
                randomPos = InsideUnitSemiCircle(center, (Vector3)target);
            }
            else
            {
                randomPos = (Vector3)Random.insideUnitCircle;
            }
            // Semicircle samples have length 1 and so land on the range boundary, while
            // unit-circle samples land anywhere inside it.
            randomPos *= range;

            result = center + randomPos;
            // The cast always travels the full range, so a wall beyond a short sample can still
            // reject it.
            RaycastHit2D[] hits = Physics2D.CircleCastAll(center, bodyRadius, randomPos, range);
            bool blocked = false;
            foreach (var hit in hits)
            {
                // Colliders tagged BulletBarrier never block, even if that tag is among the wall
                // tags.
                if (!hit.collider.CompareTag("BulletBarrier") && RoomController.WallFilteredTags.Contains(hit.collider.tag))
                {
                    blocked = true;
                    break;
                }
            }
            if (!blocked) return true;
        }
        return false;
    }

    /// <summary>
    /// Lerps from the target toward one of the two points at right angles to the centre-to-target
    /// line, then normalizes, so the direction lies between toward-target and sideways and never
    /// points away. E.g. centre (0,0), target (2,0): t1 (0,-2), t2 (0,2); weight 0.5 toward t2
    /// gives (1,1), normalized to about (0.71,0.71).
    /// </summary>
    public static Vector3 InsideUnitSemiCircle(Vector3 center, Vector3 target)
    {
        // Randomly select of these 2 perpendicular vectors as the factor
        Vector3 toTarget = target - center;
        Vector3 factor1 = new Vector3(toTarget.y, -toTarget.x, 0);
        Vector3 factor2 = new Vector3(-toTarget.y, toTarget.x, 0);
        Vector3 t1 = center + factor1;
        Vector3 t2 = center + factor2;

        Vector3 weightedPos;
        float lerpWeight = Random.Range(0.0f, 1.0f);
        // The int overload returns 0 or 1, choosing each side equally.
        if (Random.Range(0, 2) == 0)
        {
            weightedPos = Vector3.Lerp(target, t1, lerpWeight);
        }
        else
        {
            weightedPos = Vector3.Lerp(target, t2, lerpWeight);
        }

        return (weightedPos - center).normalized;
    }
}

/// <summary>
/// Ignores any target and samples the full circle once, ending the action if no clear point is
/// found.
/// </summary>
public class EnemyStatePatrol_Beast : EnemyStatePatrol
{
    protected override void StartState()
    {
        Vector3 center = Vector3.zero;
        float radius = 0;
        GetCenterAndRadius(out center, out radius);

        if (RandomPosition(out m_randomPos, center, m_patrolRange.value, radius))
        {
            SucceedRandomPos();
        }
        else
        {
            EndAction();
        }
    }
}
