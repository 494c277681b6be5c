using UnityEngine;

/// <summary>
/// Opens once when used: plays its open animation, reveals its loot item (a hidden child, or a
/// prefab copied beside it) and scatters its golds.
/// </summary>
public class Chest : BaseInteractiveObj
{
    public LootItem m_lootItem;
    public Animator m_animator;
    public Vector2Int m_goldsRange;

    public bool IsOpened { get; private set; }

    /// <summary>
    /// Where the revealed loot item came from (shop, loot room...), for its roll.
    /// </summary>
    public LootItemSource LootSource { get; set; } = LootItemSource.Unknown;

    protected override void Interact()
    {
        base.Interact();
        OpenChest();
    }

    public virtual void OpenChest()
    {
        if (IsOpened)
        {
            return;
        }
        IsOpened = true;
        Enabled = false;

        if (m_animator)
        {
            m_animator.SetTrigger("Open");
        }

        if (m_lootItem)
        {
            // A loot item that is not part of this chest is a prefab: the chest shows a copy.
            if (!IsPartOfChest(m_lootItem.transform))
            {
                Transform parent = GameStats.m_mapGenerator ? GameStats.m_mapGenerator.transform : transform.parent;
                m_lootItem = Instantiate(m_lootItem.gameObject, transform.position, Quaternion.identity, parent).GetComponent<LootItem>();
            }
            m_lootItem.Source = LootSource;
            m_lootItem.transform.position = transform.position + Vector3.down;
            m_lootItem.gameObject.SetActive(true);
        }

        if (m_goldsRange.y > 0 && GameStats.m_mapGenerator && GameStats.m_mapGenerator._ArtConfig)
        {
            SpawnPickup(GameStats.m_mapGenerator._ArtConfig.goldPickup, m_goldsRange.x, m_goldsRange.y, transform.position, m_name);
        }
    }

    private bool IsPartOfChest(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            if (t == transform)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Scatters min..max (inclusive) copies of a pickup prefab from pos; source names who dropped them.
    /// </summary>
    public static void SpawnPickup(GameObject prefab, int min, int max, Vector3 pos, string source)
    {
        if (!prefab)
        {
            return;
        }

        int number = Random.Range(min, max + 1);
        Transform parent = GameStats.m_mapGenerator ? GameStats.m_mapGenerator.transform : null;
        for (int i = 0; i < number; i++)
        {
            GameObject pickup = ObjectPoolsManager.Instantiate(prefab, pos, Quaternion.identity, parent);
            pickup.SetActive(true);
            BasePickup basePickup = pickup.GetComponent<BasePickup>();
            if (basePickup)
            {
                basePickup.Source = source;
            }
        }
    }
}
