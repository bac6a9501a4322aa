// Stand-in for Unity's audio: nothing is heard; AudioSource/AudioClip/AudioListener values are stored.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1f;
        public int frequency = 44100;
        public int channels = 2;
        public int samples { get { return (int)(length * frequency); } }

        internal AudioClip(string name) { m_name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public bool ignoreListenerVolume;
        public float time;
        [NonSerialized] bool m_playing;

        public bool isPlaying { get { return m_playing; } }

        public void Play() { m_playing = true; time = 0f; }
        public void Play(ulong delay) { Play(); }
        public void Stop() { m_playing = false; }
        public void Pause() { m_playing = false; }
        public void UnPause() { m_playing = true; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }
}
