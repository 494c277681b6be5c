/*
 * Scatters a random number of decoration prefabs, as children of this object, in a rectangular
 * ring around an excluded rectangle. Spawn never removes earlier decorations. Clear destroys every
 * child, so a refresh calls Clear and then Spawn.
 */
using UnityEngine;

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
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
    }

    public virtual void Spawn(Vector3 excludeCenter, Vector2 excludeSz)
    {
        Vector3 halfSz = excludeSz / 2f;
        // Example: excludeSz (10, 6) with m_expandSize 2 gives halfSz (5, 3) and outerHalfSz (7,
        // 5), so the ring is 2 units thick on each side.
        Vector3 outerHalfSz = halfSz + new Vector3(m_expandSize, m_expandSize, 0);
        Vector3 outerMin = excludeCenter - outerHalfSz;

        Vector3 bottomBandMax = excludeCenter + new Vector3(outerHalfSz.x, -halfSz.y);
        Vector3 rightBandMin = excludeCenter + new Vector3(halfSz.x, -outerHalfSz.y);

        // Top and left limits mirror bottom and right through the centre; the bottom and top bands
        // span the full outer width, so corner areas also fall in the left or right band.
        Vector3 outerMax = 2 * excludeCenter - outerMin;
        Vector3 topBandMin = 2 * excludeCenter - bottomBandMax;
        Vector3 leftBandMax = 2 * excludeCenter - rightBandMin;

        // Each bandMins/bandMaxs pair bounds one strip; the four pairs cover the bottom, top, left
        // and right bands.
        Vector3[] bandMins = { outerMin, topBandMin, outerMin, rightBandMin };
        Vector3[] bandMaxs = { bottomBandMax, outerMax, leftBandMax, outerMax };

        // The integer Random.Range excludes its maximum, so the +1 makes m_number.y reachable;
        // with a positive count m_prefabs needs at least one entry.
        int rngNum = Random.Range(m_number.x, m_number.y + 1);
        for (int i = 0; i < rngNum; i++)
        {
            int rngRg = Random.Range(0, bandMins.Length);
            Vector3 rngPos = new Vector3(Random.Range(bandMins[rngRg].x, bandMaxs[rngRg].x), Random.Range(bandMins[rngRg].y, bandMaxs[rngRg].y), 0);
            
            int rngDeco = Random.Range(0, m_prefabs.Length);
            Instantiate(m_prefabs[rngDeco], rngPos, Quaternion.identity, transform);
        }
    }
}
