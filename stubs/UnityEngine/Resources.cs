// Stand-in for UnityEngine.Resources: loads what src/Resources ships (data assets as JSON, text assets, prefab component lists, with fields laid out as JSON or by layout lines); art asked for is a blank placeholder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();
        private static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        private static readonly string[] s_TextExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv" };

        /// <summary>The folder the assets are read from: Resources beside the program, unless GAME_RESOURCES_PATH names another.</summary>
        public static string RootPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("GAME_RESOURCES_PATH");
                return string.IsNullOrEmpty(path) ? Path.Combine(AppContext.BaseDirectory, "Resources") : path;
            }
        }

        internal static void ClearCache()
        {
            s_Cache.Clear();
            s_Assets.Clear();
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            var key = (path, systemTypeInstance);
            if (s_Cache.TryGetValue(key, out var cached) && cached)
            {
                return cached;
            }
            var result = LoadUncached(path, systemTypeInstance);
            if (result != null)
            {
                s_Cache[key] = result;
            }
            return result;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return LoadAll(path, typeof(T)).Cast<T>().ToArray();
        }

        public static Object[] LoadAll(string path)
        {
            return LoadAll(path, typeof(Object));
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var dir = Path.Combine(RootPath, path);
            var result = new List<Object>();
            if (!Directory.Exists(dir))
            {
                return result.ToArray();
            }
            // Each file is loaded again by its name without extension, so files sharing a name,
            // such as a.asset and a.txt, both yield whatever Load finds first for that name,
            // whereas Unity returns both assets.
            foreach (var file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
            {
                var rel = Path.Combine(path, Path.GetFileNameWithoutExtension(file)).Replace('\\', '/');
                var o = Load(rel, systemTypeInstance);
                if (o != null && systemTypeInstance.IsInstanceOfType(o))
                {
                    result.Add(o);
                }
            }
            return result.ToArray();
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return LoadAsync(path, typeof(Object));
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return LoadAsync(path, typeof(T));
        }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            return new ResourceRequest(() => Load(path, type));
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded here, whereas Unity frees assets no longer referenced.
            return new AsyncOperation((frame, allow) => true);
        }

        /// <summary>
        /// Does nothing here, whereas Unity frees the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        private static string FindFile(string path, params string[] extensions)
        {
            foreach (var ext in extensions)
            {
                var file = Path.Combine(RootPath, path + ext);
                if (File.Exists(file))
                {
                    return file;
                }
            }
            return null;
        }

        private static Object LoadUncached(string path, Type type)
        {
            if (type == typeof(Object) || typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var file = FindFile(path, ".asset");
                if (file != null)
                {
                    // One instance per asset, whatever type it is asked for as.
                    if (!s_Assets.TryGetValue(path, out var asset) || !asset)
                    {
                        asset = LoadAsset(file);
                        s_Assets[path] = asset;
                    }
                    if (asset != null && type.IsInstanceOfType(asset))
                    {
                        return asset;
                    }
                }
                if (type != typeof(Object))
                {
                    return null;
                }
            }
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                var file = FindFile(path, s_TextExtensions);
                if (file != null)
                {
                    return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
                }
                if (type == typeof(TextAsset))
                {
                    return null;
                }
            }
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var file = FindFile(path, ".prefab");
                if (file != null)
                {
                    // Each uncached Load of a prefab builds it anew, so asking for it as a
                    // GameObject and as one of its components gives two separate objects, where
                    // Unity hands back parts of one asset.
                    var prefab = LoadPrefab(file);
                    if (type == typeof(Object) || type == typeof(GameObject))
                    {
                        return prefab;
                    }
                    return prefab.GetComponent(type);
                }
                // With no prefab file, a concrete component type still yields a fresh object
                // carrying that component, named after the path, whereas Unity gives null when the
                // path holds no asset.
                if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                {
                    var go = new GameObject(Path.GetFileName(path), true);
                    return go.AddComponent(type, true, 0);
                }
                return null;
            }
            if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                return null;
            }
            // Any other type with a parameterless constructor yields a blank instance named after
            // the path with no file read, whereas Unity gives null for a path holding no asset.
            var placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = Path.GetFileName(path);
            return placeholder;
        }

        private static GameObject LoadPrefab(string file)
        {
            var go = new GameObject(Path.GetFileNameWithoutExtension(file), true);
            var lines = File.ReadAllLines(file);
            foreach (var line in lines)
            {
                var name = line.Trim();
                if (name.Length == 0 || name.StartsWith("#") || PrefabLayout.IsLayoutLine(name))
                {
                    continue;
                }
                // A component name may be followed by a JSON object of the fields laid out in the editor.
                string fields = null;
                int space = name.IndexOf(' ');
                if (space > 0)
                {
                    fields = name.Substring(space + 1);
                    name = name.Substring(0, space);
                }
                var type = FindType(name);
                if (type == null)
                {
                    Debug.LogError("The prefab " + file + " names an unknown component: " + name);
                    continue;
                }
                var component = go.AddComponent(type, true, 0);
                if (fields != null)
                {
                    using (var doc = JsonDocument.Parse(fields))
                    {
                        ReadPrefabFields(doc.RootElement, component, go);
                    }
                }
            }
            PrefabLayout.Apply(go, lines, file);
            return go;
        }

        /// <summary>
        /// Sets a prefab component's fields from JSON: a game field by its serialized name, an engine component's by its
        /// public property; a JSON object for a component (or GameObject) is a child laid out with those fields.
        /// </summary>
        private static void ReadPrefabFields(JsonElement json, object target, GameObject owner)
        {
            var fields = SerializedFields.Of(target.GetType());
            foreach (var prop in json.EnumerateObject())
            {
                var f = fields.FirstOrDefault(x => x.Name == prop.Name);
                if (f != null)
                {
                    f.SetValue(target, PrefabValue(prop.Value, f.FieldType, prop.Name, owner, f.GetValue(target)));
                    continue;
                }
                var p = target.GetType().GetProperty(prop.Name, BindingFlags.Instance | BindingFlags.Public);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(target, PrefabValue(prop.Value, p.PropertyType, prop.Name, owner, null));
                }
            }
        }

        private static object PrefabValue(JsonElement e, Type t, string name, GameObject owner, object current)
        {
            if (t.IsArray && e.ValueKind == JsonValueKind.Array)
            {
                var elem = t.GetElementType();
                var items = e.EnumerateArray().Select((x, i) => PrefabValue(x, elem, name + i, owner, null)).ToArray();
                var array = Array.CreateInstance(elem, items.Length);
                for (int i = 0; i < items.Length; i++)
                {
                    array.SetValue(items[i], i);
                }
                return array;
            }
            if (e.ValueKind == JsonValueKind.Object && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)))
            {
                var component = current as Component;
                GameObject child = component != null ? component.gameObject : new GameObject(name, owner.m_IsAsset);
                if (component == null)
                {
                    child.transform.SetParent(owner.transform, false);
                }
                // "m_Components" names the other components the child holds beside the field's; an entry may be an
                // object naming one with the fields laid out for it ({"LabourMarketTab": {...}}).
                if (e.TryGetProperty("m_Components", out var others))
                {
                    foreach (var other in others.EnumerateArray())
                    {
                        if (other.ValueKind == JsonValueKind.Object)
                        {
                            foreach (var laidOut in other.EnumerateObject())
                            {
                                ReadPrefabFields(laidOut.Value, child.AddComponent(FindType(laidOut.Name), true, 1), child);
                            }
                            continue;
                        }
                        child.AddComponent(FindType(other.GetString()), true, 1);
                    }
                }
                if (component == null)
                {
                    component = t == typeof(GameObject) ? child.transform : child.AddComponent(t, true, 1);
                }
                ReadPrefabFields(e, component, component.gameObject);
                return t == typeof(GameObject) ? (object)component.gameObject : component;
            }
            if (t == typeof(AudioClip) && e.ValueKind == JsonValueKind.Number)
            {
                // A clip's length in seconds: a blank clip lasting that long.
                return new AudioClip(name, e.GetSingle());
            }
            return FromJson(e, t);
        }

        internal static Type FindType(string name)
        {
            if (!s_Types.TryGetValue(name, out var type))
            {
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    type = asm.GetType(name, false);
                    if (type == null)
                    {
                        try
                        {
                            type = asm.GetTypes().FirstOrDefault(t => t.Name == name);
                        }
                        catch (ReflectionTypeLoadException)
                        {
                        }
                    }
                    if (type != null)
                    {
                        break;
                    }
                }
                s_Types[name] = type;
            }
            return type;
        }

        private static Object LoadAsset(string file)
        {
            using (var doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
            {
                var root = doc.RootElement;
                if (!root.TryGetProperty("m_Script", out var script))
                {
                    Debug.LogError("The asset " + file + " names no m_Script.");
                    return null;
                }
                var type = FindType(script.GetString());
                if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type))
                {
                    Debug.LogError("The asset " + file + " names an unknown ScriptableObject class: " + script.GetString());
                    return null;
                }
                var so = (ScriptableObject)Activator.CreateInstance(type, true);
                so.name = Path.GetFileNameWithoutExtension(file);
                ReadFields(root, so);
                SerializedFields.FillDefaults(so, false, 0);
                ScriptableObject.Initialize(so);
                return so;
            }
        }

        private static void ReadFields(JsonElement json, object target)
        {
            var fields = SerializedFields.Of(target.GetType());
            foreach (var prop in json.EnumerateObject())
            {
                if (prop.Name == "m_Script" || prop.Name == "m_Name")
                {
                    continue;
                }
                var f = fields.FirstOrDefault(x => x.Name == prop.Name);
                if (f == null)
                {
                    continue;
                }
                f.SetValue(target, FromJson(prop.Value, f.FieldType));
            }
        }

        internal static object FromJsonValue(JsonElement e, Type t)
        {
            return FromJson(e, t);
        }

        private static object FromJson(JsonElement e, Type t)
        {
            if (e.ValueKind == JsonValueKind.Null)
            {
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            if (t == typeof(string))
            {
                return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            }
            if (t.IsEnum)
            {
                return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
            }
            if (t == typeof(bool))
            {
                return e.ValueKind == JsonValueKind.Number ? e.GetInt32() != 0 : e.GetBoolean();
            }
            if (t.IsPrimitive || t == typeof(decimal))
            {
                return System.Convert.ChangeType(e.GetDouble(), t, System.Globalization.CultureInfo.InvariantCulture);
            }
            if (t.IsArray)
            {
                var elem = t.GetElementType();
                var items = e.EnumerateArray().Select(x => FromJson(x, elem)).ToArray();
                var array = Array.CreateInstance(elem, items.Length);
                for (int i = 0; i < items.Length; i++)
                {
                    array.SetValue(items[i], i);
                }
                return array;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                var elem = t.GetGenericArguments()[0];
                foreach (var x in e.EnumerateArray())
                {
                    list.Add(FromJson(x, elem));
                }
                return list;
            }
            if (t == typeof(AudioClip) && e.ValueKind == JsonValueKind.Number)
            {
                // A clip's length in seconds: a blank clip lasting that long.
                return new AudioClip("clip", e.GetSingle());
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return e.ValueKind == JsonValueKind.String ? Load(e.GetString(), t) : null;
            }
            if (e.ValueKind == JsonValueKind.Object)
            {
                object instance = Activator.CreateInstance(t, true);
                if (t.IsValueType)
                {
                    foreach (var prop in e.EnumerateObject())
                    {
                        var f = t.GetField(prop.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        if (f != null)
                        {
                            f.SetValue(instance, FromJson(prop.Value, f.FieldType));
                        }
                    }
                    return instance;
                }
                ReadFields(e, instance);
                SerializedFields.FillDefaults(instance, false, 0);
                return instance;
            }
            return null;
        }
    }
}
