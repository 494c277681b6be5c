/*
 * Buff asset that, on activation, sets the shared buffs manager's health-potion drop chance to
 * 100.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DropHealthPotion", menuName = "Game Configs/Buffs/DropHealthPotion", order = 1)]
public class BuffConfig_DropHealthPotion : BuffConfig
{
	public override void Active()
	{
		GameStats.m_buffsManager.DropHealthPotionChance = 100;
	}

	public override void Deactive()
	{
	}
}
