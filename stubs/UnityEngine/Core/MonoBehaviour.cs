// Stand-in for UnityEngine.MonoBehaviour (Unity engine): the game's script base; coroutines, Invoke/InvokeRepeating
// and the messages (Awake, Start, Update, ...) that the frame loop sends by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            return CoroutineRunner.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = Messages.Find(methodName, value != null ? 1 : 0, true);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = method.GetParameters().Length == 1 ? new object[] { value } : new object[0];
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e, this);
                return null;
            }
            if (routine == null)
            {
                return null;
            }
            return CoroutineRunner.Start(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            CoroutineRunner.Stop(this, c => ReferenceEquals(c.m_Root, routine));
        }

        public void StopCoroutine(Coroutine routine)
        {
            CoroutineRunner.Stop(this, c => ReferenceEquals(c, routine));
        }

        public void StopCoroutine(string methodName)
        {
            CoroutineRunner.Stop(this, c => c.m_MethodName == methodName);
        }

        public void StopAllCoroutines()
        {
            CoroutineRunner.Stop(this, c => true);
        }

        public void Invoke(string methodName, float time)
        {
            Invoker.Add(this, methodName, time, 0f, false);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 0.00001f && repeatRate != 0f)
            {
                throw new UnityException("Invoke repeat rate has to be larger than 0.00001F)");
            }
            Invoker.Add(this, methodName, time, repeatRate, true);
        }

        /// <summary>
        /// Unity's MonoBehaviour also has IsInvoking, which this stub lacks.
        /// </summary>
        public void CancelInvoke()
        {
            Invoker.Cancel(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Invoker.Cancel(this, methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
