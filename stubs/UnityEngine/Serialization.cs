// Stand-in for Unity's engine (not available here): Unity's serialization rules (defaults for new objects) and JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    internal static class Serialization
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        // The fields Unity serializes: public or [SerializeField], not static/const/readonly/[NonSerialized], of a type it can store.
        internal static FieldInfo[] Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out var r)) return r;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && CanStore(f.FieldType))
                        list.Add(f);
            return s_Fields[type] = list.ToArray();
        }

        static bool CanStore(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && !IsList(t.GetElementType()) && CanStore(t.GetElementType());
            if (IsList(t)) return CanStore(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || Plain(t) || t.IsValueType && Own(t);
        }

        // [Serializable] and not a .NET library type (Unity does not store Dictionary, DateTime...).
        static bool Own(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace != "System" && t.Namespace?.StartsWith("System.") != true;

        internal static bool IsList(Type t) => t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        internal static bool Plain(Type t) => t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && Own(t) && !t.ContainsGenericParameters;

        internal static object Create(Type type)
        {
            var o = Activator.CreateInstance(type, true);
            Fill(o, 0);
            return o;
        }

        // Unity never leaves serialized strings, lists, arrays or [Serializable] objects null.
        internal static void Fill(object o, int depth)
        {
            // Nested [Serializable] objects are filled only to about eight levels here. Unity goes
            // to a serialization depth of ten levels.
            if (o == null || depth > 7) return;
            foreach (var f in Fields(o.GetType()))
            {
                if (f.FieldType.IsValueType || f.GetValue(o) != null) continue;
                var v = Blank(f.FieldType, depth);
                if (v != null) f.SetValue(o, v);
            }
        }

        internal static object Blank(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (IsList(t)) return Activator.CreateInstance(t);
            if (!Plain(t) || depth > 6) return null;
            var o = Activator.CreateInstance(t, true);
            Fill(o, depth + 1);
            return o;
        }

        internal static readonly JsonSerializerSettings Json = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
        };

        sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
                new List<MemberInfo>(Array.FindAll(Fields(objectType), f => !typeof(Object).IsAssignableFrom(f.FieldType)));

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.PropertyName = member.Name;
                p.Readable = p.Writable = true;
                p.Ignored = false;
                return p;
            }
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            var o = JsonConvert.DeserializeObject(json, type, Serialization.Json);
            Serialization.Fill(o, 0);
            return o;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, Serialization.Json);

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, Serialization.Json);
    }
}
