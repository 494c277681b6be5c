using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the real frame time, which ignores Time.timeScale.
/// </summary>
[RequireComponent(typeof(Text))]
public class DeltaTimeText : MonoBehaviour
{
	private Text m_text;

	void Start()
	{	
		m_text = GetComponent<Text>();
	}

	// Update is called once per frame
	void Update ()
	{
		m_text.text = "dt: " + Time.unscaledDeltaTime.ToString();
	}
}
