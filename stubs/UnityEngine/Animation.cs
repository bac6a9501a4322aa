// Stand-in for Unity's Animator (every state is a 0.5 s clip; parameters have no effect) and AnimationCurve (Hermite keys, as Unity).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal float m_time;

        public float normalizedTime { get { return m_time; } }
    }

    public class Animator : Behaviour
    {
        internal const float ClipLength = 0.5f;
        internal static List<Animator> s_all = new List<Animator>();

        [NonSerialized] float m_time;

        internal override void OnAttach() { s_all.Add(this); }
        internal override void OnDetach() { s_all.Remove(this); }

        // Called once a frame, after Update and the coroutines.
        internal void Advance()
        {
            if (!m_destroyed && enabled && m_go.Live) m_time += Time.deltaTime / ClipLength;
        }

        // Every state is the same clip, so playing one restarts the clock.
        public void Play(string stateName) { m_time = 0f; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo i = new AnimatorStateInfo();
            i.m_time = m_time;
            return i;
        }

        public void SetFloat(string name, float value) { }
        public void SetTrigger(string name) { }
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] m_keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get { return (Keyframe[])m_keys.Clone(); }
            set { m_keys = (Keyframe[])(value ?? new Keyframe[0]).Clone(); Array.Sort(m_keys, (a, b) => a.time.CompareTo(b.time)); }
        }


        // Hermite interpolation between keys using their tangents; clamped before the first and after the last key.
        public float Evaluate(float t)
        {
            int n = m_keys.Length;
            if (n == 0) return 0f;
            if (t <= m_keys[0].time) return m_keys[0].value;
            if (t >= m_keys[n - 1].time) return m_keys[n - 1].value;
            int i = 0;
            while (i < n - 2 && t >= m_keys[i + 1].time) i++;
            Keyframe k0 = m_keys[i], k1 = m_keys[i + 1];
            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
            float s = (t - k0.time) / dt, s2 = s * s, s3 = s2 * s;
            float h00 = 2f * s3 - 3f * s2 + 1f, h10 = s3 - 2f * s2 + s, h01 = -2f * s3 + 3f * s2, h11 = s3 - s2;
            return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
        }
    }
}
