/*
 * Buff asset type listed under the Game Configs/Buffs create menu, overriding both BuffConfig
 * hooks.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BouncingBullet", menuName = "Game Configs/Buffs/BouncingBullet", order = 1)]
public class BuffConfig_BouncingBullet : BuffConfig
{
	public override void Active()
	{
	}

	public override void Deactive()
	{
	}
}
