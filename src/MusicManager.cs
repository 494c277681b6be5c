using UnityEngine;

/// <summary>
/// Plays the scene's music on a looping AudioSource. It is muted while the music setting
/// (GameStorage.KEY_DISABLED_MUSIC) is off; SoundMusicMenu changes it through SetMute.
/// </summary>
public class MusicManager : MonoBehaviour
{
    private AudioSource m_audioSource;

    void Awake()
    {
        GameStats.m_musicManager = this;
        m_audioSource = GetComponent<AudioSource>();
        if (m_audioSource == null)
        {
            m_audioSource = gameObject.AddComponent<AudioSource>();
        }
        m_audioSource.loop = true;
        SetMute(PlayerPrefs.GetInt(GameStorage.KEY_DISABLED_MUSIC) == 1);
    }

    /// <summary>
    /// Replaces the music with the clip and plays it from the start, looping.
    /// </summary>
    public void PlayOneShot(AudioClip clip)
    {
        if (clip == null)
        {
            return;
        }
        m_audioSource.clip = clip;
        m_audioSource.Play();
    }

    public void Pause()
    {
        m_audioSource.Pause();
    }

    public void SetMute(bool mute)
    {
        m_audioSource.mute = mute;
    }
}
