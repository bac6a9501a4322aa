// Stand-in for UnityEngine.MonoBehaviour: coroutines (started, stopped by name, instance or handle) and print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal List<Coroutine> m_coroutines = new List<Coroutine>();

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return Coroutine.Finished(); }
            return Scheduler.StartChecked(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.FindByName(GetType(), methodName, value);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return Coroutine.Finished();
            }
            if (!m_go.Live)
            {
                Scheduler.LogInactive(this, methodName);
                return Coroutine.Finished();
            }
            object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
            IEnumerator e = (IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            return Scheduler.StartChecked(this, e, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in m_coroutines.ToArray())
                if (c.m_methodName == methodName) Scheduler.Stop(c);
        }

        // Only a routine started with this same enumerator instance stops; a fresh instance does nothing.
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in m_coroutines.ToArray())
                if (ReferenceEquals(c.m_routine, routine)) Scheduler.Stop(c);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_coroutines.ToArray()) Scheduler.Stop(c);
        }
    }
}
