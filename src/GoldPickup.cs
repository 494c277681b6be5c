/*
 * On collection, tracks the gold earned against the player's current room and the pickup's source,
 * then hands the value to ChangeGolds.
 */
using UnityEngine;

public class GoldPickup : BasePickup
{
	protected override void CollectedPickup()
	{
		PlayerController playerController = GameStats.m_playerController;

		TrackingManager.TrackGoldEarn(
			m_config.value,
			playerController.BelongingRoom.RoomID,
			Source);
		
		playerController.ChangeGolds(m_config.value);
	}
}
