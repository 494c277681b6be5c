// Stand-in for UnityEngine's AudioSource, AudioClip and AudioListener: no sound is made; sources keep their
// settings and record what they were asked to play (`played`).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>A silent clip (only its name is kept).</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name };
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        [System.NonSerialized] private List<string> m_played;

        /// <summary>Stand-in: "Play name" / "PlayOneShot name" for each call, in order.</summary>
        public List<string> played => m_played ??= new List<string>();

        public void Play() => played.Add("Play " + (clip != null ? clip.name : "null"));
        public void Pause() { }
        public void PlayOneShot(AudioClip oneShot) => played.Add("PlayOneShot " + (oneShot != null ? oneShot.name : "null"));
    }
}
