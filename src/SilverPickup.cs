/*
 * On collection, hands the pickup's configured value to the player's PickSilvers.
 */
using UnityEngine;

public class SilverPickup : BasePickup
{
	protected override void CollectedPickup()
	{
		GameStats.m_playerController.PickSilvers(m_config.value);
	}
}
