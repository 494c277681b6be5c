using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays m_clickSound on every click of the Button on this object. Nothing plays if no SoundManager
/// is registered.
/// </summary>
public class SoundClickButton : MonoBehaviour
{
	public AudioClip m_clickSound;

    // Use this for initialization
    void Start ()
	{
		Button btn = GetComponent<Button>();
		btn.onClick.AddListener(delegate
		{
			SoundManager soundManager = GameStats.m_soundManager;
			if (soundManager)
			{
				soundManager.PlayOneShot(m_clickSound);
			}
		});
	}

    // Update is called once per frame
    void Update ()
    {
        
    }
}
