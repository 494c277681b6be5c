/*
 * Routes pointer clicks to two events carrying PowerID: a single click fires m_onClick and shows
 * the outline, and a double click fires m_onDoubleClick. The outline and Image are found on first
 * use.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DoubleTapButton : MonoBehaviour, IPointerClickHandler {
    public DoubleTapButtonClickedEvent m_onClick = null;
    public DoubleTapButtonClickedEvent m_onDoubleClick = null;

    public int PowerID { get; set; }

    public void OnPointerClick(PointerEventData eventData) {
        // A double click first arrives with count 1, firing the single-click path, then with count
        // 2; counts above 2 are ignored.
        if (eventData.clickCount == 1) {
            m_onClick.Invoke(PowerID);
            SetSelected(true);
        } else if (eventData.clickCount == 2) {
          m_onDoubleClick.Invoke(PowerID);
        }
    }

    private GameObject m_outline;
    public void SetSelected(bool isSelected) {
        // The outline is the first child, cached after the first lookup.
        if (!m_outline) m_outline = transform.GetChild(0).gameObject;
        m_outline.SetActive(isSelected);
    }

    private UnityEngine.UI.Image m_image = null;
    public void SetImage(Sprite sprite) {
        if (!m_image) m_image = GetComponent<UnityEngine.UI.Image>();
        m_image.sprite = sprite;
    }

    // Use this for initialization
    void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
