// Stand-in for the engine's player loop: the host's handle to run frames, scenes and start-up methods, and the bookkeeping behind objects and their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// What the engine does between the game's scripts: the host (example/ or a test) registers the scenes'
    /// root components, runs the start-up methods, loads the first scene and runs frames.
    /// </summary>
    public static class EngineLoop
    {
        private class InvokeEntry
        {
            public MonoBehaviour Target;
            public string Method;
            public float Time;
            public float Repeat;
        }

        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        private static readonly List<(Object obj, float time)> s_PendingDestroy = new List<(Object, float)>();
        private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        private static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();
        internal static readonly List<(string name, Type[] roots)> s_Scenes = new List<(string, Type[])>();
        private static string s_PendingScene;

        /// <summary>True once Application.Quit was called.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Names a scene and the components of its root objects, one root object each.</summary>
        public static void RegisterScene(string name, params Type[] rootComponents)
        {
            s_Scenes.RemoveAll(s => s.name == name);
            s_Scenes.Add((name, rootComponents));
        }

        /// <summary>Calls the static methods marked [RuntimeInitializeOnLoadMethod] of the given load type.</summary>
        public static void RunInitializeOnLoadMethods(Assembly assembly, RuntimeInitializeLoadType loadType)
        {
            foreach (var type in assembly.GetTypes())
            {
                foreach (var m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var attr = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                    if (attr != null && attr.loadType == loadType && m.GetParameters().Length == 0)
                    {
                        SafeInvoke(null, m, null);
                    }
                }
            }
        }

        /// <summary>Loads a scene at once (the host's first scene).</summary>
        public static void LoadSceneNow(string name)
        {
            int index = s_Scenes.FindIndex(s => s.name == name);
            if (index < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (var go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroyOnLoad)
                {
                    DestroyNow(go);
                }
            }
            SceneManager.s_ActiveScene = new Scene(name, index);
            var roots = new List<GameObject>();
            foreach (var type in s_Scenes[index].roots)
            {
                var go = new GameObject(type.Name);
                go.m_ActiveSelf = false;
                go.AddComponent(type, true, 0);
                roots.Add(go);
            }
            // The roots are laid out once all exist: a wired call may go to another root of the scene.
            for (int i = 0; i < roots.Count; i++)
            {
                PrefabLayout.ApplySceneRoot(roots[i], name, s_Scenes[index].roots[i], roots);
            }
            foreach (var go in roots)
            {
                go.SetActive(true);
            }
            // Only sceneLoaded is raised; Unity also raises sceneUnloaded for the scene it
            // replaced and activeSceneChanged.
            SceneManager.RaiseSceneLoaded(SceneManager.s_ActiveScene, LoadSceneMode.Single);
        }

        internal static void RequestScene(string name)
        {
            s_PendingScene = name;
        }

        internal static void AddOperation(AsyncOperation op)
        {
            s_Operations.Add(op);
        }

        /// <summary>What the screen draws of an active object: not what an animator has hidden (its "IsVisible" false), nor the
        /// content of a closed accordion section (the children of an element that is not on).</summary>
        public static bool IsDrawn(GameObject go)
        {
            var animator = go.GetComponent<Animator>();
            var section = go.transform.parent == null ? null : go.transform.parent.GetComponent<UI.Extensions.AccordionElement>();
            return (animator == null || !animator.HidesItsObject) && (section == null || section.isOn);
        }

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Frame(float dt)
        {
            Time.Advance(dt);
            if (s_PendingScene != null)
            {
                var scene = s_PendingScene;
                s_PendingScene = null;
                LoadSceneNow(scene);
            }

            var behaviours = s_Behaviours.ToArray();
            foreach (var b in behaviours)
            {
                if (!b.m_Destroyed && b.m_Awoken && !b.m_Started && b.isActiveAndEnabled)
                {
                    b.m_Started = true;
                    CallMessage(b, "Start");
                }
            }
            // Only Start, Update and LateUpdate are sent each frame; there is no FixedUpdate,
            // OnGUI or rendering step, all of which Unity runs.
            foreach (var b in behaviours)
            {
                if (b.m_Started && b.isActiveAndEnabled)
                {
                    CallMessage(b, "Update");
                }
            }
            RunInvokes();
            Coroutines.Tick(false);
            foreach (var op in s_Operations.ToArray())
            {
                if (op.Step())
                {
                    s_Operations.Remove(op);
                }
            }
            foreach (var b in behaviours)
            {
                if (b.m_Started && b.isActiveAndEnabled)
                {
                    CallMessage(b, "LateUpdate");
                }
            }
            Coroutines.Tick(true);
            ProcessDestroys();
            Input.EndFrame();
            Rewired.ReInput.EndFrame();
        }

        /// <summary>Runs frames at the given rate for the given seconds of real time.</summary>
        public static void Run(float seconds, int framesPerSecond = 60)
        {
            int frames = Mathf.CeilToInt(seconds * framesPerSecond);
            // Once Application.Quit is called, the loop only stops running frames and sends no
            // OnApplicationQuit; Unity sends that message to every object before quitting.
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Frame(1f / framesPerSecond);
            }
        }

        /// <summary>Destroys every object, forgets pending work and resets the clock (for tests).</summary>
        public static void Reset()
        {
            foreach (var go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_PendingDestroy.Clear();
            s_Invokes.Clear();
            s_Operations.Clear();
            Coroutines.Clear();
            s_PendingScene = null;
            SceneManager.s_ActiveScene = default(Scene);
            QuitRequested = false;
            Time.Reset();
        }

        internal static void Register(GameObject go)
        {
            if (!go.m_IsAsset)
            {
                s_Objects.Add(go);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.m_IsAsset)
            {
                return;
            }
            if (c is Behaviour b)
            {
                s_Behaviours.Add(b);
            }
            if (c.gameObject.activeInHierarchy)
            {
                Activate(c);
            }
        }

        internal static void RegisterClone(GameObject go)
        {
            s_Objects.Add(go);
            foreach (var c in go.m_Components)
            {
                if (c is Behaviour b)
                {
                    s_Behaviours.Add(b);
                }
            }
        }

        internal static IEnumerable<Object> FindLive(Type type, bool includeInactive)
        {
            foreach (var go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || (!includeInactive && !go.activeInHierarchy))
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                    continue;
                }
                foreach (var c in go.m_Components.ToArray())
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        private static void Activate(Component c)
        {
            if (!(c is Behaviour b) || b.m_Destroyed)
            {
                return;
            }
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                CallMessage(b, "Awake");
            }
            if (b.enabled && !b.m_EnabledCalled && !b.m_Destroyed && b.gameObject.activeInHierarchy)
            {
                b.m_EnabledCalled = true;
                CallMessage(b, "OnEnable");
            }
        }

        private static void Deactivate(Component c)
        {
            if (c is Behaviour b && b.m_EnabledCalled)
            {
                b.m_EnabledCalled = false;
                CallMessage(b, "OnDisable");
            }
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
            }
        }

        internal static void RefreshEnabledState(Behaviour b)
        {
            if (b.gameObject == null || b.gameObject.m_IsAsset || b.m_Destroyed)
            {
                return;
            }
            if (b.enabled && b.gameObject.activeInHierarchy)
            {
                Activate(b);
            }
            else if (!b.enabled && b.m_EnabledCalled)
            {
                b.m_EnabledCalled = false;
                CallMessage(b, "OnDisable");
            }
        }

        internal static void HierarchyActivationChanged(GameObject go, bool before)
        {
            if (go.m_IsAsset)
            {
                return;
            }
            bool after = go.activeInHierarchy;
            if (before == after)
            {
                return;
            }
            if (after)
            {
                ActivateTree(go);
            }
            else
            {
                DeactivateTree(go);
            }
        }

        private static void ActivateTree(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (var c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                Activate(c);
            }
            foreach (var child in go.transform.m_Children.ToArray())
            {
                ActivateTree(child.gameObject);
            }
        }

        private static void DeactivateTree(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                Deactivate(c);
            }
            foreach (var child in go.transform.m_Children.ToArray())
            {
                DeactivateTree(child.gameObject);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_PendingDestroy.Add((obj, Time.time + t));
        }

        private static void ProcessDestroys()
        {
            foreach (var entry in s_PendingDestroy.ToArray())
            {
                if (entry.time <= Time.time)
                {
                    s_PendingDestroy.Remove(entry);
                    if (entry.obj)
                    {
                        DestroyNow(entry.obj);
                    }
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    DeactivateTree(go);
                }
                DestroyTree(go);
                go.transform.m_Parent?.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the game object instead.");
            }
            else if (obj is Component c)
            {
                Deactivate(c);
                DestroyComponent(c);
                c.gameObject.RemoveComponent(c);
            }
            else
            {
                if (obj is ScriptableObject)
                {
                    var m = MessageCache.Find(obj.GetType(), "OnDestroy", 0);
                    if (m != null)
                    {
                        SafeInvoke(obj, m, null);
                    }
                }
                obj.m_Destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (var child in go.transform.m_Children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            foreach (var c in go.m_Components.ToArray())
            {
                DestroyComponent(c);
            }
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        private static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.m_Awoken)
                {
                    CallMessage(b, "OnDestroy");
                }
                s_Behaviours.Remove(b);
            }
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                CancelInvoke(mb, null);
            }
            c.m_Destroyed = true;
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { Target = target, Method = method, Time = Time.time + delay, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            s_Invokes.RemoveAll(e => e.Target == (object)target && (method == null || e.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return s_Invokes.Any(e => e.Target == (object)target && e.Method == method);
        }

        private static void RunInvokes()
        {
            foreach (var e in s_Invokes.ToArray())
            {
                if (e.Target.m_Destroyed)
                {
                    s_Invokes.Remove(e);
                    continue;
                }
                if (e.Time > Time.time)
                {
                    continue;
                }
                if (e.Repeat > 0f)
                {
                    e.Time += e.Repeat;
                }
                else
                {
                    s_Invokes.Remove(e);
                }
                var m = MessageCache.Find(e.Target.GetType(), e.Method, 0);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.Target.GetType().Name + "." + e.Method + " couldn't be called.");
                    continue;
                }
                SafeInvoke(e.Target, m, null);
            }
        }

        internal static void CallMessage(Object target, string message)
        {
            var m = MessageCache.Find(target.GetType(), message, 0);
            if (m == null)
            {
                return;
            }
            var result = SafeInvoke(target, m, null);
            // Any message whose method returns an IEnumerator is started as a coroutine here,
            // Awake included; Unity does not run Awake as a coroutine.
            if (result is IEnumerator routine && target is MonoBehaviour mb && !mb.m_Destroyed)
            {
                Coroutines.Start(mb, routine);
            }
        }

        internal static object SafeInvoke(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException ?? ex, target as Object);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex, target as Object);
            }
            return null;
        }
    }

    internal static class MessageCache
    {
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();

        public static MethodInfo Find(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            if (!s_Cache.TryGetValue(key, out var method))
            {
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == paramCount && !m.IsGenericMethodDefinition);
                    if (method != null)
                    {
                        break;
                    }
                }
                s_Cache[key] = method;
            }
            return method;
        }
    }
}
