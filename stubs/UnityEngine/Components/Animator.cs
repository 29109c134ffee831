// Stand-in for UnityEngine.Animator, AnimatorStateInfo, AnimationClip and RuntimeAnimatorController (Unity engine): keeps parameters and the current state; no clip plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        // A blank clip (missing asset) lasts one second.
        public AnimationClip()
        {
        }

        public float length
        {
            get { return 1f; }
        }
    }

    public class RuntimeAnimatorController : Object
    {
        private AnimationClip[] m_Clips;

        // A blank controller (missing asset) holds one blank clip.
        public RuntimeAnimatorController()
        {
        }

        public AnimationClip[] animationClips
        {
            get
            {
                if (m_Clips == null)
                {
                    AnimationClip clip = new AnimationClip();
                    clip.name = name;
                    m_Clips = new AnimationClip[] { clip };
                }
                return m_Clips;
            }
        }
    }

    public enum AnimatorUpdateMode
    {
        UnscaledTime = 2
    }

    public struct AnimatorStateInfo
    {
        private readonly int m_Hash;
        private readonly float m_NormalizedTime;

        internal AnimatorStateInfo(int hash, float normalizedTime, float length, float speed)
        {
            m_Hash = hash;
            m_NormalizedTime = normalizedTime;
        }

        // States are known only by the hash they were entered with, so the full path and the short name hash are the same.
        public int fullPathHash
        {
            get { return m_Hash; }
        }

        public float normalizedTime
        {
            get { return m_NormalizedTime; }
        }
    }

    public class Animator : Behaviour
    {
        private static readonly List<Animator> s_All = new List<Animator>();
        private static bool s_Hooked;

        private RuntimeAnimatorController m_Controller;
        private bool m_ControllerSet;
        private readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        private readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
        private readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        private readonly HashSet<int> m_Triggers = new HashSet<int>();
        // The current state of layer 0 (0 is the controller's default state). Not copied by Instantiate
        // (a readonly field): a clone starts in the default state, as in Unity.
        private readonly StateInfo m_State = new StateInfo();

        public Animator()
        {
            if (!s_Hooked)
            {
                s_Hooked = true;
                EngineLoop.FrameUpdate += StepAll;
                EngineLoop.ResetAll += () => s_All.Clear();
            }
            s_All.Add(this);
        }

        // A stable hash of the name (FNV-1a): the same name always gives the same id.
        public static int StringToHash(string name)
        {
            if (name == null)
            {
                return 0;
            }
            unchecked
            {
                uint hash = 2166136261u;
                for (int i = 0; i < name.Length; i++)
                {
                    hash ^= name[i];
                    hash *= 16777619u;
                }
                return (int)hash;
            }
        }

        // An animator without a controller set gets a blank one (missing art); setting one starts it over.
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get
            {
                if (!m_ControllerSet)
                {
                    m_ControllerSet = true;
                    m_Controller = new RuntimeAnimatorController();
                }
                return m_Controller;
            }
            set
            {
                m_ControllerSet = true;
                if (!ReferenceEquals(m_Controller, value))
                {
                    m_Controller = value;
                    Rebind();
                }
            }
        }

        public float speed { get; set; } = 1f;

        public AnimatorUpdateMode updateMode { get; set; }

        public bool isInitialized
        {
            get { return runtimeAnimatorController != null && gameObject.activeInHierarchy; }
        }

        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
        }

        // The state graph is not known, so a trigger takes the animator to the state of the same name.
        public void SetTrigger(int id)
        {
            m_Triggers.Add(id);
            EnterState(id, 0f);
        }

        public void ResetTrigger(int id)
        {
            m_Triggers.Remove(id);
        }

        public void SetFloat(string name, float value)
        {
            SetFloat(StringToHash(name), value);
        }

        public void SetFloat(int id, float value)
        {
            m_Floats[id] = value;
        }

        public float GetFloat(int id)
        {
            float value;
            return m_Floats.TryGetValue(id, out value) ? value : 0f;
        }

        // Hash 0 keeps the current state and only sets its time, as in Unity. A time of -Infinity
        // starts a new state from 0 and leaves the current one where it is.
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            int target = stateNameHash == 0 ? m_State.hash : stateNameHash;
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (target != m_State.hash)
                {
                    EnterState(target, 0f);
                }
                return;
            }
            EnterState(target, normalizedTime);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(m_State.hash, m_State.normalizedTime, StateLength(), speed);
        }

        // Back to the default state with every parameter cleared.
        public void Rebind()
        {
            m_Floats.Clear();
            m_Ints.Clear();
            m_Bools.Clear();
            m_Triggers.Clear();
            m_State.hash = 0;
            m_State.normalizedTime = 0f;
        }

        // Steps the animator by hand: the state's time moves on and pending triggers are consumed.
        public void Update(float deltaTime)
        {
            Advance(deltaTime);
        }

        private sealed class StateInfo
        {
            public int hash;
            public float normalizedTime;
        }

        private void EnterState(int hash, float normalizedTime)
        {
            m_State.hash = hash;
            m_State.normalizedTime = normalizedTime;
        }

        private float StateLength()
        {
            RuntimeAnimatorController controller = runtimeAnimatorController;
            if (controller != null)
            {
                AnimationClip[] clips = controller.animationClips;
                if (clips != null && clips.Length > 0 && clips[0] != null && clips[0].length > 0f)
                {
                    return clips[0].length;
                }
            }
            return 1f;
        }

        private void Advance(float deltaTime)
        {
            m_Triggers.Clear();
            if (deltaTime != 0f && speed != 0f)
            {
                m_State.normalizedTime += deltaTime * speed / StateLength();
            }
        }

        // Each frame, after Update and before LateUpdate, as Unity evaluates animators.
        private static void StepAll()
        {
            for (int i = s_All.Count - 1; i >= 0; i--)
            {
                Animator animator = s_All[i];
                if (animator == null)
                {
                    s_All.RemoveAt(i);
                }
            }
            Animator[] snapshot = s_All.ToArray();
            for (int i = 0; i < snapshot.Length; i++)
            {
                Animator animator = snapshot[i];
                if (animator == null || !animator.isActiveAndEnabled)
                {
                    continue;
                }
                float dt = animator.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
                animator.Advance(dt);
            }
        }
    }
}
