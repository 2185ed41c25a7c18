// Stands in for the engine's UnityEventBase: the list of listeners added at run time that every UnityEvent keeps.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        // Listeners added in code are not serialized: a copy made by Instantiate starts without them.
        [NonSerialized]
        private readonly List<Delegate> m_Calls = new List<Delegate>();

        protected UnityEventBase()
        {
        }

        /// <summary>Removes every listener added in code.</summary>
        public void RemoveAllListeners()
        {
            m_Calls.Clear();
        }

        protected void AddCall(Delegate call)
        {
            if (call == null)
            {
                return;
            }
            m_Calls.Add(call);
        }

        /// <summary>Removes every registration of the same method on the same target.</summary>
        protected void RemoveCall(Delegate call)
        {
            if (call == null)
            {
                return;
            }
            m_Calls.RemoveAll(existing => existing.Equals(call));
        }

        /// <summary>
        /// A copy of the listeners as they stand when an Invoke starts, so listeners added or removed
        /// by a listener take effect from the next Invoke on.
        /// </summary>
        protected Delegate[] PrepareInvoke()
        {
            return m_Calls.Count == 0 ? Array.Empty<Delegate>() : m_Calls.ToArray();
        }

        /// <summary>
        /// A listener whose target is an engine object that has been destroyed is skipped, as the
        /// engine does; static methods and plain objects are always called.
        /// </summary>
        protected static bool AllowInvoke(Delegate call)
        {
            object target = call.Target;
            if (target == null)
            {
                return true;
            }
            Object engineObject = target as Object;
            if (!ReferenceEquals(engineObject, null))
            {
                return engineObject != null;
            }
            return true;
        }
    }
}
