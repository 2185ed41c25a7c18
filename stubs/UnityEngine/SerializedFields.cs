// Stand-in for the engine's serializer: the defaults it gives serialized fields, and the copy Instantiate makes of an object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        private const int MaxReferenceDepth = 3;
        /// <summary>
        /// Serializable classes nest at most this deep in this stub when filling defaults or
        /// copying; Unity's own serializer stops at a nesting depth of 10.
        /// </summary>
        private const int MaxNesting = 6;
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The fields the engine serializes (public or [SerializeField]) of the game's own classes.</summary>
        public static FieldInfo[] Of(Type type)
        {
            if (!s_Fields.TryGetValue(type, out var fields))
            {
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (IsSerialized(f))
                        {
                            list.Add(f);
                        }
                    }
                }
                fields = list.ToArray();
                s_Fields[type] = fields;
            }
            return fields;
        }

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
            {
                return false;
            }
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
            {
                return false;
            }
            return IsSerializableType(f.FieldType);
        }

        private static bool IsSerializableType(Type t)
        {
            if (t.IsArray)
            {
                // Unity serializes neither jagged arrays nor lists of lists, but this check
                // recurses into the element type and accepts them: for an int[][] field, the rank
                // is 1 and int[] passes in turn, so the field counts as serialized here.
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(t.GetGenericArguments()[0]);
            }
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsGenericType || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface)
            {
                return false;
            }
            if (t.IsValueType)
            {
                return t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false);
            }
            return IsSerializableClass(t);
        }

        public static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
                && t.Assembly != typeof(object).Assembly && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        /// <summary>
        /// Gives every serialized field that is still null the engine's default. With references, a field holding a
        /// GameObject or a component gets a fresh blank child object (what the editor would have laid out).
        /// </summary>
        public static void FillDefaults(object target, bool withReferences, int depth)
        {
            var owner = (target as Component)?.gameObject;
            Fill(target, owner, withReferences, depth, 0);
        }

        private static void Fill(object target, GameObject owner, bool withReferences, int depth, int nesting)
        {
            foreach (var f in Of(target.GetType()))
            {
                if (f.GetValue(target) != null)
                {
                    continue;
                }
                var value = DefaultFor(f.FieldType, f.Name, owner, withReferences, depth, nesting);
                if (value != null)
                {
                    f.SetValue(target, value);
                }
            }
        }

        private static object DefaultFor(Type t, string fieldName, GameObject owner, bool withReferences, int depth, int nesting)
        {
            if (t == typeof(string))
            {
                return "";
            }
            if (t.IsArray)
            {
                return Array.CreateInstance(t.GetElementType(), 0);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(t);
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                // At runtime Unity leaves a null object-reference field of a new object as null.
                // When withReferences is set, this stub instead fills GameObject, Transform and
                // concrete component fields with freshly made objects, as long as the owner is a
                // component's GameObject and fewer than MaxReferenceDepth levels have been built.
                if (!withReferences || owner == null || depth >= MaxReferenceDepth)
                {
                    return null;
                }
                // A field named for a prefab holds a prefab asset, which is not live in the scene.
                bool prefab = fieldName.Contains("Prefab");
                if (t == typeof(GameObject))
                {
                    return (prefab ? NewPrefab(fieldName) : NewChild(fieldName, owner)).gameObject;
                }
                if (t == typeof(Transform) || t == typeof(RectTransform))
                {
                    return NewChild(fieldName, owner);
                }
                if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters)
                {
                    var child = prefab ? NewPrefab(fieldName) : NewChild(fieldName, owner);
                    return child.gameObject.AddComponent(t, true, depth + 1);
                }
                return null;
            }
            if (t.IsClass && nesting < MaxNesting && IsSerializableClass(t))
            {
                var instance = Activator.CreateInstance(t, true);
                Fill(instance, owner, withReferences, depth, nesting + 1);
                return instance;
            }
            return null;
        }

        private static Transform NewPrefab(string name)
        {
            return new GameObject(name, true).transform;
        }

        private static Transform NewChild(string name, GameObject owner)
        {
            var go = new GameObject(name, owner.m_IsAsset);
            go.transform.SetParent(owner.transform, false);
            return go.transform;
        }

        /// <summary>Copies what the engine would serialize from one object to another, pointing references through the map.</summary>
        public static void Copy(object source, object target, Dictionary<object, object> map, int nesting)
        {
            for (var t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform))
                {
                    continue;
                }
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (engineType)
                    {
                        if (f.IsStatic || f.IsInitOnly || f.FieldType.Namespace == "UnityEngine.Events" || typeof(Delegate).IsAssignableFrom(f.FieldType))
                        {
                            continue;
                        }
                    }
                    else if (!IsSerialized(f))
                    {
                        continue;
                    }
                    f.SetValue(target, Convert(f.GetValue(source), map, nesting));
                }
            }
        }

        private static object Convert(object value, Dictionary<object, object> map, int nesting)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map != null && map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _:
                    return value;
                case Array array:
                {
                    var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        copy.SetValue(Convert(array.GetValue(i), map, nesting), i);
                    }
                    return copy;
                }
            }
            var type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                {
                    copy.Add(Convert(item, map, nesting));
                }
                return copy;
            }
            if (nesting < MaxNesting && IsSerializableClass(type))
            {
                var copy = Activator.CreateInstance(type, true);
                Copy(value, copy, map, nesting + 1);
                return copy;
            }
            return value;
        }
    }

    internal static class Cloner
    {
        public static Object Clone(Object original, Transform parent, bool worldPositionStays, (Vector3, Quaternion)? placement)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is GameObject go)
            {
                return CloneGameObject(go, parent, worldPositionStays, placement, null);
            }
            if (original is Component c)
            {
                Object result = null;
                CloneGameObject(c.gameObject, parent, worldPositionStays, placement, map => result = (Object)map[c]);
                return result;
            }
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                SerializedFields.Copy(so, copy, null, 0);
                copy.name = so.name + "(Clone)";
                ScriptableObject.Initialize(copy);
                return copy;
            }
            var raw = original.CloneRaw();
            raw.name = original.name + "(Clone)";
            return raw;
        }

        private static GameObject CloneGameObject(GameObject original, Transform parent, bool worldPositionStays, (Vector3, Quaternion)? placement, Action<Dictionary<object, object>> pick)
        {
            var map = new Dictionary<object, object>();
            var pairs = new List<(Component, Component)>();
            var root = CloneTree(original, map, pairs);
            root.name = original.name + "(Clone)";
            foreach (var (src, dst) in pairs)
            {
                SerializedFields.Copy(src, dst, map, 0);
            }
            pick?.Invoke(map);
            bool active = original.m_ActiveSelf;
            root.m_ActiveSelf = false;
            RegisterTree(root);
            if (parent != null)
            {
                root.transform.SetParent(parent, worldPositionStays);
            }
            if (placement.HasValue)
            {
                root.transform.position = placement.Value.Item1;
                root.transform.rotation = placement.Value.Item2;
            }
            if (active)
            {
                root.SetActive(true);
            }
            return root;
        }

        private static void RegisterTree(GameObject go)
        {
            go.m_IsAsset = false;
            EngineLoop.RegisterClone(go);
            foreach (var child in go.transform.m_Children)
            {
                RegisterTree(child.gameObject);
            }
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(source.name, true);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            pairs.Add((source.transform, copy.transform));
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.AddComponentRaw(cc);
                if (c is Behaviour b)
                {
                    ((Behaviour)cc).SetEnabledRaw(b.enabled);
                }
                map[c] = cc;
                pairs.Add((c, cc));
            }
            foreach (var child in source.transform.m_Children)
            {
                var childCopy = CloneTree(child.gameObject, map, pairs);
                childCopy.transform.m_Parent = copy.transform;
                copy.transform.m_Children.Add(childCopy.transform);
            }
            return copy;
        }
    }
}
