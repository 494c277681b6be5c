/*
 * Asset holding the list of buff assets, each a BuffConfig subclass.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BuffsConfig", menuName = "Game Configs/BuffsConfig", order = 1)]
public class BuffsConfig : ScriptableObject
{
	public BuffConfig[]	buffs;
}
