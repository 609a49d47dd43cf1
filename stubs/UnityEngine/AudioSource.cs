// Stand-in for Unity's AudioSource and AudioClip: a source plays its clip for the clip's length (looping if asked); no sound is made.
using System;

namespace UnityEngine
{
    public enum FFTWindow { BlackmanHarris = 5 }

    public class AudioClip : Object
    {
        [SerializeField] float m_Length = 1f;

        public float length { get { return m_Length; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool mute;
        public bool loop;
        public bool playOnAwake = true;
        [NonSerialized] bool playing, paused;
        [NonSerialized] float m_Time;

        // A source on an inactive or disabled object stops, as in Unity.
        void CheckActive() { if (!isActiveAndEnabled) { playing = false; paused = false; m_Time = 0f; } }

        public bool isPlaying { get { CheckActive(); return (playing && !paused); } }
        public float time { get { return m_Time; } set { m_Time = Math.Max(0f, value); } }

        public void Play()
        {
            if (clip == null || !isActiveAndEnabled) return;
            playing = true; paused = false; m_Time = 0f;
        }
        // Clips hold no samples here, so the spectrum is that of silence.
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window) { Array.Clear(samples, 0, samples.Length); }
        public void Stop() { playing = false; paused = false; m_Time = 0f; }
        public void Pause() { if (playing) paused = true; }

        // Sound runs in real time: timeScale does not slow it.
        internal override void EngineTick()
        {
            float dt = Time.unscaledDeltaTime * Math.Abs(pitch);
            if (!playing || paused) return;
            if (clip == null) { Stop(); return; }
            m_Time += dt;
            float len = clip.length;
            if (m_Time < len) return;
            if (loop && len > 0f) m_Time %= len;
            else { playing = false; m_Time = 0f; }
        }
    }
}
