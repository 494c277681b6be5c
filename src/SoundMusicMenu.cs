/*
 * Music and sound on/off settings stored in PlayerPrefs as disabled flags, where 0 or a missing
 * key means on. Start syncs the toggle sprites with the flags and applies the sound flag to
 * AudioListener.volume. The click handlers save the flag and apply it, muting music through
 * GameStats.m_musicManager when present.
 */
using UnityEngine;

public class SoundMusicMenu : MonoBehaviour
{
	[System.Serializable]
	public class GUIToggleButton
	{
		public GUIToggleButtonType type;
		public ToggleButton go;
	}

	public enum GUIToggleButtonType
	{
		Sound,
		Music,
	}

	public GUIToggleButton[] m_toggleButtons;

	// Use this for initialization
	void Start ()
	{
		bool enabled = PlayerPrefs.GetInt(GameStorage.KEY_DISABLED_MUSIC) == 0;
		SetEnabledToggleButton(GUIToggleButtonType.Music, enabled);

		enabled = PlayerPrefs.GetInt(GameStorage.KEY_DISABLED_SOUND) == 0;
		SetEnabledToggleButton(GUIToggleButtonType.Sound, enabled);

		// enabled holds the sound flag here, so the music setting never affects listener volume.
		AudioListener.volume = (enabled ? 1 : 0);
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	public void SetEnabledToggleButton(GUIToggleButtonType type, bool enabled)
	{
		// Every entry with a matching type is updated, so several buttons can mirror one setting.
		foreach (GUIToggleButton toggleBtn in m_toggleButtons)
		{
			if (toggleBtn.type == type)
			{
				toggleBtn.go.IsOn = enabled;
			}
		}
	}

	public void OnBtnMusic_Clicked(bool isOn)
	{
		PlayerPrefs.SetInt(GameStorage.KEY_DISABLED_MUSIC, (isOn ? 0 : 1));

		if (GameStats.m_musicManager)
		{
			GameStats.m_musicManager.SetMute(!isOn);
		}
	}

	public void OnBtnSound_Clicked(bool isOn)
	{
		PlayerPrefs.SetInt(GameStorage.KEY_DISABLED_SOUND, (isOn ? 0 : 1));

		AudioListener.volume = (isOn ? 1 : 0);
	}
}
