using UnityEngine;

/// <summary>
/// Keeps the renderer's sorting order in step with its height on screen every frame: lower objects
/// draw in front. The sorting point is the transform's pivot (m_usePivot) or the bottom of the
/// renderer's bounds, moved down by m_yOffset.
/// </summary>
public class SortZBaseOnYRuntime : MonoBehaviour
{
    /// <summary>
    /// Sorting order units per world unit of height.
    /// </summary>
    public const float PRECISION = 100f;

    public bool m_usePivot = false;
    public float m_yOffset = 0;

    private SpriteRenderer m_renderer;

    void Awake()
    {
        m_renderer = GetComponent<SpriteRenderer>();
    }

    void LateUpdate()
    {
        if (m_renderer == null)
        {
            return;
        }

        float y = m_usePivot ? transform.position.y : m_renderer.bounds.min.y;
        m_renderer.sortingOrder = Mathf.RoundToInt(-(y - m_yOffset) * PRECISION);
    }
}
