// Stand-in for Unity's coroutines and yield instructions (Unity engine): Coroutine, WaitForSeconds (scaled time),
// WaitForEndOfFrame, WaitForFixedUpdate, CustomYieldInstruction, AsyncOperation;
// and the scheduler that resumes them from the frame loop, plus Invoke/InvokeRepeating.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            None,
            NextFrame,
            Seconds,
            Condition,
            EndOfFrame,
            FixedUpdate,
            OtherCoroutine
        }

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        internal readonly string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal Wait m_Wait;
        internal int m_YieldFrame;
        internal int m_YieldPhase;
        internal float m_ResumeAt;
        internal Func<bool> m_Ready;
        internal Coroutine m_WaitingOn;
        internal List<Coroutine> m_Waiters;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_Root = routine;
            m_MethodName = methodName;
            m_Stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        bool m_IsDone;
        Action<AsyncOperation> m_Completed;

        public AsyncOperation()
        {
            allowSceneActivation = true;
        }

        public bool isDone
        {
            get { return m_IsDone; }
        }

        public bool allowSceneActivation { get; set; }

        /// <summary>
        /// The value is ignored in this stub, which keeps no progress, unlike Unity's
        /// AsyncOperation.progress.
        /// </summary>
        internal void SetProgress(float value)
        {
        }

        internal void Complete()
        {
            if (m_IsDone)
            {
                return;
            }
            m_IsDone = true;
            Action<AsyncOperation> handlers = m_Completed;
            m_Completed = null;
            if (handlers != null)
            {
                try
                {
                    handlers(this);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    // Runs coroutines: each StartCoroutine runs to its first yield at once; the frame loop resumes them.
    internal static class CoroutineRunner
    {
        internal enum Phase
        {
            Update,
            EndOfFrame,
            FixedUpdate
        }

        static readonly List<Coroutine> s_Running = new List<Coroutine>();
        static int s_PhaseId;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            GameObject go = owner.m_GameObject;
            if (owner.m_Destroyed || go == null || !go.IsLive || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine, methodName);
            owner.m_Coroutines.Add(c);
            s_Running.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, c.m_Owner);
                    Finish(c);
                    return;
                }
                if (c.m_Done)
                {
                    return;
                }
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0)
                    {
                        Finish(c);
                        return;
                    }
                    continue;
                }
                if (Suspend(c, top.Current))
                {
                    return;
                }
            }
        }

        // Sets what the coroutine waits for; false when it goes on at once (a nested routine, a finished wait).
        static bool Suspend(Coroutine c, object yielded)
        {
            c.m_YieldFrame = Time.frameCount;
            c.m_YieldPhase = s_PhaseId;
            c.m_Ready = null;
            c.m_WaitingOn = null;
            if (yielded == null)
            {
                c.m_Wait = Coroutine.Wait.NextFrame;
                return true;
            }
            WaitForSeconds seconds = yielded as WaitForSeconds;
            if (seconds != null)
            {
                c.m_Wait = Coroutine.Wait.Seconds;
                c.m_ResumeAt = Time.time + seconds.m_Seconds;
                return true;
            }
            if (yielded is WaitForEndOfFrame)
            {
                c.m_Wait = Coroutine.Wait.EndOfFrame;
                return true;
            }
            if (yielded is WaitForFixedUpdate)
            {
                c.m_Wait = Coroutine.Wait.FixedUpdate;
                return true;
            }
            Coroutine other = yielded as Coroutine;
            if (other != null)
            {
                if (other.m_Done)
                {
                    c.m_Wait = Coroutine.Wait.NextFrame;
                    return true;
                }
                c.m_Wait = Coroutine.Wait.OtherCoroutine;
                c.m_WaitingOn = other;
                if (other.m_Waiters == null)
                {
                    other.m_Waiters = new List<Coroutine>();
                }
                other.m_Waiters.Add(c);
                return true;
            }
            AsyncOperation operation = yielded as AsyncOperation;
            if (operation != null)
            {
                c.m_Wait = Coroutine.Wait.Condition;
                c.m_Ready = () => operation.isDone;
                return true;
            }
            CustomYieldInstruction custom = yielded as CustomYieldInstruction;
            if (custom != null)
            {
                if (!custom.keepWaiting)
                {
                    return false;
                }
                c.m_Wait = Coroutine.Wait.Condition;
                c.m_Ready = () => !custom.keepWaiting;
                return true;
            }
            IEnumerator nested = yielded as IEnumerator;
            if (nested != null)
            {
                c.m_Stack.Push(nested);
                return false;
            }
            c.m_Wait = Coroutine.Wait.NextFrame;
            return true;
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            c.m_Owner.m_Coroutines.Remove(c);
            if (c.m_Waiters != null)
            {
                foreach (Coroutine waiter in c.m_Waiters.ToArray())
                {
                    if (!waiter.m_Done && waiter.m_Wait == Coroutine.Wait.OtherCoroutine && ReferenceEquals(waiter.m_WaitingOn, c))
                    {
                        waiter.m_Wait = Coroutine.Wait.None;
                        waiter.m_WaitingOn = null;
                        Advance(waiter);
                    }
                }
                c.m_Waiters = null;
            }
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in owner.m_Coroutines.ToArray())
            {
                if (which(c))
                {
                    c.m_Done = true;
                    owner.m_Coroutines.Remove(c);
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            if (owner.m_Coroutines.Count > 0)
            {
                Stop(owner, c => true);
            }
        }

        internal static void Run(Phase phase)
        {
            if (s_Running.Count == 0)
            {
                return;
            }
            int frame = Time.frameCount;
            int phaseId = ++s_PhaseId;
            foreach (Coroutine c in s_Running.ToArray())
            {
                if (c.m_Done || c.m_YieldPhase == phaseId)
                {
                    continue;
                }
                bool ready = false;
                switch (c.m_Wait)
                {
                    case Coroutine.Wait.NextFrame:
                        ready = phase == Phase.Update && c.m_YieldFrame < frame;
                        break;
                    case Coroutine.Wait.Seconds:
                        ready = phase == Phase.Update && c.m_YieldFrame < frame && Time.time >= c.m_ResumeAt;
                        break;
                    case Coroutine.Wait.Condition:
                        ready = phase == Phase.Update && c.m_YieldFrame < frame && Check(c);
                        break;
                    case Coroutine.Wait.EndOfFrame:
                        ready = phase == Phase.EndOfFrame;
                        break;
                    case Coroutine.Wait.FixedUpdate:
                        ready = phase == Phase.FixedUpdate;
                        break;
                }
                if (ready && !c.m_Done)
                {
                    c.m_Wait = Coroutine.Wait.None;
                    Advance(c);
                }
            }
            s_Running.RemoveAll(c => c.m_Done);
        }

        static bool Check(Coroutine c)
        {
            try
            {
                return c.m_Ready == null || c.m_Ready();
            }
            catch (Exception e)
            {
                Debug.LogException(e, c.m_Owner);
                Finish(c);
                return false;
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine c in s_Running)
            {
                c.m_Done = true;
            }
            s_Running.Clear();
        }
    }

    // Invoke / InvokeRepeating: a method of the behaviour called by name after a delay in scaled time.
    internal static class Invoker
    {
        sealed class Entry
        {
            public MonoBehaviour Owner;
            public string Name;
            public MethodInfo Method;
            public float Time;
            public float Rate;
            public bool Repeating;
            public bool Done;
        }

        static readonly List<Entry> s_Entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string methodName, float time, float repeatRate, bool repeating)
        {
            MethodInfo method = owner.Messages.Find(methodName, 0, false);
            if (method == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            Entry e = new Entry();
            e.Owner = owner;
            e.Name = methodName;
            e.Method = method;
            e.Time = UnityEngine.Time.time + time;
            e.Rate = repeatRate;
            e.Repeating = repeating && repeatRate > 0f;
            s_Entries.Add(e);
        }

        internal static void Cancel(MonoBehaviour owner, string methodName)
        {
            foreach (Entry e in s_Entries)
            {
                if (ReferenceEquals(e.Owner, owner) && (methodName == null || e.Name == methodName))
                {
                    e.Done = true;
                }
            }
        }

        internal static void Run()
        {
            if (s_Entries.Count == 0)
            {
                return;
            }
            float now = UnityEngine.Time.time;
            foreach (Entry e in s_Entries.ToArray())
            {
                if (e.Done)
                {
                    continue;
                }
                if (e.Owner.m_Destroyed)
                {
                    e.Done = true;
                    continue;
                }
                if (now < e.Time)
                {
                    continue;
                }
                if (!e.Repeating)
                {
                    e.Done = true;
                    Lifecycle.Call(e.Owner, e.Method, null);
                    continue;
                }
                for (int n = 0; n < 100 && !e.Done && !e.Owner.m_Destroyed && now >= e.Time; n++)
                {
                    e.Time += e.Rate;
                    Lifecycle.Call(e.Owner, e.Method, null);
                }
            }
            s_Entries.RemoveAll(e => e.Done);
        }

        internal static void Clear()
        {
            s_Entries.Clear();
        }
    }
}
