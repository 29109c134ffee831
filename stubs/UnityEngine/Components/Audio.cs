// Stand-in for UnityEngine.AudioClip, AudioSource and AudioLowPassFilter (Unity engine): keeps clip, volume and play state; no sound is made.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private float m_Length;

        // A blank clip (missing asset) has length 0: a source playing it plays until stopped.
        public AudioClip()
        {
        }

        // In seconds.
        public float length
        {
            get { return m_Length; }
        }
    }

    public class AudioSource : Behaviour
    {
        // Play state is not copied by Instantiate (a readonly field): a clone starts stopped, as in Unity.
        private readonly PlayState m_Run = new PlayState();
        private float m_Volume = 1f;
        private float m_Pitch = 1f;

        public AudioClip clip { get; set; }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }

        public bool loop { get; set; }

        public bool mute { get; set; }

        // True from Play until Stop or Pause, or until a non-looping clip of known length has run out.
        public bool isPlaying
        {
            get
            {
                if (!m_Run.playing || m_Run.paused)
                {
                    return false;
                }
                if (!loop && clip != null && clip.length > 0f && Elapsed() * System.Math.Abs(m_Pitch) >= clip.length)
                {
                    m_Run.playing = false;
                    return false;
                }
                return true;
            }
        }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            m_Run.playing = true;
            m_Run.paused = false;
            m_Run.startTime = Time.unscaledTime;
        }

        // A one-shot plays over whatever the source is playing and does not change isPlaying's clip.
        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }

        public void Stop()
        {
            m_Run.playing = false;
            m_Run.paused = false;
        }

        public void Pause()
        {
            if (m_Run.playing && !m_Run.paused)
            {
                m_Run.paused = true;
                m_Run.pauseTime = Time.unscaledTime;
            }
        }

        private sealed class PlayState
        {
            public bool playing;
            public bool paused;
            // Unscaled seconds: when the current play would have started (moved on by pauses) and when it was paused.
            public float startTime;
            public float pauseTime;
        }

        private float Elapsed()
        {
            float now = m_Run.paused ? m_Run.pauseTime : Time.unscaledTime;
            float elapsed = now - m_Run.startTime;
            return elapsed < 0f ? 0f : elapsed;
        }
    }

    public class AudioLowPassFilter : Behaviour
    {
    }
}
