// Stand-in for Unity's engine (not available here): Resources.Load from the Resources folder beside the program.
//
// Files, by path relative to Resources/ without extension (letter case is not significant, as in Unity):
//   <path>.txt .json .bytes .csv .xml, or no extension   TextAsset
//   <path>.asset.json    a ScriptableObject: a JSON object of its serialized fields; "$type": "Full.Type.Name" is
//                        needed only when the caller does not ask for the type (untyped Load)
//   <path>.prefab.json   a GameObject prefab, described below
// Art and other stand-in types (Sprite, Texture2D, Material...) are blank placeholders named after the last
// part of the path; a GameObject without a description is a blank placeholder object of that name. A missing game
// ScriptableObject or TextAsset is null.
//
// Field values (assets and prefab components) are JSON as JsonUtility reads it (Vector3 {"x":1,"y":2,"z":0}, enums as
// numbers or names, [Serializable] objects inline, arrays and lists), plus:
//   {"asset": "relative/path"}  another resource, loaded as the field's type (also as array/list elements)
//   {"ref": "child/path"}       prefabs only: the object at that path under the prefab root ("" = the root), given as a
//                               GameObject, a Transform, or the component of the field's type (made if missing);
//                               also as array/list elements
// A field name is the name of a field (any visibility, e.g. "m_Text") or of a property with a setter (e.g. "text").
// Any UnityEvent field (e.g. a Toggle's m_OnValueChanged) is wired like Unity's inspector does it:
//   {"m_PersistentCalls": [{"target": {"ref": "path"}, "methodName": "M", "argument": {"ref": "path"}}]}
//
// Prefab description:
//   { "name": "Root", "active": true,          (both optional; name defaults to the file name)
//     "components": [ { "type": "Full.Type.Name" (or the bare class name), "enabled": true, "fields": { "field": value } } ],
//     "children": [ { the same shape, without onClick; name defaults to "GameObject" } ],
//     "onClick": { "child/path": "Method" } }
// A MonoBehaviour type named like the root object goes on the root by itself (before the listed components). "onClick"
// adds to the Button at that path (made if missing) a persistent listener calling Method (no parameters, any
// visibility) on the nearest MonoBehaviour that has it, from the button's object up to the root. Templates stay out of the scene (no lifecycle) and are cached;
// on objects made from a prefab (their clones too), a missing transform.Find path or GetComponent<T> (T concrete)
// is made blank on first lookup.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly string[] s_TextExt = { "", ".txt", ".json", ".bytes", ".csv", ".xml" };
        static Dictionary<string, Type> s_Types, s_Short;
        static int s_Assemblies;

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            if (typeof(Component).IsAssignableFrom(type)) return Prefab(path).GetComponent(type);
            if (type == typeof(GameObject)) return Prefab(path);
            if (type == typeof(TextAsset)) return Text(path);
            if (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Object) && FindFile(path + ".asset.json") != null)
            {
                var a = Asset(path, type);
                if (a != null || type.Assembly != typeof(Object).Assembly) return a;
            }
            if (type == typeof(Object))
                return FindFile(path + ".prefab.json") == null ? (Object)Text(path) ?? Prefab(path) : Prefab(path);
            return Placeholder(path, type == typeof(Texture) ? typeof(Texture2D) : type);
        }

        static string Last(string path) => path.Substring(path.LastIndexOf('/') + 1);

        // The file at a relative path, matched without regard to letter case.
        static string FindFile(string rel)
        {
            string dir = Root;
            var parts = rel.Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                string exact = Path.Combine(dir, parts[i]);
                bool last = i == parts.Length - 1;
                if (last ? File.Exists(exact) : Directory.Exists(exact)) { dir = exact; continue; }
                if (!Directory.Exists(dir)) return null;
                string found = null;
                foreach (var e in last ? Directory.GetFiles(dir) : Directory.GetDirectories(dir))
                    if (string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase)) { found = e; break; }
                if (found == null) return null;
                dir = found;
            }
            return dir;
        }

        static Object Cached(string key, Func<Object> make)
        {
            if (s_Cache.TryGetValue(key, out var o) && o) return o;
            o = make();
            if (o != null) s_Cache[key] = o;
            return o;
        }

        static TextAsset Text(string path) => (TextAsset)Cached("text:" + path, () =>
        {
            foreach (var ext in s_TextExt)
            {
                var f = FindFile(path + ext);
                if (f != null) return new TextAsset { m_Name = Last(path), m_Bytes = File.ReadAllBytes(f) };
            }
            return null;
        });

        static Object Placeholder(string path, Type type) => Cached(type.FullName + ":" + path, () =>
        {
            if (type.IsAbstract) return null;
            var o = (Object)Serialization.Create(type);
            o.m_Name = Last(path);
            return o;
        });

        static ScriptableObject Asset(string path, Type type)
        {
            var key = "asset:" + path;
            if (s_Cache.TryGetValue(key, out var c) && c) return c as ScriptableObject;
            var f = FindFile(path + ".asset.json");
            if (f == null) return null;
            var json = JObject.Parse(File.ReadAllText(f));
            var actual = json["$type"] != null ? FindType((string)json["$type"]) : type;
            if (actual == null || actual.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(actual))
            {
                Debug.LogError("Resources: no ScriptableObject type for " + path);
                return null;
            }
            var so = (ScriptableObject)Serialization.Create(actual);
            so.m_Name = Last(path);
            s_Cache[key] = so;
            foreach (var p in json.Properties())
                if (p.Name != "$type") Set(so, p.Name, p.Value, null);
            Runtime.Call(so, "Awake");
            Runtime.Call(so, "OnEnable");
            return type.IsInstanceOfType(so) ? so : null;
        }

        static GameObject Prefab(string path) => (GameObject)Cached("prefab:" + path, () =>
        {
            var f = FindFile(path + ".prefab.json");
            var desc = f == null ? new JObject() : JObject.Parse(File.ReadAllText(f));
            var root = Build(desc, Last(path), null);
            var named = FindBehaviour(root.name);
            if (named != null && !root.m_Components.Exists(named.IsInstanceOfType))
            {
                var c = Runtime.AddComponent(root, named, false);
                root.m_Components.Remove(c);
                root.m_Components.Insert(1, c);
            }
            Fill(root, desc, root);
            if (desc["onClick"] is JObject clicks)
                foreach (var p in clicks.Properties())
                {
                    var button = (UI.Button)Ref(root, p.Name, typeof(UI.Button));
                    MonoBehaviour target = null;
                    for (var t = button.transform; target == null && t != null; t = t == root.transform ? null : t.parent)
                        target = Array.Find(t.GetComponents<MonoBehaviour>(), m => Runtime.FindMethod(m.GetType(), (string)p.Value, 0) != null);
                    if (target == null) Debug.LogWarning("Resources: " + path + " has no method " + p.Value + " for onClick");
                    else button.onClick.AddPersistentListener(target, (string)p.Value);
                }
            return root;
        });

        static GameObject Build(JObject desc, string name, Transform parent)
        {
            var go = new GameObject((string)desc["name"] ?? name, parent == null)
            {
                m_Filled = true,
                m_Active = (bool?)desc["active"] ?? true,
            };
            if (parent != null)
            {
                go.transform.m_Parent = parent;
                parent.m_Children.Add(go.transform);
            }
            if (desc["components"] is JArray comps)
                foreach (JObject c in comps)
                {
                    var type = FindType((string)c["type"]);
                    if (type == null || !typeof(Component).IsAssignableFrom(type))
                    {
                        Debug.LogError("Resources: unknown component type " + c["type"]);
                        continue;
                    }
                    var comp = Runtime.AddComponent(go, type, false);
                    if (comp is Behaviour b) b.m_Enabled = (bool?)c["enabled"] ?? true;
                }
            if (desc["children"] is JArray children)
                foreach (JObject c in children) Build(c, "GameObject", go.transform);
            return go;
        }

        static void Fill(GameObject go, JObject desc, GameObject root)
        {
            if (desc["components"] is JArray comps)
                foreach (JObject c in comps)
                {
                    var type = FindType((string)c["type"]);
                    var comp = type == null ? null : go.GetComponent(type);
                    if (comp == null || !(c["fields"] is JObject fields)) continue;
                    foreach (var p in fields.Properties()) Set(comp, p.Name, p.Value, root);
                }
            if (desc["children"] is JArray children)
                for (int i = 0; i < children.Count; i++) Fill(go.transform.m_Children[i].gameObject, (JObject)children[i], root);
        }

        static void Set(object target, string name, JToken value, GameObject root)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                var f = t.GetField(name, all);
                if (f != null)
                {
                    f.SetValue(target, Convert(value, f.FieldType, root));
                    return;
                }
                var p = t.GetProperty(name, all);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(target, Convert(value, p.PropertyType, root));
                    return;
                }
            }
            Debug.LogWarning("Resources: " + target.GetType().Name + " has no field " + name);
        }

        static object Convert(JToken value, Type type, GameObject root)
        {
            if (value is JObject o && o.Count == 1)
            {
                if (o["ref"] != null && root != null) return Ref(root, (string)o["ref"], type);
                if (o["asset"] != null) return Load((string)o["asset"], type);
            }
            if (value is JArray a && Serialization.IsList(type))
            {
                var elem = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elem));
                foreach (var e in a) list.Add(Convert(e, elem, root));
                if (!type.IsArray) return list;
                var arr = Array.CreateInstance(elem, list.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            if (value is JObject obj && Serialization.Plain(type))
            {
                var r = Serialization.Create(type);
                foreach (var p in obj.Properties()) Set(r, p.Name, p.Value, root);
                return r;
            }
            return value.ToObject(type, JsonSerializer.Create(Serialization.Json));
        }

        static object Ref(GameObject root, string path, Type type)
        {
            var t = string.IsNullOrEmpty(path) ? root.transform : root.transform.Find(path);
            if (t == null || type.IsAssignableFrom(typeof(RectTransform))) return t;
            if (type == typeof(GameObject)) return t.gameObject;
            return t.gameObject.GetComponent(type);
        }

        internal static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            var asms = AppDomain.CurrentDomain.GetAssemblies();
            if (s_Types == null || asms.Length != s_Assemblies)
            {
                s_Assemblies = asms.Length;
                s_Types = new Dictionary<string, Type>();
                s_Short = new Dictionary<string, Type>();
                foreach (var asm in asms)
                {
                    Type[] types;
                    try { types = asm.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (var t in types)
                    {
                        if (t == null || !typeof(Object).IsAssignableFrom(t) || t.ContainsGenericParameters) continue;
                        s_Types.TryAdd(t.FullName, t);
                        s_Short.TryAdd(t.Name, t);
                    }
                }
            }
            return s_Types.TryGetValue(name, out var r) || s_Short.TryGetValue(name, out r) ? r : null;
        }

        static Type FindBehaviour(string name)
        {
            FindType(name);
            return s_Short.TryGetValue(name, out var t) && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract ? t : null;
        }
    }
}
