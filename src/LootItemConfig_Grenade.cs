/*
 * Loot item that fires m_grenadeConfig's bullet cluster from the centre of the player's sprite.
 * The cluster is aimed at the player's target when there is one and along the player's aim
 * direction otherwise, using the config's bullet count and spread angle.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Grenade", menuName = "Game Configs/Loot Items/Grenade", order = 1)]
public class LootItemConfig_Grenade : LootItemConfig
{
	public RangingWeaponConfig m_grenadeConfig;

	public override void UnuseItem()
	{
	}

	public override void UseItem()
	{
		var player = GameStats.m_playerController;
		Vector3		aimDir = Vector3.zero;
		if (player.Target)
			aimDir = player.Target.position - player.transform.position;
		else
			aimDir = player.AimDir;
		RangingWeapon.ShootCluster(m_grenadeConfig, player.m_sprite.bounds.center, aimDir, m_grenadeConfig.numberBullets, m_grenadeConfig.bulletsMoveAngle, 0, player.gameObject, null, player.Target);
	}
}
