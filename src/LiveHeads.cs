/*
 * Shows a row of head icons for the hero lives left. Start creates the empty slots. PushAHead
 * fills the next free slot from the left. PopAHead removes one head, shifts the later heads left
 * and puts the prefab's placeholder sprite into the freed last slot. m_nHeads counts the filled
 * slots.
 */
using UnityEngine;
using UnityEngine.UI;

public class LiveHeads : MonoBehaviour
{
    public GameObject m_headPrefab;

    public float m_headsDistance;

    private int m_nHeads;

    private Sprite m_unknownHeadSprite;

    private void Awake()
    {
        GameStats.m_liveHeads = this;
    }

    void Start()
    {
        m_unknownHeadSprite = m_headPrefab.GetComponent<Image>().sprite;

        // Slots equal unlocked heroes minus one, capped at MaxHeroLives. With 4 unlocked and a cap
        // of 5 there are 3 slots, and with 0 or 1 unlocked there are none.
        int nHeads = Mathf.Min(HeroesManager.MaxHeroLives, GameStats.m_heroManager.NumberOfUnlockedHeroes() - 1);

        Vector2 pos = Vector2.zero;
        for (int i = 0; i < nHeads; ++i)
        {
            var go = GameObject.Instantiate(m_headPrefab, transform);
            go.GetComponent<RectTransform>().anchoredPosition = pos;

            pos.x += m_headsDistance;
        }
    }

    void Update()
    {

    }

    public void PushAHead(Sprite img)
    {
        // Pushing when every slot is full does nothing.
        if (m_nHeads < transform.childCount)
        {
            transform.GetChild(m_nHeads).GetComponent<Image>().sprite = img;
            ++m_nHeads;
        }
    }

    public void PopAHead(int i)
    {
        if (m_nHeads > 0 && i < m_nHeads)
        {
            // With 3 filled, PopAHead(0) copies sprites 1 and 2 into slots 0 and 1, resets slot 2
            // and leaves 2 filled.
            for (int j = i; j < m_nHeads - 1; ++j)
            {
                transform.GetChild(j).GetComponent<Image>().sprite 
                    = transform.GetChild(j + 1).GetComponent<Image>().sprite;
            }

            transform.GetChild(m_nHeads - 1).GetComponent<Image>().sprite = m_unknownHeadSprite;

            --m_nHeads;
        }
    }
}
