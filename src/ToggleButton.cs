/*
 * Image button with an on/off state: each click flips IsOn, swaps the sprite and raises m_onClick
 * with the new state. Setting IsOn from code changes only the sprite and raises no event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[System.Serializable]
public class ToggleButtonClickedEvent : UnityEvent<bool>
{
}

public class ToggleButton : MonoBehaviour
{
	public Sprite m_onSprite;
	public Sprite m_offSprite;
	public Image m_image;
	public Button m_button;

	public ToggleButtonClickedEvent m_onClick;

	private bool m_isOn = true;
	public bool IsOn
	{
		get { return m_isOn; }
		set
		{
			m_isOn = value;
			m_image.sprite = (m_isOn ? m_onSprite : m_offSprite);
		}
	}

	protected virtual void Start()
	{
		m_button.onClick.AddListener(OnBtnClicked);
	}
	
	protected virtual void Update()
	{
	}

	protected virtual void OnBtnClicked()
	{
		IsOn = !IsOn;
		if (m_onClick != null)
		{
			m_onClick.Invoke(IsOn);
		}
	}
}
