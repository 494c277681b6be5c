using UnityEngine;

/// <summary>
/// Scatters random decorations in a frame around an excluded rectangle.
/// </summary>
public class BackgroundDecoSpawner : MonoBehaviour
{
    public Vector2Int m_number;
    public GameObject[] m_prefabs;
    public float m_expandSize;

    protected virtual void Start()
    {
        
    }

    protected virtual void Update()
    {
        
    }

    public virtual void Clear()
    {
        // Destroy is deferred to the end of the frame, so removing children while iterating is
        // allowed here.
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Picks four strips around the excluded area, expanded by m_expandSize, and fills them with a
    /// random count of prefabs.
    /// </summary>
    public virtual void Spawn(Vector3 excludeCenter, Vector2 excludeSz)
    {
        Vector3 sz = excludeSz / 2f;
        Vector3 sz1 = sz + new Vector3(m_expandSize, m_expandSize, 0);
        Vector3 num = excludeCenter - sz1;

        Vector3 num2 = excludeCenter + new Vector3(sz1.x, -sz.y);
        Vector3 num3 = excludeCenter + new Vector3(sz.x, -sz1.y);

        // Reflects each corner through the centre to get the opposite corners.
        Vector3 nums1 = 2 * excludeCenter - num;
        Vector3 nums2 = 2 * excludeCenter - num2;
        Vector3 nums3 = 2 * excludeCenter - num3;

        // Each sp1/sp2 pair bounds one strip; the four pairs cover the bottom, top, left and right
        // bands.
        Vector3[] sp1 = { num, nums2, num, num3 };
        Vector3[] sp2 = { num2, nums1, nums3, nums1 };

        // The y bound is made inclusive by adding one; an empty m_prefabs array throws when the
        // count is above zero.
        int rngNum = Random.Range((int)m_number.x, (int)m_number.y + 1);
        for (int i = 0; i < rngNum; i++)
        {
            int rngRg = Random.Range(0, sp1.Length);
            Vector3 rngPos = new Vector3(Random.Range(sp1[rngRg].x, sp2[rngRg].x), Random.Range(sp1[rngRg].y, sp2[rngRg].y), 0);
            
            int rngDeco = Random.Range(0, m_prefabs.Length);
            Instantiate(m_prefabs[rngDeco], rngPos, Quaternion.identity, transform);
        }
    }
}
