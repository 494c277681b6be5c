/*
 * Buff asset that, on activation, sets the shared buffs manager's poison-immunity flag to true.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "ImmunePoison", menuName = "Game Configs/Buffs/ImmunePoison", order = 1)]
public class BuffConfig_ImmunePoison : BuffConfig
{
	public override void Active()
	{
		GameStats.m_buffsManager.IsImmunePoison = true;
	}

	public override void Deactive()
	{
	}
}
