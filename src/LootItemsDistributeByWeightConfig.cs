using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chance of each loot item, indexed by (int)LootItemType; RandomItem draws one index by weight.
/// </summary>
[CreateAssetMenu(fileName = "LootItemsWeight", menuName = "Game Configs/LootItemsDistribution/By Weight", order = 1)]
public class LootItemsDistributeByWeightConfig : ScriptableObject
{
    [System.Serializable]
    public class LootItemWeight
    {
        public LootItemConfig item;
        public float weight;
    }

    public List<LootItemWeight> lootItems = new List<LootItemWeight>();

    /// <summary>
    /// Returns the index of an item picked with a chance proportional to its weight. Items without
    /// a config or with no weight are never picked, unless no item has weight at all; then any item
    /// with a config may come.
    /// </summary>
    public int RandomItem()
    {
        float total = 0;
        foreach (LootItemWeight lootItem in lootItems)
        {
            if (lootItem.item && lootItem.weight > 0)
            {
                total += lootItem.weight;
            }
        }

        if (total <= 0)
        {
            List<int> candidates = new List<int>();
            for (int i = 0; i < lootItems.Count; i++)
            {
                if (lootItems[i].item)
                {
                    candidates.Add(i);
                }
            }
            return candidates.Count > 0 ? candidates[Random.Range(0, candidates.Count)] : 0;
        }

        float roll = Random.Range(0f, total);
        int last = 0;
        for (int i = 0; i < lootItems.Count; i++)
        {
            if (!lootItems[i].item || lootItems[i].weight <= 0)
            {
                continue;
            }
            last = i;
            if (roll < lootItems[i].weight)
            {
                return i;
            }
            roll -= lootItems[i].weight;
        }

        // Rounding may leave roll at the very top of the range: the last weighted item takes it.
        return last;
    }
}
