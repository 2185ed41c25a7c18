// Stand-in for what the editor lays out under a prefab or a scene root beyond its serialized defaults: layout lines of a .prefab text file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A layout line names a serialized field by its path from the root's components (`Shelf.Covers`, `Items[0].Price`) and says
    /// what the editor put there:
    /// `Path = Component` a fresh child object holding that component (also for an abstract or base-typed field),
    /// `Path = Button+Component` a fresh child holding several components (the field gets the one of its type),
    /// `Path = Component * n` n fresh children for an array or list field,
    /// `Path = @Resource/Path` the prefab or asset at that path (`* n` for an array of n),
    /// `Path := value` a value (an enum member's name, a number, true/false or text; a number for an AudioClip, also in a JSON array, is a blank clip of that many seconds),
    /// `+ = Components` those components added to the root object itself,
    /// `+Name = Components` a fresh child object of the root named Name, which later paths may start with
    /// (`+Name/Child = Components` a fresh child of that child),
    /// `Path = &Name` the object made by such a line (or its component of the field's type; `&` alone: the root; in a scene,
    /// `&Root/Child` the child of another root of the scene, made by that root's file),
    /// `Path = &Name, &Name` an array or list of them,
    /// `Path := [json]` or `{json}` a value read as a data asset's field,
    /// `Path.m_ActiveSelf := false` the object of that field (or of a `+Name` line) starts inactive,
    /// `Path.m_LocalPosition := {"x": 0, "y": 0, "z": 0}` where it sits in its parent (`m_LocalScale` its scale),
    /// a path may start with a root component's class name (`Shop.List`) where two root components have a field of that name,
    /// `Path += Target.Method` the event at Path wired to that method (no arguments) of the object at Target (a field path,
    /// a component class of the root or, for a scene root, of another root of the scene, or `&Name`: a `+Name` object (`&`
    /// alone: the root), its component that has the method, else the object itself, and `&Name.Component` its component of
    /// that class); `Path += Target.Method(value)` wired to the method taking one int, float, string or bool, called with that
    /// constant value, as the editor's persistent call with an argument.
    /// A scene root is laid out by `Scenes/&lt;scene&gt;/&lt;RootComponent&gt;.prefab` when that file exists.
    /// </summary>
    internal static class PrefabLayout
    {
        /// <summary>A layout line has an '=' before any JSON of a component line.</summary>
        public static bool IsLayoutLine(string line)
        {
            int eq = line.IndexOf('=');
            int json = line.IndexOf('{');
            return eq > 0 && (json < 0 || eq < json);
        }

        public static void ApplySceneRoot(GameObject root, string scene, Type rootType, IList<GameObject> sceneRoots)
        {
            var file = Path.Combine(Resources.RootPath, "Scenes", scene, rootType.Name + ".prefab");
            if (File.Exists(file))
            {
                Apply(root, File.ReadAllLines(file), file, sceneRoots);
            }
        }

        public static void Apply(GameObject root, IEnumerable<string> lines, string file, IList<GameObject> sceneRoots = null)
        {
            var children = new Dictionary<string, GameObject>();
            foreach (var raw in lines)
            {
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#") || !IsLayoutLine(line))
                {
                    continue;
                }
                try
                {
                    ApplyLine(root, line, children, sceneRoots);
                }
                catch (Exception ex)
                {
                    Debug.LogError("The layout line '" + line + "' of " + file + " failed: " + ex.Message);
                }
            }
        }

        private static void ApplyLine(GameObject root, string line, Dictionary<string, GameObject> children, IList<GameObject> sceneRoots)
        {
            int wire = line.IndexOf("+=", StringComparison.Ordinal);
            if (wire > 0 && !line.Substring(0, wire).Contains(":="))
            {
                var (eventPathHolder, eventName) = Walk(root, line.Substring(0, wire).Trim(), children);
                var (eventHolder, eventField) = Find(eventPathHolder, eventName);
                var call = line.Substring(wire + 2).Trim();
                string argument = null;
                int open = call.IndexOf('(');
                if (open > 0 && call.EndsWith(")"))
                {
                    argument = call.Substring(open + 1, call.Length - open - 2).Trim();
                    call = call.Substring(0, open).Trim();
                }
                int dot = call.LastIndexOf('.');
                var targetPath = call.Substring(0, dot);
                var methodName = call.Substring(dot + 1);
                var rootComponent = targetPath.Contains(".") || targetPath.StartsWith("&") ? null : Resources.FindType(targetPath);
                object callTarget = rootComponent != null ? root.GetComponent(rootComponent) : null;
                for (int i = 0; callTarget == null && rootComponent != null && sceneRoots != null && i < sceneRoots.Count; i++)
                {
                    callTarget = sceneRoots[i].GetComponent(rootComponent);
                }
                if (targetPath.StartsWith("&"))
                {
                    // A `+Name` child (`&` alone: the root): its component of a class (`&Name.Component`), else its component
                    // that has the method, else the object itself (the editor wires an event to any object).
                    int componentDot = targetPath.IndexOf('.');
                    var linked = (GameObject)Linked(root, children, componentDot < 0 ? targetPath : targetPath.Substring(0, componentDot), typeof(GameObject), sceneRoots);
                    callTarget = componentDot >= 0 ? linked.GetComponent(Resources.FindType(targetPath.Substring(componentDot + 1)))
                        : (object)Array.Find(linked.GetComponents<Component>(), c => Array.Exists(c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic), m => m.Name == methodName)) ?? linked;
                }
                else if (callTarget == null)
                {
                    var (targetPathHolder, targetName) = Walk(root, targetPath, children);
                    var (holderOfTarget, targetField) = Find(targetPathHolder, targetName);
                    callTarget = targetField.GetValue(holderOfTarget);
                }
                ((UnityEngine.Events.UnityEventBase)eventField.GetValue(eventHolder)).AddPersistentCall((Object)callTarget, methodName, argument);
                return;
            }
            bool isValue = line.Contains(":=");
            int eq = isValue ? line.IndexOf(":=", StringComparison.Ordinal) : line.IndexOf('=');
            var path = line.Substring(0, eq).Trim();
            var what = line.Substring(eq + (isValue ? 2 : 1)).Trim();

            if (path.StartsWith("+"))
            {
                var name = path.Substring(1).Trim();
                if (name.Length == 0)
                {
                    NewComponents(root, what);
                    return;
                }
                int slash = name.LastIndexOf('/');
                var parent = slash > 0 ? children[name.Substring(0, slash)] : root;
                children[name] = ((Component)NewChild(parent, name.Substring(slash + 1), what, typeof(Component))).gameObject;
                return;
            }

            var (holder, last) = Walk(root, path, children);
            var (target, field) = Find(holder, last);
            var owner = (target as Component)?.gameObject ?? (holder as Component)?.gameObject ?? root;

            if (isValue)
            {
                field.SetValue(target, ParseValue(field.FieldType, what));
                return;
            }
            int count = -1;
            int star = what.IndexOf('*');
            if (star >= 0)
            {
                count = int.Parse(what.Substring(star + 1).Trim(), CultureInfo.InvariantCulture);
                what = what.Substring(0, star).Trim();
            }
            string[] links = null;
            if (what.StartsWith("&"))
            {
                RemoveDefaultChild(field.GetValue(target), owner, last);
                links = what.Split(',');
                if (links.Length == 1)
                {
                    field.SetValue(target, Linked(root, children, what, field.FieldType, sceneRoots));
                    return;
                }
                count = links.Length;
            }
            if (what.StartsWith("@"))
            {
                if (count < 0)
                {
                    RemoveDefaultChild(field.GetValue(target), owner, last);
                    field.SetValue(target, Resources.Load(what.Substring(1), field.FieldType));
                    return;
                }
                var assets = Array.CreateInstance(field.FieldType.GetElementType(), count);
                for (int i = 0; i < count; i++)
                {
                    assets.SetValue(Resources.Load(what.Substring(1), field.FieldType.GetElementType()), i);
                }
                field.SetValue(target, assets);
                return;
            }
            var old = field.GetValue(target);
            if (count < 0)
            {
                RemoveDefaultChild(old, owner, last);
                field.SetValue(target, NewChild(owner, last, what, field.FieldType));
                return;
            }
            var fieldType = field.FieldType;
            var elementType = fieldType.IsArray ? fieldType.GetElementType() : fieldType.GetGenericArguments()[0];
            var array = Array.CreateInstance(elementType, count);
            for (int i = 0; i < count; i++)
            {
                array.SetValue(links != null ? Linked(root, children, links[i], elementType, sceneRoots) : NewChild(owner, last + i, what, elementType), i);
            }
            if (fieldType.IsArray)
            {
                field.SetValue(target, array);
            }
            else
            {
                var list = (IList)Activator.CreateInstance(fieldType);
                foreach (var item in array)
                {
                    list.Add(item);
                }
                field.SetValue(target, list);
            }
        }

        /// <summary>The object made by a `+Name` line (the root for `&` alone; in a scene, `&Root/Child` another root's child), or
        /// its component of the type.</summary>
        private static object Linked(GameObject root, Dictionary<string, GameObject> children, string link, Type type, IList<GameObject> sceneRoots)
        {
            var name = link.Trim().Substring(1);
            int slash = name.IndexOf('/');
            var otherRoot = children.ContainsKey(name) || slash < 0 || sceneRoots == null ? null
                : System.Linq.Enumerable.FirstOrDefault(sceneRoots, r => r.name == name.Substring(0, slash));
            var linked = name.Length == 0 ? root : otherRoot != null ? otherRoot.transform.Find(name.Substring(slash + 1)).gameObject : children[name];
            return type == typeof(GameObject) ? (object)linked : linked.GetComponent(type);
        }

        private static void NewComponents(GameObject go, string components)
        {
            foreach (var part in components.Split('+'))
            {
                var componentType = Resources.FindType(part.Trim()) ?? throw new ArgumentException("unknown component " + part);
                if (go.GetComponent(componentType) == null)
                {
                    go.AddComponent(componentType, true, 0);
                }
            }
        }

        private static object NewChild(GameObject owner, string name, string components, Type fieldType)
        {
            var go = new GameObject(name, owner.m_IsAsset);
            go.transform.SetParent(owner.transform, false);
            Component fitting = null;
            foreach (var part in components.Split('+'))
            {
                var componentType = Resources.FindType(part.Trim());
                if (componentType == null)
                {
                    throw new ArgumentException("unknown component " + part);
                }
                var c = go.GetComponent(componentType) ?? go.AddComponent(componentType, true, 0);
                if (fitting == null && fieldType.IsInstanceOfType(c))
                {
                    fitting = c;
                }
            }
            return fieldType == typeof(GameObject) ? (object)go : fitting;
        }

        /// <summary>The blank child the serializer's defaults made for this field is replaced, not kept beside the new one.</summary>
        private static void RemoveDefaultChild(object old, GameObject owner, string name)
        {
            var go = (old as GameObject) ?? (old as Component)?.gameObject;
            if (go != null && go.name == name && go.transform.parent == owner.transform)
            {
                Object.DestroyImmediate(go, true);
            }
        }

        /// <summary>The object holding the field at the end of a path, and that field's name.</summary>
        private static (object, string) Walk(GameObject root, string path, Dictionary<string, GameObject> children)
        {
            var segments = path.Split('.');
            object holder = root;
            int first = Start(root, segments, children, ref holder);
            for (int i = first; i < segments.Length - 1; i++)
            {
                holder = Get(holder, segments[i]);
            }
            return (holder, segments[segments.Length - 1]);
        }

        /// <summary>A path may start at a `+Name` child or at one of the root's components named by its class; the segments used.</summary>
        private static int Start(GameObject root, string[] segments, Dictionary<string, GameObject> children, ref object holder)
        {
            if (segments.Length < 2)
            {
                return 0;
            }
            if (children.TryGetValue(segments[0], out var child))
            {
                holder = child;
                return 1;
            }
            var type = Resources.FindType(segments[0]);
            var component = type != null && typeof(Component).IsAssignableFrom(type) ? root.GetComponent(type) : null;
            if (component != null)
            {
                holder = component;
                return 1;
            }
            return 0;
        }

        private static object Get(object holder, string segment)
        {
            int bracket = segment.IndexOf('[');
            var name = bracket >= 0 ? segment.Substring(0, bracket) : segment;
            var (target, field) = Find(holder, name);
            var value = field.GetValue(target);
            if (bracket >= 0)
            {
                int index = int.Parse(segment.Substring(bracket + 1, segment.IndexOf(']') - bracket - 1), CultureInfo.InvariantCulture);
                value = ((IList)value)[index];
            }
            return value;
        }

        /// <summary>The field by that name on the object, or on a component of the game object it belongs to.</summary>
        private static (object, FieldInfo) Find(object holder, string name)
        {
            var candidates = new List<object> { holder };
            var go = (holder as GameObject) ?? (holder as Component)?.gameObject;
            if (go != null)
            {
                candidates.AddRange(go.GetComponents<Component>());
                if ((object)go != holder)
                {
                    candidates.Add(go);
                }
            }
            foreach (var c in candidates)
            {
                foreach (var f in SerializedFields.Of(c.GetType()))
                {
                    if (f.Name == name)
                    {
                        return (c, f);
                    }
                }
                // An engine object's own serialized field (an AudioSource's m_Clip, a GameObject's m_ActiveSelf, a Transform's m_LocalPosition).
                FieldInfo own = null;
                for (var t = c.GetType(); own == null && t != null; t = t.BaseType)
                {
                    own = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
                }
                if (own != null && own.IsDefined(typeof(SerializeField), false) && c.GetType().Assembly == typeof(Object).Assembly)
                {
                    return (c, own);
                }
            }
            // An engine component's own public field (as the editor's inspector shows it).
            foreach (var c in candidates)
            {
                var f = c is GameObject || c.GetType().Assembly != typeof(Object).Assembly ? null : c.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public);
                if (f != null)
                {
                    return (c, f);
                }
            }
            throw new ArgumentException("no serialized field " + name);
        }

        private static object ParseValue(Type t, string text)
        {
            if (text.StartsWith("[") || text.StartsWith("{"))
            {
                using (var doc = System.Text.Json.JsonDocument.Parse(text))
                {
                    return Resources.FromJsonValue(doc.RootElement, t);
                }
            }
            if (t == typeof(AudioClip))
            {
                // A clip's length in seconds: a blank clip lasting that long.
                return new AudioClip("clip", float.Parse(text, CultureInfo.InvariantCulture));
            }
            if (t.IsEnum)
            {
                return Enum.Parse(t, text);
            }
            if (t == typeof(string))
            {
                return text;
            }
            return Convert.ChangeType(text, t, CultureInfo.InvariantCulture);
        }
    }
}
