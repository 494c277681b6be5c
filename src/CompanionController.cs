/*
 * Base actor for allied companions, registered in a static transform list from Start until
 * destruction. Each frame it copies its velocity into its move direction, targets the nearest
 * enemy in the player's current room and passes that target to its weapon. It also counts down
 * LifeTime and kills itself when that reaches zero. On death the weapon is hidden and the object
 * is destroyed two seconds later.
 */
using System.Collections.Generic;
using UnityEngine;

public class CompanionController : BaseActorController
{
	public static List<Transform> s_companions = new List<Transform>();

	/// <summary>
	/// Defaults to float.MaxValue, so there is effectively no limit until a spawner such as a loot
	/// item sets it.
	/// </summary>
	public float	LifeTime { get; set; } = float.MaxValue;

	protected override void Start()
	{
		base.Start();

		s_companions.Add(transform);
		InitHealth();
	}

	protected virtual void OnDestroy()
	{
		s_companions.Remove(transform);
	}

	protected override void Update()
	{
		base.Update();
		
		MoveDir = Velocity;
		FindTarget();
		m_currentWeapon.GetComponent<BaseWeapon>().Target = Target;

		if (!IsDie())
		{
			LifeTime -= Time.deltaTime;
			if (LifeTime <= 0)
			{
				CurrentHealth = 0;
				Die("Suicide");
			}
		}
	}

	protected void InitHealth()
	{
		if (m_config)
		{
			// Health comes only from an EnemyConfig; any other config type leaves CurrentHealth
			// unchanged.
			EnemyConfig	enemyConfig = m_config as EnemyConfig;
			if (enemyConfig)
				CurrentHealth = enemyConfig.maxHealth;
		}
	}

	protected virtual void FindTarget()
	{
		var roomController = GameStats.m_playerController.BelongingRoom;
		// With no room, the target is cleared so the weapon gets null.
		if (roomController)
			Target = roomController.GetNearestEnemy(transform, false);
		else
			Target = null;
	}

	protected override void DoDie(string perpetrator)
	{
		if (m_currentWeapon != null)
			m_currentWeapon.SetActive(false);
		
		Destroy(gameObject, 2.0f);
	}
}
