using System;
using System.Linq;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace GameLogic
{
    /// <summary>
    /// Strafing chase: moves in short legs that close or open the gap to hold the player between
    /// keepPercent*attackRange and attackRange, and raises a warning sign once per attackWait.
    /// </summary>
    [Name("Enemy Trace 2")]
    [Category("Enemy")]
    public class EnemyStateTrace2 : ActionTask<EnemyController>
    {
        // Parameters that can be represent in BBParameters
        public BBParameter<float> attackRange = 3;
        public BBParameter<float> traceSpeed = 3;
        public BBParameter<float> traceRange = 3;
        public BBParameter<float> traceRangeVar = 1;
        public BBParameter<float> keepPercent = 0.8f;
        public BBParameter<float> attackWait = 3;
        public BBParameter<float> warningTime = 2;
        // private parameters
        protected Transform m_transform;
        protected float m_remainTime, m_startTime;
        protected Vector2 m_targetPosition;

        protected int m_state; // 0 : choose destination, 1 : trace
        protected int m_warningState; // 0 : hide, 1 : show
        protected float m_startWarningTime, m_lastAttackTime;
        protected Vector2 m_velocity;

        protected override void OnExecute()
        {
            agent.Target = GameStats.m_playerController.transform;
            GameObject currentWeapon = agent.m_currentWeapon;
            if (currentWeapon != null)
            {
                currentWeapon.GetComponent<BaseWeapon>().Target = GameStats.m_playerController.transform;
            }
            m_transform = agent.GetComponent<Transform>();

            m_state = 0; // 0 : choose destination, 1 : trace
            m_warningState = 0; // 0 : hide, 1 : show
            // Starting the cooldown here delays the first warning by attackWait after the action
            // begins.
            m_lastAttackTime = Time.time;
        }

        protected override void OnUpdate()
        {
            UpdateTrace();

            UpdateWarning();
        }

        // if the player is inside a range, it will alert
        void UpdateWarning()
        {
            // Warning shows only when the cooldown has passed and the player is within
            // attackRange; the cooldown restarts when the warning ends.
            if (m_warningState == 0)
            {
                if (Time.time - m_lastAttackTime > attackWait.value)
                {
                    Vector3 position = agent.transform.position;
                    Vector2 playerPosition = GameStats.m_playerController.transform.position;
                    bool playerInRange = Vector2.Distance(position, playerPosition) < attackRange.value;
                    if (playerInRange)
                    {
                        // show warning
                        m_warningState = 1;
                        m_startWarningTime = Time.time;
                        ToggleWarning(true);
                    }
                }
            }
            else if (m_warningState == 1)
            {
                if (Time.time - m_startWarningTime > warningTime.value)
                {
                    m_warningState = 0;
                    ToggleWarning(false);
                    m_lastAttackTime = Time.time;
                }
            }
        }

        void ToggleWarning(bool show)
        {
            // Calls SetActive only on a real change and does nothing without a danger sign.
            if (agent.m_dangerSign && show != agent.m_dangerSign.activeSelf)
            {
                agent.m_dangerSign.SetActive(show);
            }
        }

        void UpdateTrace()
        {
            switch (m_state)
            {
                case 0: // select target position
                    // give a directional movement
                    Vector2 targetLocation = CalculateTraceLocation();
                    agent.Velocity =
                        (targetLocation - (Vector2)agent.transform.position).normalized*
                        traceSpeed.value;
                    // Leg length is traceRange plus or minus traceRangeVar, e.g. 3 ± 1 at speed 3
                    // gives 0.67 to 1.33 seconds.
                    m_remainTime = (traceRange.value + UnityEngine.Random.Range(-1f, 1f) * traceRangeVar.value)/
                                   traceSpeed.value;
                    m_startTime = Time.time;

                    m_state = 1;
                    m_targetPosition = targetLocation;
                    break;
                case 1: // trace the given path
                    // reset the speed, because obstacle might increse it's speed
                    agent.Velocity = agent.Velocity.normalized*traceSpeed.value;
                    // if time up, find a new path
                    if (m_startTime + m_remainTime <= Time.time)
                    {
                        m_state = 0;
                    }
                    break;
            }

            Debug.DrawLine(agent.transform.position, m_targetPosition);
        }

        protected override void OnStop()
        {
            base.OnStop();
            ToggleWarning(false);
            agent.Velocity = Vector2.zero;
        }

        protected Vector2 CalculateTraceLocation()
        {
            // Enemy exactly on the player gives zero distance, and the division below yields NaN.
            Vector2 position = agent.transform.position;
            Vector2 playerPosition = GameStats.m_playerController.transform.position;
            // direction from the enemy to the player
            Vector2 targetDirection = playerPosition - position;
            // distance between player and the enemy
            float targetDistance = targetDirection.magnitude;
            // normalize the target direction
            targetDirection /= targetDistance;
            // calculate the vector to move in the perpendicular direction
            Vector2 nextTraceDir = targetDirection.Perpendicular();

            // if the enemy stands in proper position, decide the random direction
            float nextTraceDirPercent = UnityEngine.Random.Range(-1f, 1f);
            // decide to track the player or go away from the player
            float dirPercent = UnityEngine.Random.Range(-1f, 1f);
            // if the distance between the player and the enemy is too far, follow to the player's direction
            if (targetDistance > attackRange.value)
            {
                // Beyond attack range always closes in; inside keepPercent of it, e.g. below 2.4
                // with 3 and 0.8, always backs off; in between is random.
                dirPercent = 1;
            }
            // if the distance between the player and the enemy is too close, leave the player's direction
            else if (targetDistance < attackRange.value*keepPercent.value)
            {
                dirPercent = -1;
            }

            // calculate an new destination position
            int retry = 3;
            // Shortens the forward part from full to two thirds to one third of traceRange until
            // walkable; if none is, retry ends at 0 and the move is sideways only.
            for (; retry > 0; --retry)
            {
                if (RoomController.CanWalkThrough(position, position + dirPercent*targetDirection*retry/3*traceRange.value, 0.2f))
                    break;
            }
            // the desired position
            Vector2 trialLocation = targetDirection * dirPercent * retry / 3
                                    + nextTraceDir * nextTraceDirPercent;
            trialLocation.Normalize();
            return position + trialLocation*traceRange.value;
        }
    }
}
