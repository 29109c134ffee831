// Stand-in for UnityEngine.ParticleSystem (Unity engine): keeps play state and timing (emitting, alive) on scaled time; no particles exist.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private static readonly List<ParticleSystem> s_All = new List<ParticleSystem>();
        private static bool s_Hooked;

        private bool m_Loop = true;
        // Play state is not copied by Instantiate (a readonly field): a clone plays afresh when active, as in Unity.
        private readonly PlayState m_Run = new PlayState();

        public ParticleSystem()
        {
            if (!s_Hooked)
            {
                s_Hooked = true;
                EngineLoop.FrameUpdate += SyncAll;
                EngineLoop.ResetAll += () => s_All.Clear();
            }
            s_All.Add(this);
        }

        public float duration { get; private set; } = 5f;

        public float startLifetime { get; set; } = 5f;

        public bool playOnAwake { get; set; } = true;

        // Turning looping off lets the current cycle finish; turning it on keeps emitting.
        public bool loop
        {
            get { return m_Loop; }
            set
            {
                Sync();
                if (m_Loop == value)
                {
                    return;
                }
                m_Loop = value;
                if (IsEmitting())
                {
                    if (value)
                    {
                        m_Run.emissionEnd = float.PositiveInfinity;
                    }
                    else
                    {
                        float cycle = CycleLength();
                        float elapsed = Now() - m_Run.startTime;
                        float cycles = (float)System.Math.Ceiling(elapsed / cycle);
                        if (cycles < 1f)
                        {
                            cycles = 1f;
                        }
                        m_Run.emissionEnd = m_Run.startTime + cycles * cycle;
                    }
                    m_Run.deathTime = m_Run.emissionEnd + startLifetime;
                }
            }
        }

        // Alive while emitting or while particles it emitted are still out, or any child is.
        public bool IsAlive(bool withChildren)
        {
            Sync();
            if (IsAliveSelf())
            {
                return true;
            }
            if (withChildren)
            {
                foreach (ParticleSystem child in Children())
                {
                    if (child.IsAlive(false))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private sealed class PlayState
        {
            public bool playing;
            public bool paused;
            public float pauseTime;
            // Scaled seconds: when the current play started, when emission ends (infinity while
            // looping) and when the last particle dies.
            public float startTime;
            public float emissionEnd = float.NegativeInfinity;
            public float deathTime = float.NegativeInfinity;
            public bool wasActive;
        }

        private void Begin()
        {
            m_Run.playing = true;
            m_Run.paused = false;
            m_Run.startTime = Now();
            m_Run.emissionEnd = m_Loop ? float.PositiveInfinity : m_Run.startTime + duration;
            m_Run.deathTime = m_Run.emissionEnd + startLifetime;
        }

        private bool IsEmitting()
        {
            return m_Run.playing && Now() < m_Run.emissionEnd;
        }

        private bool IsAliveSelf()
        {
            return m_Run.playing && (m_Run.paused || Now() < m_Run.deathTime);
        }

        private float CycleLength()
        {
            return duration > 0f ? duration : 1f;
        }

        private float Now()
        {
            return m_Run.paused ? m_Run.pauseTime : Time.time;
        }

        private IEnumerable<ParticleSystem> Children()
        {
            ParticleSystem[] all = GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < all.Length; i++)
            {
                if (!ReferenceEquals(all[i], this))
                {
                    yield return all[i];
                }
            }
        }

        // Unity plays a system (play on awake) when its object becomes active and stops and clears
        // it when the object goes inactive; the change is seen when the system is next used or at
        // the next frame.
        private void Sync()
        {
            bool active = gameObject.activeInHierarchy;
            if (active == m_Run.wasActive)
            {
                return;
            }
            m_Run.wasActive = active;
            if (active)
            {
                if (playOnAwake)
                {
                    Begin();
                }
            }
            else
            {
                m_Run.playing = false;
                m_Run.paused = false;
                m_Run.emissionEnd = float.NegativeInfinity;
                m_Run.deathTime = float.NegativeInfinity;
            }
        }

        private static void SyncAll()
        {
            for (int i = s_All.Count - 1; i >= 0; i--)
            {
                ParticleSystem system = s_All[i];
                if (system == null)
                {
                    s_All.RemoveAt(i);
                    continue;
                }
                system.Sync();
            }
        }
    }
}
