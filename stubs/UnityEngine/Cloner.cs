// Stand-in for Unity's engine (not available here): Instantiate, which copies a hierarchy's serialized state as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? pos = null, Quaternion? rot = null)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var go = (original as GameObject) ?? (original as Component)?.gameObject;
            if (go == null)
            {
                var o = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, o, map);
                o.m_Name = original.name + "(Clone)";
                if (o is ScriptableObject)
                {
                    Runtime.Call(o, "Awake");
                    Runtime.Call(o, "OnEnable");
                }
                return o;
            }
            var clone = Build(go, map, true);
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            clone.m_Name = go.name + "(Clone)";
            var t = clone.transform;
            Vector3 world = go.transform.position;
            Quaternion worldRot = go.transform.rotation;
            clone.m_Limbo = false;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            else Runtime.Roots.Add(clone);
            if (parent == null || worldStays)
            {
                t.position = pos ?? world;
                t.rotation = rot ?? worldRot;
            }
            Runtime.ActiveChanged(clone, false);
            return (Object)map[original];
        }

        static GameObject Build(GameObject src, Dictionary<object, object> map, bool root)
        {
            var go = new GameObject(src.name, root) { m_Active = src.m_Active, m_Filled = src.m_Filled };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyFrom(src.transform);
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_GameObject = go;
                if (n is Behaviour b) b.m_Enabled = ((Behaviour)c).m_Enabled;
                go.m_Components.Add(n);
                map[c] = n;
            }
            foreach (var ct in src.transform.m_Children)
            {
                if (ct.m_Destroyed) continue;
                var child = Build(ct.gameObject, map, false);
                child.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(child.transform);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in Serialization.Fields(src.GetType()))
                f.SetValue(dst, Copy(f.GetValue(src), map));
        }

        static object Copy(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out var m)) return m;
            if (v is Object) return v;
            var t = v.GetType();
            if (t.IsArray)
            {
                var a = (Array)v;
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map), i);
                return r;
            }
            if (Serialization.IsList(t))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) r.Add(Copy(e, map));
                return r;
            }
            if (!Serialization.Plain(t)) return v;
            var o = Activator.CreateInstance(t, true);
            // Each copied plain object is recorded in the map, so an object shared by two fields
            // stays shared in the clone. Unity's serializer, outside SerializeReference, gives
            // each field its own copy.
            map[v] = o;
            CopyFields(v, o, map);
            return o;
        }
    }
}
