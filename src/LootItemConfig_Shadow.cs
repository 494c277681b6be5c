/*
 * Loot item that, while in use, shows the player's trail, sets the shadow speed effector to
 * m_boostSpeed and makes the player unhurtable. Unusing it reverses all three and puts the
 * effector back to 1.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Shadow", menuName = "Game Configs/Loot Items/Shadow", order = 1)]
public class LootItemConfig_Shadow : LootItemConfig
{
	public float m_boostSpeed;

	public override void UnuseItem()
	{
		var player = GameStats.m_playerController;
		player.m_trail.SetActive(false);
		player.SpeedEffectorFlags[(int)SpeedEffectorType.ShadowLootItem] = 1.0f;
		player.IsUnhurtable = false;
	}

	public override void UseItem()
	{
		var player = GameStats.m_playerController;
		player.m_trail.SetActive(true);
		player.SpeedEffectorFlags[(int)SpeedEffectorType.ShadowLootItem] = m_boostSpeed;
		player.IsUnhurtable = true;
	}
}
