// Stand-in for Unity's engine (not available here): UnityEngine.Object, with Unity's fake null, Destroy and Instantiate.
using System;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        readonly int m_Id = ++s_NextId;
        internal bool m_Destroyed;
        internal string m_Name = "";

        public virtual string name { get => m_Name; set => m_Name = value; }
        public override int GetHashCode() => m_Id;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static implicit operator bool(Object o) => (object)o != null && !o.m_Destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj, float t = 0) => Runtime.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object target) => Runtime.Keep(target);

        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent, false);
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) => Cloner.Instantiate(original, parent, worldPositionStays);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Instantiate(original, position, rotation, null);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Instantiate(original, parent, true, position, rotation);

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

        public static T FindObjectOfType<T>() where T : Object
        {
            // Only components under root GameObjects are searched, so a ScriptableObject of type T
            // is never found, unlike Unity.
            foreach (var root in Runtime.Roots.ToArray())
                if (root.GetComponentInChildren(typeof(T), false) is T t) return t;
            return null;
        }

    }
}
