// Stand-in for UnityEngine's AudioSource, AudioClip and AudioListener: no sound is made; sources keep their
// settings, record what they played (`played`), and report isPlaying from the clip's length and unscaled time.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public int channels { get; private set; }

        /// <summary>A silent clip of the given length in samples.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip
            {
                name = name, samples = lengthSamples, channels = channels, frequency = frequency,
                length = frequency > 0 ? (float)lengthSamples / frequency : 0f,
            };
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        [System.NonSerialized] private List<string> m_played;
        private bool m_playing;
        private bool m_paused;
        private float m_startTime;
        private float m_pausedAt;

        /// <summary>Stand-in: "Play name" / "PlayOneShot name volume" for each call, in order.</summary>
        public List<string> played { get { return m_played ?? (m_played = new List<string>()); } }

        /// <summary>Seconds into the clip.</summary>
        public float time
        {
            get
            {
                if (!m_playing) return 0f;
                float t = ((m_paused ? m_pausedAt : Time.unscaledTime) - m_startTime) * Mathf.Abs(pitch);
                return clip != null && loop && clip.length > 0 ? t % clip.length : t;
            }
        }

        public bool isPlaying
        {
            get { return m_playing && !m_paused && (loop || clip == null || time < clip.length); }
        }

        public void Play()
        {
            m_playing = clip != null;
            m_paused = false;
            m_startTime = Time.unscaledTime;
            played.Add("Play " + (clip != null ? clip.name : "null"));
        }

        public void Stop() { m_playing = false; m_paused = false; }

        public void Pause()
        {
            if (m_playing && !m_paused) { m_paused = true; m_pausedAt = Time.unscaledTime; }
        }

        public void UnPause()
        {
            if (m_paused) { m_startTime += Time.unscaledTime - m_pausedAt; m_paused = false; }
        }

        public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1f); }

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            played.Add("PlayOneShot " + (oneShot != null ? oneShot.name : "null") + " " + volumeScale);
        }
    }
}
