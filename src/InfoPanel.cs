/*
 * Slides a RectTransform vertically between m_down and m_top. Show fills the texts and starts
 * upward motion, Hide starts downward motion, and Update moves the panel by m_dir units per
 * second. Subclasses override Awake to register themselves.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoPanel : MonoBehaviour
{
    public RectTransform m_object;

    public float m_top;
    public float m_down;

    public float m_speed;

    public UnityEngine.UI.Text[] m_texts;

    private float m_dir;

    protected virtual void Awake()
    {

    }

    protected virtual void Start()
    {

    }

    protected virtual void Update()
    {
        var pos = m_object.anchoredPosition;
        // When the panel reaches a bound it is clamped there and m_dir is set to zero, so it stays
        // put until the next Show or Hide.
        pos.y += m_dir * Time.deltaTime;
        if (pos.y > m_top)
        {
            m_dir = 0;
            pos.y = m_top;
        }
        else if (pos.y < m_down)
        {
            m_dir = 0;
            pos.y = m_down;
        }

        m_object.anchoredPosition = pos;
    }

    public virtual void Show(string[] strs)
    {
        // strs needs at least as many entries as m_texts. Extra entries are ignored.
        for (int i = 0; i < m_texts.Length; i++)
            m_texts[i].text = strs[i];

        m_dir = m_speed;
    }

    public virtual void Hide()
    {
        m_dir = -m_speed;
    }
}
