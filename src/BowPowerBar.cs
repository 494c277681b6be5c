/*
 * Draws a row of sprite cells that follows the Bower transform and shows m_power as a filled
 * count: cells below that index take the foreground color and the rest take the background color.
 * SetMaxPower rebuilds the row using child 0 as a template. Update repaints and repositions the
 * row every frame, so Bower has to be set before the first Update.
 */
using System.Collections.Generic;
using UnityEngine;

public class BowPowerBar : MonoBehaviour
{
    /// <summary>
    /// Cells in left-to-right order, filled by SetMaxPower and read by UpdateBar.
    /// </summary>
    private List<SpriteRenderer> m_sprites = new List<SpriteRenderer>();

    public Color m_backgroundColor;

    public Color m_foregroundColor;

    public Transform Bower
    {
        get; set;
    }

    public int m_power;

    public Vector3 m_offsetToPlayer;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        UpdateBar();
    }

    public void UpdateBar()
    {
        foreach (SpriteRenderer sprite in m_sprites)
        {
            sprite.color = m_foregroundColor;
        }

        // If m_power is at least the cell count, every cell stays in the foreground color.
        for (int i = m_power; i < m_sprites.Count; i++)
        {
            SpriteRenderer sprite = m_sprites[i];
            sprite.color = m_backgroundColor;
        }


        transform.position = Bower.position + m_offsetToPlayer;
    }

    public void SetMaxPower(int max)
    {
        // Starts at 1 so that child 0 survives and can be copied as the template cell.
        for (int i = 1; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        m_sprites.Clear();

        var gb = transform.GetChild(0).gameObject;
        var newPos = gb.transform.localPosition;
        // Cells are spaced 0.5 apart and centered on the parent. For max = 3 the first cell sits
        // at x = -0.5 and the copies at 0 and 0.5.
        newPos.x = -(max - 1) * 0.25f;
        gb.transform.localPosition = newPos;

        m_sprites.Add(gb.GetComponent<SpriteRenderer>());
        for (int i = 1; i < max; ++i)
        {
            newPos.x += 0.5f;
            var newGb = Instantiate(gb, this.transform);
            newGb.transform.localPosition = newPos;
            m_sprites.Add(newGb.GetComponent<SpriteRenderer>());
        }
    }
}
