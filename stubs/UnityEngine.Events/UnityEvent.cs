// Stands in for the engine's UnityEvent: a zero-argument event whose Invoke calls its listeners in the order they were added.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public UnityEvent()
        {
        }

        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        /// <summary>
        /// Calls the wired methods, then every listener in turn. As in the engine, an exception thrown by a listener is not
        /// caught here: it leaves Invoke and is logged by whatever dispatched the event (the event
        /// system or the frame loop).
        /// </summary>
        public void Invoke()
        {
            foreach (var call in PreparePersistentInvoke())
            {
                call();
            }
            Delegate[] calls = PrepareInvoke();
            for (int i = 0; i < calls.Length; i++)
            {
                if (AllowInvoke(calls[i]))
                {
                    ((UnityAction)calls[i])();
                }
            }
        }
    }
}
