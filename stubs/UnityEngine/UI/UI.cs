// Stand-in for UnityEngine.UI: Graphic, MaskableGraphic, Text, Image, RawImage, Selectable, Button, Slider,
// Dropdown and InputField. They keep their values and draw nothing; Button invokes onClick on a pointer click
// when active and interactable; Slider clamps its value; Dropdown fires onValueChanged when its value changes;
// InputField fires onEndEdit through SubmitText (stand-in).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] protected Material m_Material;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        /// <summary>Each graphic gets its own blank material until one is set.</summary>
        public virtual Material material
        {
            // Unlike Unity, which hands back the shared default UI material without storing it,
            // this stub makes and keeps a new material per graphic.
            get { return m_Material ? m_Material : (m_Material = new Material(null)); }
            set { m_Material = value; }
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        public int fontSize = 14;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour, IPointerDownHandler
    {
        public bool interactable = true;
        public Graphic targetGraphic;

        /// <summary>
        /// Only the flag counts here; Unity's Selectable also checks whether the parent
        /// CanvasGroups allow interaction.
        /// </summary>
        public bool IsInteractable() => interactable;
        public virtual void OnPointerDown(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && interactable) m_OnClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] private float m_MinValue = 0f;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; this.value = m_Value; } }
        /// <summary>Clamped to [minValue, maxValue].</summary>
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue)); } }

        /// <summary>
        /// This stub has no onValueChanged event, so this does the same as setting value; in Unity,
        /// setting value notifies listeners and this method skips that.
        /// </summary>
        public void SetValueWithoutNotify(float input) { value = input; }
    }

    public class Dropdown : Selectable
    {
        [System.Serializable]
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        [System.Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        public Text captionText;
        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

        public List<OptionData> options => m_Options;
        public DropdownEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public int value
        {
            get { return m_Value; }
            set
            {
                int v = Mathf.Clamp(value, 0, Mathf.Max(0, m_Options.Count - 1));
                if (v == m_Value) return;
                m_Value = v;
                RefreshShownValue();
                m_OnValueChanged.Invoke(v);
            }
        }

        private void RefreshShownValue()
        {
            if (captionText != null) captionText.text = m_Value < m_Options.Count ? m_Options[m_Value].text ?? "" : "";
        }

        public void AddOptions(List<string> list) { foreach (string s in list) m_Options.Add(new OptionData(s)); RefreshShownValue(); }
    }

    public class InputField : Selectable
    {
        [System.Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] protected string m_Text = "";
        public Text textComponent;
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();

        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }

        public string text
        {
            get { return m_Text; }
            set
            {
                // Unity's InputField applies its character limit and validation here and fires
                // onValueChanged; this stub has neither.
                m_Text = value ?? "";
                if (textComponent != null) textComponent.text = m_Text;
            }
        }

        /// <summary>Stand-in for typing then leaving the field: sets text and fires onEndEdit, if interactable.</summary>
        public void SubmitText(string input)
        {
            if (!IsActive() || !interactable) return;
            text = input;
            m_OnEndEdit.Invoke(m_Text);
        }
    }
}
