// Stand-in for UnityEngine.GameObject: an object of the scene holding a transform and components, active or not.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        [SerializeField]
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroyOnLoad;
        internal bool m_IsAsset;
        private Transform m_Transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            m_IsAsset = isAsset;
            // Every object here gets a RectTransform as its transform, unlike Unity, where a new
            // GameObject gets a plain Transform.
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            EngineLoop.Register(this);
        }

        public Transform transform { get { return m_Transform; } }

        public GameObject gameObject { get { return this; } }

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool isStatic { get; set; }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || m_IsAsset || !m_ActiveSelf)
                {
                    return false;
                }
                var parent = m_Transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            EngineLoop.HierarchyActivationChanged(this, before);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return AddComponent(componentType, false, 0);
        }

        internal Component AddComponent(Type componentType, bool fillReferences, int depth)
        {
            if (componentType == typeof(Transform) || componentType == typeof(RectTransform))
            {
                return m_Transform;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && GetComponent(t) == null && !t.IsAbstract)
                    {
                        AddComponent(t, fillReferences, depth);
                    }
                }
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            SerializedFields.FillDefaults(c, fillReferences, depth);
            if (fillReferences && c is AudioSource source)
            {
                // A laid-out source holds its clip: a blank placeholder, as art is never shipped.
                source.clip = new AudioClip();
            }
            EngineLoop.ComponentAdded(c);
            return c;
        }

        internal void AddComponentRaw(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
        }

        internal void RemoveComponent(Component c)
        {
            m_Components.Remove(c);
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_Components)
            {
                if (c is T t && !c.m_Destroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (var c in m_Components)
            {
                if (c.GetType().Name == type && !c.m_Destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_Components)
            {
                if (c is T t && !c.m_Destroyed)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.Count > 0 ? list[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            if (!includeInactive && !activeInHierarchy && !m_IsAsset)
            {
                return;
            }
            if (!includeInactive && m_IsAsset && !m_ActiveSelf)
            {
                return;
            }
            foreach (var c in m_Components)
            {
                if (c is T t && !c.m_Destroyed)
                {
                    result.Add(t);
                }
            }
            foreach (var child in m_Transform.m_Children.ToArray())
            {
                child.gameObject.GetComponentsInChildren(includeInactive, result);
            }
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentInParent<T>(false);
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            var list = GetComponentsInParent<T>(includeInactive);
            return list.Length > 0 ? list[0] : default(T);
        }

        public T[] GetComponentsInParent<T>()
        {
            return GetComponentsInParent<T>(false);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var list = new List<T>();
            for (var t = m_Transform; t != null; t = t.parent)
            {
                var go = t.gameObject;
                if (!includeInactive && !go.activeInHierarchy && !go.m_IsAsset)
                {
                    continue;
                }
                foreach (var c in go.m_Components)
                {
                    if (c is T tc && !c.m_Destroyed)
                    {
                        list.Add(tc);
                    }
                }
            }
            return list.ToArray();
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        /// <summary>
        /// A message that no MonoBehaviour on the object handles passes silently here, whereas
        /// Unity by default logs an error that the message has no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var c in m_Components.ToArray())
            {
                if (c is MonoBehaviour)
                {
                    var m = MessageCache.Find(c.GetType(), methodName, value == null ? 0 : 1);
                    if (m != null)
                    {
                        EngineLoop.SafeInvoke(c, m, value == null ? null : new[] { value });
                    }
                }
            }
        }

        /// <summary>
        /// The name is compared only with each object's own name, unlike Unity, where a name
        /// containing '/' is followed down the hierarchy like a path.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.FindLive(typeof(GameObject), false))
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in EngineLoop.FindLive(typeof(GameObject), false))
            {
                if (go.tag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }
    }
}
