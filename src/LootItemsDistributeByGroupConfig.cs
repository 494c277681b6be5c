/*
 * Rarity multipliers for each loot group, stored flat in data at index rarity * 3 + group, with 5
 * rarities and 3 groups, so data needs 15 entries.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "LootItemsGroup", menuName = "Game Configs/LootItemsDistribution/By Group", order = 1)]
public class LootItemsDistributeByGroupConfig : ScriptableObject
{
	//cach nhau all group, Array length = rarities * groups
	[HideInInspector]
	public float[] data;

	public static readonly string[] s_rarities = new string[]{
		"None",
		"Common",
		"Uncommon",
		"Rare",
		"Legendary"};
	public static readonly string[] s_groups = new string[]{
		"Melee",
		"Range",
		"Buff"};

	/// <summary>
	/// Multiplies each higher rarity's entry in the group by this rarity's entry; for example,
	/// group 1 and rarity 2 scale indices 10 and 13 by data[7].
	/// </summary>
	public void	Multiply(int group, int rarity)
	{
		int nGroups = s_groups.Length;
		int nRarities = s_rarities.Length;
		for (int r = rarity + 1; r < nRarities; r++)
		{
			data[r * nGroups + group] *= data[rarity * nGroups + group];
		}
	}

	public float	GetMultiplier(int group, int rariry)
	{
		int nGroups = s_groups.Length;
		return data[rariry * nGroups + group];
	}
}
