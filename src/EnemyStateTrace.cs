/*
 * Chase action: it aims the weapon at the agent's target and moves straight toward it, re-aiming
 * whenever the estimated arrival time runs out. It ends when the target is missing, inactive, dead
 * or farther than m_traceRange.
 */
using UnityEngine;
using NodeCanvas.Framework;

public class EnemyStateTrace : ActionTask<BaseActorController>
{
	#region Parameters

	public BBParameter<float> m_moveSpeed;
	public BBParameter<float> m_traceRange;

	#endregion

	float m_remainTime;

	protected override void OnExecute()
	{
        GameObject currentWeapon = agent.m_currentWeapon;
        if (currentWeapon != null)
        {
            currentWeapon.GetComponent<BaseWeapon>().Target = agent.Target;
        }
        StartTrace();
	}

	private void StartTrace()
	{
		if(!agent.Target)
		{
			EndAction();
			return;
		}

		Vector3 targetDirection = agent.Target.position - agent.transform.position;
		// The time to reach the target's current position at full speed; distance 6 at speed 3
		// re-aims after 2 seconds.
		m_remainTime = targetDirection.magnitude / m_moveSpeed.value;
		agent.Velocity = targetDirection.normalized * m_moveSpeed.value;
	}

	protected override void OnUpdate()
	{
		if(!agent.Target)
		{
			EndAction();
			return;
		}
		Vector3 myPos = agent.transform.position;
		Vector3 targetPos = agent.Target.position;
		bool canTrack = agent.Target.gameObject.activeSelf && !agent.Target.GetComponent<BaseActorController>().IsDie();
		// The range is squared to match the SqrDistance result.
		if(!canTrack || MyUtils.SqrDistance(myPos, targetPos) > m_traceRange.value * m_traceRange.value)
		{
			EndAction();
			return;
		}

		m_remainTime -= Time.deltaTime;
		if(m_remainTime <= 0)
		{
			StartTrace();
		}
	}
}
