using UnityEngine;

/// <summary>
/// Plays the game's sound effects through one AudioSource. Nothing plays while the sound setting
/// (GameStorage.KEY_DISABLED_SOUND) is off.
/// </summary>
public class SoundManager : MonoBehaviour
{
    private AudioSource m_audioSource;

    void Awake()
    {
        GameStats.m_soundManager = this;
        m_audioSource = GetComponent<AudioSource>();
        if (m_audioSource == null)
        {
            m_audioSource = gameObject.AddComponent<AudioSource>();
        }
    }

    public void PlayOneShot(AudioClip clip)
    {
        // A missing key reads as 0, so sound is on by default.
        if (clip == null || PlayerPrefs.GetInt(GameStorage.KEY_DISABLED_SOUND) == 1)
        {
            return;
        }
        m_audioSource.PlayOneShot(clip);
    }
}
