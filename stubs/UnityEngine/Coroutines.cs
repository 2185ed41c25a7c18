// Stand-in for the engine's coroutine scheduler: resumes each routine after what it yielded (a frame, seconds, another routine, an operation).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Coroutines
    {
        private static readonly List<Coroutine> s_Running = new List<Coroutine>();

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            s_Running.Add(co);
            co.Step(false);
            if (co.m_Done)
            {
                s_Running.Remove(co);
            }
            return co;
        }

        public static void Tick(bool endOfFrame)
        {
            foreach (var co in s_Running.ToArray())
            {
                if (!co.m_Done && (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy))
                {
                    co.m_Done = true;
                }
                if (!co.m_Done)
                {
                    co.Step(endOfFrame);
                }
                if (co.m_Done)
                {
                    s_Running.Remove(co);
                }
            }
        }

        public static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && routine.m_Owner == owner)
            {
                routine.m_Done = true;
                s_Running.Remove(routine);
            }
        }

        public static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in s_Running.ToArray())
            {
                if (co.m_Owner == owner && co.m_Stack.Count > 0 && co.m_Root == routine)
                {
                    co.m_Done = true;
                    s_Running.Remove(co);
                }
            }
        }

        public static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in s_Running.ToArray())
            {
                if (co.m_Owner == (object)owner)
                {
                    co.m_Done = true;
                    s_Running.Remove(co);
                }
            }
        }

        public static void Clear()
        {
            s_Running.Clear();
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        private enum Wait { None, Frame, Seconds, Realtime, EndOfFrame, Custom, Routine, Operation }

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        private Wait m_Wait;
        private int m_WaitSetFrame;
        private float m_WaitUntil;
        private object m_WaitOn;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Root = routine;
            m_Stack.Push(routine);
        }

        private bool Ready(bool endOfFrame)
        {
            if (m_Wait == Wait.None)
            {
                return true;
            }
            if (m_Wait == Wait.EndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame || Time.frameCount <= m_WaitSetFrame)
            {
                return false;
            }
            switch (m_Wait)
            {
                case Wait.Seconds: return Time.time >= m_WaitUntil;
                case Wait.Realtime: return Time.realtimeSinceStartup >= m_WaitUntil;
                case Wait.Custom: return !((CustomYieldInstruction)m_WaitOn).keepWaiting;
                case Wait.Routine: return ((Coroutine)m_WaitOn).m_Done;
                case Wait.Operation: return ((AsyncOperation)m_WaitOn).isDone;
                default: return true;
            }
        }

        internal void Step(bool endOfFrame)
        {
            while (!m_Done)
            {
                if (!Ready(endOfFrame))
                {
                    return;
                }
                m_Wait = Wait.None;
                var top = m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex, m_Owner);
                    m_Done = true;
                    return;
                }
                if (!moved)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0)
                    {
                        m_Done = true;
                    }
                    continue;
                }
                var y = top.Current;
                m_WaitSetFrame = Time.frameCount;
                m_WaitOn = y;
                switch (y)
                {
                    case WaitForSeconds s:
                        m_Wait = Wait.Seconds;
                        m_WaitUntil = Time.time + s.m_Seconds;
                        break;
                    case WaitForSecondsRealtime r:
                        m_Wait = Wait.Realtime;
                        m_WaitUntil = Time.realtimeSinceStartup + r.waitTime;
                        break;
                    case WaitForEndOfFrame _:
                        m_Wait = Wait.EndOfFrame;
                        break;
                    case CustomYieldInstruction c:
                        if (!c.keepWaiting)
                        {
                            continue;
                        }
                        m_Wait = Wait.Custom;
                        break;
                    case Coroutine co:
                        m_Wait = co.m_Done ? Wait.Frame : Wait.Routine;
                        break;
                    case AsyncOperation op:
                        m_Wait = Wait.Operation;
                        break;
                    case IEnumerator nested:
                        m_Stack.Push(nested);
                        continue;
                    // WaitForFixedUpdate lands here too, so it resumes the routine on the next
                    // frame; Unity resumes it after the next physics step, which this stub never
                    // runs.
                    default:
                        m_Wait = Wait.Frame;
                        break;
                }
                return;
            }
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

        public object Current { get { return null; } }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float m_WaitUntil = -1f;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0f)
                {
                    m_WaitUntil = Time.realtimeSinceStartup + waitTime;
                }
                bool wait = Time.realtimeSinceStartup < m_WaitUntil;
                if (!wait)
                {
                    m_WaitUntil = -1f;
                }
                return wait;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }

        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;

        public WaitWhile(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }

        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    /// <summary>
    /// A piece of work that completes over the next frames; the frame loop steps it.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        private readonly Func<int, bool, bool> m_Step;
        private int m_Frames;
        private Action<AsyncOperation> m_Completed;

        internal AsyncOperation(Func<int, bool, bool> step)
        {
            m_Step = step;
            EngineLoop.AddOperation(this);
        }

        public bool isDone { get; private set; }

        public float progress { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;

        /// <summary>
        /// priority is stored but never read in this stub; Unity uses it to order pending
        /// asynchronous operations.
        /// </summary>
        public int priority { get; set; }

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone)
                {
                    value(this);
                }
                else
                {
                    m_Completed += value;
                }
            }
            remove { m_Completed -= value; }
        }

        internal bool Step()
        {
            if (isDone)
            {
                return true;
            }
            m_Frames++;
            if (!m_Step(m_Frames, allowSceneActivation))
            {
                // progress is made up from the frame count, not from real work: 0.45 after one
                // frame, then held at 0.9 until the step function reports completion, when it
                // becomes 1. In Unity it follows actual loading, and a scene held back by
                // allowSceneActivation stops at 0.9.
                progress = Mathf.Min(0.9f, m_Frames * 0.45f);
            }
            else
            {
                progress = 1f;
                isDone = true;
                m_Completed?.Invoke(this);
            }
            return isDone;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal ResourceRequest(Func<Object> load) : this(new Object[1], load)
        {
        }

        private ResourceRequest(Object[] slot, Func<Object> load) : base((frame, allow) =>
        {
            slot[0] = load();
            return true;
        })
        {
            m_Slot = slot;
        }

        private readonly Object[] m_Slot;

        /// <summary>
        /// Before the operation's first step, on the frame after the request, this gives null; in
        /// Unity, reading asset before the load finishes waits for it.
        /// </summary>
        public Object asset { get { return m_Slot[0]; } }
    }
}
