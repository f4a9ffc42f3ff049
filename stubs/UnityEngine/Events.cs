// Stand-in for the Unity engine (UnityEngine.dll): UnityEvent and UnityAction, the events UI components raise.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract class UnityEventBase
    {
        // listeners added from code: the engine doesn't serialize them, so a copy of the object starts without them
        [NonSerialized] internal List<Delegate> m_calls = new List<Delegate>();

        internal void Add(Delegate d)
        {
            if (m_calls == null) m_calls = new List<Delegate>();
            if (d != null) m_calls.Add(d);
        }

        internal void Remove(Delegate d)
        {
            if (m_calls == null) return;
            for (int i = m_calls.Count - 1; i >= 0; i--)
                if (Equals(m_calls[i], d))
                {
                    m_calls.RemoveAt(i);
                    return;
                }
        }

        internal Delegate[] Calls()
        {
            return m_calls == null ? new Delegate[0] : m_calls.ToArray();
        }

        public void RemoveAllListeners()
        {
            if (m_calls != null) m_calls.Clear();
        }

        /// <summary>
        /// Always 0 here, because listeners set in the Inspector are not kept. Unity counts those
        /// persistent listeners.
        /// </summary>
        public int GetPersistentEventCount() { return 0; }

        internal static void Run(Action call)
        {
            try
            {
                call();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }

        public void Invoke()
        {
            foreach (Delegate d in Calls()) Run(() => ((UnityAction)d)());
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Calls()) Run(() => ((UnityAction<T0>)d)(arg0));
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (Delegate d in Calls()) Run(() => ((UnityAction<T0, T1>)d)(arg0, arg1));
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) { Remove(call); }

        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            foreach (Delegate d in Calls()) Run(() => ((UnityAction<T0, T1, T2>)d)(arg0, arg1, arg2));
        }
    }
}
