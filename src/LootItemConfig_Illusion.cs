/*
 * Loot item that calls Clone on the player when used and Unclone when unused.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Illusion", menuName = "Game Configs/Loot Items/Illusion", order = 1)]
public class LootItemConfig_Illusion : LootItemConfig
{
	public override void UnuseItem()
	{
		GameStats.m_playerController.Unclone();
	}

	public override void UseItem()
	{
		GameStats.m_playerController.Clone();
	}
}
