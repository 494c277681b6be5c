/*
 * Fills a Slider on the same object with prop/maxProp and labels it with given text or
 * "prop/maxProp".
 */
using UnityEngine;
using UnityEngine.UI;

public class PropertyBar : MonoBehaviour
{
    public Text m_text;
    private Slider m_slider;

    private void Awake()
    {
        m_slider = GetComponent<Slider>();
    }

    public void SetProperty(int prop, int maxProp, string text = null)
    {
        if (m_slider)
        {
            // Float cast first: 3/4 gives 0.75, not integer zero.
            m_slider.value = (float) prop / maxProp;
            m_text.text = text == null ? $"{prop}/{maxProp}" : text;
        }
    }
}
