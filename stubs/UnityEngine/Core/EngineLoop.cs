// The frame loop of the Unity stand-in (no Unity counterpart; it plays the Unity player's main loop): the player and the
// tests run frames through it. One frame: timed destroys, Start, fixed steps (FixedUpdate, FixedStep, WaitForFixedUpdate),
// Update, Invoke, coroutines, FrameUpdate, LateUpdate, WaitForEndOfFrame, end-of-frame destroys, pending scene loads.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameDeltaTime = 1f / 60f;

        static float s_FixedAccumulator;
        static bool s_QuitLogged;

        // Raised once per fixed step, after the MonoBehaviours' FixedUpdate (Physics2D steps here).
        public static event Action FixedStep;

        // Raised each frame after Update (and Invoke and coroutines) and before LateUpdate (tweens, animators).
        public static event Action FrameUpdate;

        // Raised by Reset(), for static state kept by other stand-ins.
        public static event Action ResetAll;

        // True while a frame runs.
        public static bool InFrame { get; private set; }

        // Set by Application.Quit(): no more frames run until Reset().
        public static bool QuitRequested { get; internal set; }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n && !QuitRequested; i++)
            {
                Step();
            }
        }

        public static void Step()
        {
            if (QuitRequested)
            {
                if (!s_QuitLogged)
                {
                    s_QuitLogged = true;
                    Debug.Log("The application has quit; no frame runs.");
                }
                return;
            }
            if (InFrame)
            {
                throw new InvalidOperationException("EngineLoop.Step called from inside a frame.");
            }
            InFrame = true;
            try
            {
                Time.BeginFrame(FrameDeltaTime);
                Lifecycle.ProcessTimedDestroys();
                Lifecycle.ProcessDestroyQueue();
                Lifecycle.RunStarts();

                s_FixedAccumulator += Time.s_DeltaTime;
                while (s_FixedAccumulator >= Time.s_FixedDeltaTime)
                {
                    s_FixedAccumulator -= Time.s_FixedDeltaTime;
                    Time.s_FixedTime += Time.s_FixedDeltaTime;
                    Time.s_InFixedStep = true;
                    try
                    {
                        Lifecycle.RunFixedUpdate();
                        Raise(FixedStep);
                        CoroutineRunner.Run(CoroutineRunner.Phase.FixedUpdate);
                    }
                    finally
                    {
                        Time.s_InFixedStep = false;
                    }
                    Lifecycle.ProcessDestroyQueue();
                }

                Lifecycle.RunUpdate();
                Lifecycle.ProcessDestroyQueue();
                Invoker.Run();
                CoroutineRunner.Run(CoroutineRunner.Phase.Update);
                Lifecycle.ProcessDestroyQueue();
                Raise(FrameUpdate);
                Lifecycle.ProcessDestroyQueue();
                Lifecycle.RunLateUpdate();
                Lifecycle.ProcessDestroyQueue();
                CoroutineRunner.Run(CoroutineRunner.Phase.EndOfFrame);
                Lifecycle.ProcessDestroyQueue();
                SceneManager.ProcessPendingLoads();
                PlayerPrefs.FlushIfDirty();
            }
            finally
            {
                InFrame = false;
            }
        }

        static void Raise(Action action)
        {
            if (action == null)
            {
                return;
            }
            foreach (Action handler in action.GetInvocationList())
            {
                try
                {
                    handler();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // Destroys every object, unloads the scenes (the scene table stays), resets Time, the asset caches and the
        // quit flag, rereads PlayerPrefs, then raises ResetAll.
        public static void Reset()
        {
            PlayerPrefs.FlushIfDirty();
            InFrame = false;
            Lifecycle.DestroyAll();
            CoroutineRunner.Clear();
            Invoker.Clear();
            SceneManager.ResetScenes();
            Time.Reset();
            s_FixedAccumulator = 0f;
            QuitRequested = false;
            s_QuitLogged = false;
            Resources.ResetCache();
            AssetBundle.ResetAll();
            Caching.ClearCache();
            PlayerPrefs.Reload();
            Raise(ResetAll);
        }

        // The loaded scene, its live objects as a tree, and the texts shown: every active, enabled component with a
        // public string property "text" (UI Text and the like).
        public static string DescribeScene()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("scene: ").Append(SceneManager.GetActiveScene().name ?? "(none)").Append('\n');
            List<string> texts = new List<string>();
            foreach (GameObject go in Lifecycle.LiveGameObjects())
            {
                if (go.m_Transform.m_Parent == null)
                {
                    Describe(go, 1, sb, texts);
                }
            }
            foreach (string text in texts)
            {
                sb.Append("text: ").Append(text).Append('\n');
            }
            return sb.ToString();
        }

        static void Describe(GameObject go, int depth, StringBuilder sb, List<string> texts)
        {
            sb.Append(' ', depth * 2).Append(go.name);
            if (!go.m_ActiveSelf)
            {
                sb.Append(" (inactive)");
            }
            if (go.m_SceneHandle == SceneManager.DontDestroyOnLoadHandle && go.m_Transform.m_Parent == null)
            {
                sb.Append(" (DontDestroyOnLoad)");
            }
            List<string> names = new List<string>();
            foreach (Component c in go.m_Components)
            {
                if (!(c is Transform))
                {
                    names.Add(c.GetType().Name);
                }
                if (go.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled))
                {
                    PropertyInfo p = c.GetType().GetProperty("text", BindingFlags.Public | BindingFlags.Instance, null, typeof(string), Type.EmptyTypes, null);
                    if (p != null && p.CanRead)
                    {
                        string value = p.GetValue(c) as string;
                        if (!string.IsNullOrEmpty(value))
                        {
                            texts.Add(value);
                        }
                    }
                }
            }
            if (names.Count > 0)
            {
                sb.Append(" [").Append(string.Join(", ", names)).Append(']');
            }
            sb.Append('\n');
            foreach (Transform child in go.m_Transform.m_Children)
            {
                Describe(child.m_GameObject, depth + 1, sb, texts);
            }
        }
    }
}
