// Stand-in for Unity's serializer: the field copy behind Instantiate, JsonUtility, and the reader
// of prefab assets (Resources.Load<GameObject>) from JSON files under Resources/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Serializer
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// The fields Unity would serialize: public or [SerializeField] ones of scripts; every field
        /// of the engine's own types; never [NonSerialized] ones or delegates.
        /// </summary>
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Declared))
                {
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    // Readonly fields and public fields of types Unity cannot serialize, such as a
                    // Dictionary, pass this test too, though Unity's serializer skips both.
                    if (t.Assembly == typeof(Serializer).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        yield return f;
                }
        }

        /// <summary>Like Unity's loader, gives serialized lists, arrays and plain classes left out an empty value.</summary>
        internal static void FillNulls(object target, int depth)
        {
            // Unity's serializer goes down ten levels of nesting before it stops; this one stops
            // after five.
            if (depth > 5) return;
            foreach (var f in Fields(target.GetType()))
            {
                Type t = f.FieldType;
                object value = f.GetValue(target);
                // A null string field stays null here, whereas Unity's loader gives a serialized
                // string an empty value.
                if (value == null && !(typeof(Object).IsAssignableFrom(t) || t == typeof(string) || t.IsInterface || t.IsAbstract))
                {
                    if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null) value = Activator.CreateInstance(t);
                    f.SetValue(target, value);
                }
                if (value != null && !t.IsValueType && t.IsSerializable && !(value is IEnumerable) && !(value is Object))
                    FillNulls(value, depth + 1);
            }
        }

        internal static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (var f in Fields(source.GetType()))
                f.SetValue(target, CloneValue(f.GetValue(source), map));
        }

        static object CloneValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string) return value;
            Type type = value.GetType();
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (value is Delegate) return null;
            if (type.IsValueType) return value;
            if (map.TryGetValue(value, out object done)) return done;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CloneValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list)
                    copy.Add(CloneValue(item, map));
                return copy;
            }
            // Dictionaries are copied here; Unity does not serialize them, so its Instantiate
            // leaves such a field at the value a new object starts with.
            if (value is IDictionary dict)
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in dict)
                    copy[e.Key] = CloneValue(e.Value, map);
                return copy;
            }
            if (type.IsSerializable || type.Assembly == typeof(Serializer).Assembly)
                return CloneObject(value, map);
            // Any other reference is shared by source and copy here, where Unity would not
            // serialize it and the clone would keep its starting value.
            return value;
        }

        internal static object CloneObject(object value, Dictionary<object, object> map)
        {
            Type type = value.GetType();
            object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
            map[value] = copy;
            CopyFields(value, copy, map);
            return copy;
        }

        /// <summary>Sets the members named in a JSON object; refs resolves strings given for Object fields.</summary>
        internal static void Populate(object target, JsonElement json, Func<string, Type, object> refs)
        {
            foreach (var p in json.EnumerateObject())
            {
                if (p.Name == "type" && target is Component) continue;
                MemberInfo member = null;
                for (Type t = target.GetType(); member == null && t != null; t = t.BaseType)
                    member = (MemberInfo)t.GetField(p.Name, Declared) ?? t.GetProperty(p.Name, Declared);
                // Properties and private fields without SerializeField are set here too, while
                // Unity's JsonUtility fills only serialized fields.
                if (member is FieldInfo f) f.SetValue(target, Read(p.Value, f.FieldType, refs));
                else if (member is PropertyInfo pi && pi.CanWrite) pi.SetValue(target, Read(p.Value, pi.PropertyType, refs));
                else if (refs != null) Debug.LogWarning("No member " + p.Name + " in " + target.GetType().Name);
            }
        }

        internal static object Read(JsonElement e, Type t, Func<string, Type, object> refs)
        {
            if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return e.GetString();
            if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt32());
            if (t == typeof(bool)) return e.GetBoolean();
            if (t.IsPrimitive) return Convert.ChangeType(e.GetDouble(), t);
            if (typeof(Object).IsAssignableFrom(t)) return e.ValueKind == JsonValueKind.String ? refs?.Invoke(e.GetString(), t) : null;
            if (e.ValueKind == JsonValueKind.Number)
            {
                var cast = t.GetMethod("op_Implicit", new[] { typeof(int) });
                return cast.Invoke(null, new object[] { e.GetInt32() });
            }
            if (t.IsArray)
            {
                var items = e.EnumerateArray().Select(x => Read(x, t.GetElementType(), refs)).ToArray();
                var array = Array.CreateInstance(t.GetElementType(), items.Length);
                Array.Copy(items, array, items.Length);
                return array;
            }
            if (typeof(IList).IsAssignableFrom(t))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var x in e.EnumerateArray())
                    list.Add(Read(x, t.GetGenericArguments()[0], refs));
                return list;
            }
            object value = Activator.CreateInstance(t, true);
            Populate(value, e, refs);
            return value;
        }

        internal static void Write(Utf8JsonWriter w, object value)
        {
            switch (value)
            {
                case null:
                // Every Object writes as null here, even one passed to ToJson itself; Unity's
                // JsonUtility writes a reference field as an instanceID and serializes a
                // MonoBehaviour or ScriptableObject passed to ToJson.
                case Object _:
                    w.WriteNullValue();
                    return;
                case string s:
                    w.WriteStringValue(s);
                    return;
                case bool b:
                    w.WriteBooleanValue(b);
                    return;
                case Enum en:
                    w.WriteNumberValue(Convert.ToInt64(en));
                    return;
                case IEnumerable items:
                    w.WriteStartArray();
                    foreach (var x in items) Write(w, x);
                    w.WriteEndArray();
                    return;
            }
            if (value.GetType().IsPrimitive)
            {
                w.WriteNumberValue(Convert.ToDouble(value));
                return;
            }
            w.WriteStartObject();
            foreach (var f in Fields(value.GetType()))
            {
                w.WritePropertyName(f.Name);
                Write(w, f.GetValue(value));
            }
            w.WriteEndObject();
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)Serializer.Read(JsonDocument.Parse(json).RootElement, typeof(T), null);

        public static string ToJson(object obj)
        {
            using (var stream = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(stream))
                    Serializer.Write(w, obj);
                return System.Text.Encoding.UTF8.GetString(stream.ToArray());
            }
        }
    }

    /// <summary>
    /// Assets under Resources/ beside the program. Text files load as TextAsset; a prefab is a JSON
    /// file {"name", "tag", "layer", "active", "position", "rotation", "scale", "components":
    /// [{"type": ..., fields...}], "children": [...]} where an Object field is given as "@path" (another
    /// resource) or "#name" (an object of this prefab); a file whose root has a "prefabs" array holds
    /// several. Art that is not there (sprites, clips, materials) loads as a blank placeholder.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (cache.TryGetValue(key, out Object found)) return found;
            string file = Path.Combine(Root, path);
            Object asset;
            if (type == typeof(TextAsset))
            {
                string text = new[] { ".json", ".txt", ".bytes" }.Select(x => file + x).FirstOrDefault(File.Exists);
                asset = text == null ? null : new TextAsset(File.ReadAllText(text)) { name = Path.GetFileName(path) };
            }
            else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var prefab = File.Exists(file + ".json") ? Prefab(JsonDocument.Parse(File.ReadAllText(file + ".json")).RootElement) : null;
                asset = type == typeof(GameObject) ? (Object)prefab : prefab?.GetComponent(type);
            }
            else
            {
                // The path is never checked here, so a missing or misspelled asset still gives a
                // placeholder, where Unity's Resources.Load returns null.
                asset = type == typeof(Material) ? new Material(Shader.Find("Standard")) : (Object)Activator.CreateInstance(type, true);
                asset.name = Path.GetFileName(path);
            }
            cache[key] = asset;
            return asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string key = "all:" + typeof(T).Name + ":" + path;
            if (cache.TryGetValue(key, out Object found)) return ((Bundle<T>)found).items;
            string file = Path.Combine(Root, path);
            var prefabs = new List<GameObject>();
            if (File.Exists(file + ".json"))
                foreach (var e in JsonDocument.Parse(File.ReadAllText(file + ".json")).RootElement.GetProperty("prefabs").EnumerateArray())
                    prefabs.Add(Prefab(e));
            else if (Directory.Exists(file))
                foreach (var f in Directory.GetFiles(file, "*.json").OrderBy(x => x))
                    prefabs.Add(Load<GameObject>(Path.Combine(path, Path.GetFileNameWithoutExtension(f))));
            T[] items = prefabs.Select(p => typeof(T) == typeof(GameObject) ? p as T : p.GetComponent<T>()).Where(x => x != null).ToArray();
            cache[key] = new Bundle<T> { items = items };
            return items;
        }

        class Bundle<T> : Object
        {
            public T[] items;
        }

        static GameObject Prefab(JsonElement json)
        {
            var later = new List<KeyValuePair<object, JsonElement>>();
            GameObject root = Build(json, null, later);
            root.asset = true;
            Func<string, Type, object> refs = (text, type) =>
            {
                if (text.StartsWith("@")) return Load(text.Substring(1), type);
                GameObject g = root.Subtree().FirstOrDefault(x => x.name == text.Substring(1));
                return type == typeof(GameObject) ? (object)g : g?.GetComponent(type);
            };
            foreach (var p in later)
            {
                Serializer.Populate(p.Key, p.Value, refs);
                Serializer.FillNulls(p.Key, 0);
            }
            return root;
        }

        static GameObject Build(JsonElement json, Transform parent, List<KeyValuePair<object, JsonElement>> later)
        {
            var comps = json.TryGetProperty("components", out JsonElement c) ? c.EnumerateArray().ToList() : new List<JsonElement>();
            bool rect = comps.Any(x => x.GetProperty("type").GetString() == "RectTransform");
            var g = new GameObject(json.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject", rect ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            if (parent != null) parent.AttachChild(g.transform, -1);
            else g.asset = true;
            if (json.TryGetProperty("tag", out JsonElement tag)) g.tag = tag.GetString();
            if (json.TryGetProperty("layer", out JsonElement layer)) g.layer = layer.GetInt32();
            if (json.TryGetProperty("active", out JsonElement active)) g.active_self = active.GetBoolean();
            if (json.TryGetProperty("position", out JsonElement pos)) g.transform.localPosition = (Vector3)Serializer.Read(pos, typeof(Vector3), null);
            if (json.TryGetProperty("rotation", out JsonElement rot)) g.transform.localEulerAngles = (Vector3)Serializer.Read(rot, typeof(Vector3), null);
            if (json.TryGetProperty("scale", out JsonElement scale)) g.transform.localScale = (Vector3)Serializer.Read(scale, typeof(Vector3), null);
            foreach (var comp in comps)
            {
                string name = comp.GetProperty("type").GetString();
                Type type = TypeNamed(name);
                later.Add(new KeyValuePair<object, JsonElement>(typeof(Transform).IsAssignableFrom(type) ? g.transform : g.AttachNew(type), comp));
            }
            if (json.TryGetProperty("children", out JsonElement children))
                foreach (var child in children.EnumerateArray())
                    Build(child, g.transform, later);
            return g;
        }

        static Type TypeNamed(string name)
        {
            if (!types.TryGetValue(name, out Type type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                    .FirstOrDefault(t => (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t));
                types[name] = type ?? throw new ArgumentException("No component type " + name);
            }
            return type;
        }
    }
}
