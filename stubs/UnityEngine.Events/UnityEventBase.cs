// Stands in for the engine's UnityEventBase: the calls the editor wired to the event (serialized) and the listeners added at run time.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        // Listeners added in code are not serialized: a copy made by Instantiate starts without them.
        [NonSerialized]
        private readonly List<Delegate> m_Calls = new List<Delegate>();

        // The calls the editor wired to the event (a layout line `Path += Target.Method`): serialized, so a copy keeps them,
        // pointed at the copy's objects.
        [SerializeField]
        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        [Serializable]
        private class PersistentCall
        {
            [SerializeField]
            public Object m_Target;
            [SerializeField]
            public string m_MethodName;
            // The constant argument the editor gave the call (an int, float, string or bool, as text), or null for none.
            [SerializeField]
            public string m_Argument;
        }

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

        internal void AddPersistentCall(Object target, string methodName, string argument = null)
        {
            m_PersistentCalls.Add(new PersistentCall { m_Target = target, m_MethodName = methodName, m_Argument = argument });
        }

        /// <summary>
        /// The wired methods, without arguments or with their constant one, called before the listeners added in code as in
        /// the engine; one whose target has been destroyed is skipped.
        /// </summary>
        protected UnityAction[] PreparePersistentInvoke()
        {
            var calls = new List<UnityAction>();
            foreach (var call in m_PersistentCalls)
            {
                if (call.m_Target == null)
                {
                    continue;
                }
                if (call.m_Argument == null)
                {
                    var method = call.m_Target.GetType().GetMethod(call.m_MethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                    calls.Add((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), call.m_Target, method));
                    continue;
                }
                calls.Add(WithArgument(call.m_Target, call.m_MethodName, call.m_Argument));
            }
            return calls.ToArray();
        }

        /// <summary>The method of that name taking one int, float, string or bool, called with the argument read as that type.</summary>
        private static UnityAction WithArgument(Object target, string methodName, string argument)
        {
            foreach (var type in new[] { typeof(int), typeof(float), typeof(string), typeof(bool) })
            {
                var method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { type }, null);
                if (method != null)
                {
                    var value = Convert.ChangeType(argument, type, System.Globalization.CultureInfo.InvariantCulture);
                    return () =>
                    {
                        try
                        {
                            method.Invoke(target, new[] { value });
                        }
                        catch (TargetInvocationException e)
                        {
                            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                        }
                    };
                }
            }
            throw new MissingMethodException(target.GetType().Name, methodName);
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
