// Stands in for the engine's one-argument UnityEvent<T0>, as used by the value-changed events of toggles, sliders and scroll views.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public UnityEvent()
        {
        }

        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveCall(call);
        }

        /// <summary>
        /// Calls the wired methods (with their own constant argument or none), then every listener in turn with the argument;
        /// a listener's exception leaves Invoke as in the engine.
        /// </summary>
        public void Invoke(T0 arg0)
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
                    ((UnityAction<T0>)calls[i])(arg0);
                }
            }
        }
    }
}
