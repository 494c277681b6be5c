/*
 * On collection, hands the pickup's configured value to the player's PickCoppers.
 */
using UnityEngine;

public class CopperPickup : BasePickup
{
	protected override void CollectedPickup()
	{
		GameStats.m_playerController.PickCoppers(m_config.value);
	}
}
