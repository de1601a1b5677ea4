// Part of the stand-in for the Unity engine (UnityEngine): AudioClip, AudioSource. Nothing is heard:
// a source prints "sound: <clip name>" to Engine.log when it starts a clip.
using System;
using System.Text;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        /// Length from a WAV header (data size / byte rate); other formats get 0.
        internal static AudioClip FromBytes(byte[] d, string name)
        {
            var clip = new AudioClip { name = name ?? "" };
            if (d == null || d.Length < 12 || Encoding.ASCII.GetString(d, 0, 4) != "RIFF" || Encoding.ASCII.GetString(d, 8, 4) != "WAVE") return clip;
            int byteRate = 0;
            for (int p = 12; p + 8 <= d.Length;)
            {
                string id = Encoding.ASCII.GetString(d, p, 4);
                int size = BitConverter.ToInt32(d, p + 4);
                if (id == "fmt " && p + 20 <= d.Length) byteRate = BitConverter.ToInt32(d, p + 16);
                else if (id == "data" && byteRate > 0) { clip.length = (float)size / byteRate; break; }
                if (size < 0) break;
                p += 8 + size + (size & 1);
            }
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        bool m_Playing;
        double m_Start;
        float m_Length;
        Engine.Timer m_Delay;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        /// Until the clip's length has passed (or while looping).
        public bool isPlaying => isActiveAndEnabled && m_Playing && (loop || Engine.s_Time < m_Start + m_Length - 1e-4);

        public void Play() { CancelDelay(); Begin(); }
        public void PlayDelayed(float delay)
        {
            CancelDelay();
            m_Playing = false;
            if (delay <= 0) Begin();
            else m_Delay = Engine.AddTimer(this, delay, Begin);
        }
        public void Stop() { CancelDelay(); m_Playing = false; }

        void CancelDelay() { if (m_Delay != null) m_Delay.m_Dead = true; m_Delay = null; }
        void Begin()
        {
            m_Delay = null;
            m_Playing = false;
            if (clip == null) return;
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            m_Playing = true;
            m_Start = Engine.s_Time;
            m_Length = clip.length;
            Engine.log.WriteLine("sound: " + clip.name);
        }
    }
}
