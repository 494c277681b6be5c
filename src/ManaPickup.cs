/*
 * On collection, hands the pickup's configured value to the player's ChangeMana.
 */
using UnityEngine;

public class ManaPickup : BasePickup
{
	protected override void CollectedPickup()
	{
		GameStats.m_playerController.ChangeMana(m_config.value);
	}
}
