// Stand-in for the Unity engine (UnityEngine.dll): coroutines (yield null, WaitForSeconds, WWW, nested
// coroutines) and the Invoke timers of MonoBehaviour, run by the player loop after Update.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float m_WaitUntil;
        public WaitForSecondsRealtime(float time) { m_WaitUntil = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_WaitUntil; } }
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
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// isDone starts true and is never reset here, so progress only jumps from 0 to 1.
        /// allowSceneActivation is stored but ignored. In Unity, progress grows while a load runs,
        /// and setting allowSceneActivation to false holds a scene load at 0.9 until it is set back
        /// to true.
        /// </summary>
        internal bool m_isDone = true;
        public bool isDone { get { return m_isDone; } }
        public float progress { get { return m_isDone ? 1f : 0f; } }
        public bool allowSceneActivation { get; set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal string m_methodName;
        internal bool m_finished;
        // what the routine waits for
        internal int m_waitFrame = -1;
        internal float m_waitTime = -1f;
        internal object m_waitObject;

        internal Coroutine() { }
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> s_list = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine();
            co.m_owner = owner;
            co.m_routine = routine;
            co.m_methodName = methodName;
            s_list.Add(co);
            Step(co);
            return co;
        }

        private static void Finish(Coroutine co)
        {
            co.m_finished = true;
            s_list.Remove(co);
        }

        private static void Step(Coroutine co)
        {
            while (!co.m_finished)
            {
                bool more;
                try
                {
                    more = co.m_routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, co.m_owner);
                    more = false;
                }
                if (co.m_finished) return;
                if (!more)
                {
                    Finish(co);
                    return;
                }
                co.m_waitFrame = -1;
                co.m_waitTime = -1f;
                co.m_waitObject = null;
                object cur = co.m_routine.Current;
                if (cur is WaitForSeconds)
                {
                    co.m_waitTime = Time.time + ((WaitForSeconds)cur).m_Seconds;
                    return;
                }
                if (cur is IEnumerator && !(cur is CustomYieldInstruction))
                {
                    Coroutine child = Start(co.m_owner, (IEnumerator)cur, null);
                    if (child.m_finished) continue;
                    co.m_waitObject = child;
                    return;
                }
                if (cur is Coroutine || cur is WWW || cur is CustomYieldInstruction || cur is AsyncOperation)
                {
                    co.m_waitObject = cur;
                    if (IsReady(co)) continue;
                    return;
                }
                // null, WaitForEndOfFrame, WaitForFixedUpdate and anything else: the next frame
                co.m_waitFrame = Time.frameCount;
                return;
            }
        }

        private static bool IsReady(Coroutine co)
        {
            if (co.m_waitTime >= 0f) return Time.time >= co.m_waitTime;
            if (co.m_waitObject is Coroutine) return ((Coroutine)co.m_waitObject).m_finished;
            if (co.m_waitObject is WWW) return ((WWW)co.m_waitObject).isDone;
            if (co.m_waitObject is CustomYieldInstruction) return !((CustomYieldInstruction)co.m_waitObject).keepWaiting;
            if (co.m_waitObject is AsyncOperation) return ((AsyncOperation)co.m_waitObject).isDone;
            return Time.frameCount > co.m_waitFrame;
        }

        internal static void Pass()
        {
            foreach (Coroutine co in s_list.ToArray())
            {
                if (co.m_finished) continue;
                if (Object.IsNull(co.m_owner))
                {
                    Finish(co);
                    continue;
                }
                if (IsReady(co)) Step(co);
            }
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in s_list.ToArray())
                if (ReferenceEquals(co.m_owner, owner) && co.m_routine == routine) Finish(co);
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.m_owner, owner)) Finish(routine);
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in s_list.ToArray())
                if (ReferenceEquals(co.m_owner, owner) && co.m_methodName == methodName) Finish(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_list.ToArray())
                if (ReferenceEquals(co.m_owner, owner)) Finish(co);
        }

        internal static void Clear()
        {
            s_list.Clear();
        }
    }

    internal static class Timers
    {
        private class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float repeat;
            public bool cancelled;
        }

        private static readonly List<Timer> s_list = new List<Timer>();

        internal static void Add(MonoBehaviour owner, string method, float time, float repeat)
        {
            Timer t = new Timer();
            t.owner = owner;
            t.method = method;
            t.due = Time.time + Math.Max(0f, time);
            t.repeat = repeat;
            s_list.Add(t);
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            foreach (Timer t in s_list.ToArray())
            {
                if (!ReferenceEquals(t.owner, owner) || (method != null && t.method != method)) continue;
                t.cancelled = true;
                s_list.Remove(t);
            }
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (Timer t in s_list)
                if (ReferenceEquals(t.owner, owner) && (method == null || t.method == method)) return true;
            return false;
        }

        internal static void Pass()
        {
            foreach (Timer t in s_list.ToArray())
            {
                if (t.cancelled) continue;
                if (Object.IsNull(t.owner))
                {
                    s_list.Remove(t);
                    continue;
                }
                while (!t.cancelled && Time.time >= t.due)
                {
                    if (t.repeat > 0f) t.due += t.repeat;
                    else
                    {
                        t.cancelled = true;
                        s_list.Remove(t);
                    }
                    Runtime.CallMethod(t.owner, t.method, null, true);
                }
            }
        }

        internal static void Clear()
        {
            s_list.Clear();
        }
    }
}
