/*
 * Rarity multipliers for each map and level, stored flat in data: each of the 3 × 5 map-level
 * pairs owns a block of 4 rarities, so data needs 60 entries.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "LootItemsMapLevel", menuName = "Game Configs/LootItemsDistribution/By Map Level", order = 1)]
public class LootItemsDistributeByMapLevelConfig : ScriptableObject
{
	//cach nhau all group, Array length = rarities * groups
	[HideInInspector]
	public float[] data;
	public static readonly string[] s_rarities = new string[]{
		"Common",
		"Uncommon",
		"Rare",
		"Legendary"};
	public static readonly int	s_nMaps = 3;
	public static readonly int	s_nLevels = 5;

	public float			GetMultiplier(int map, int lvl, int rarity)
	{
		// For example, map 1 and level 2 give block 7, so rarity 3 reads data[31].
		int groupIdx = map * s_nLevels + lvl;
		return data[groupIdx * s_rarities.Length + rarity];
	}
}
