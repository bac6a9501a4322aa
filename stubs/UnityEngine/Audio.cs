// Stand-in for Unity's audio: nothing is heard; AudioSource/AudioClip/AudioListener values are stored.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1f;
        public int frequency = 44100;

        internal AudioClip(string name) { m_name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool ignoreListenerVolume;
        public float time;

        public void Play() { time = 0f; }
        /// <summary>
        /// Stop does nothing here; Unity's AudioSource.Stop halts the playing clip.
        /// </summary>
        public void Stop() { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }
}
