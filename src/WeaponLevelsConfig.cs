/*
 * Weapon upgrade asset: an ordered list of levels, each pairing a weapon config with its cost.
 */
using UnityEngine;

[System.Serializable]
public class WeaponLevelConfig
{
	public WeaponConfig config;
	public int          cost;
}

[CreateAssetMenu(fileName = "WeaponLevelsConfig", menuName = "Game Configs/WeaponLevelsConfig", order = 1)]
public class WeaponLevelsConfig : ScriptableObject
{
	public WeaponLevelConfig[] levels;
}
