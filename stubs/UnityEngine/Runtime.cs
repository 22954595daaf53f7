// Stand-in for Unity's engine (not available here): the lifecycle of objects (Awake, OnEnable, Start, Update, Destroy...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Runtime
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        static readonly List<Behaviour> s_Live = new List<Behaviour>();
        static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static bool InFrame;

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (s_Methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == args && !mi.ContainsGenericParameters) { m = mi; break; }
            return s_Methods[(type, name, args)] = m;
        }

        // Calls a message method if the object's class has one; exceptions are logged like Unity does.
        internal static void Call(Object target, string name, params object[] args)
        {
            var m = FindMethod(target.GetType(), name, args.Length);
            if (m == null) return;
            try
            {
                var r = m.Invoke(target, args);
                if (r is IEnumerator e && target is MonoBehaviour mb && name == "Start") mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static Component AddComponent(GameObject go, Type type, bool live)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!go.m_Components.Exists(r.m_Type0.IsInstanceOfType)) AddComponent(go, r.m_Type0, live);
            var c = (Component)Serialization.Create(type);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (live && c is Behaviour b) Wake(b);
            return c;
        }

        static void Wake(Behaviour b)
        {
            if (b.m_Destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                s_Live.Add(b);
                Call(b, "Awake");
            }
            if (b.m_Enabled && !b.m_EnabledOn && !b.m_Destroyed && b.gameObject.activeInHierarchy)
            {
                b.m_EnabledOn = true;
                Call(b, "OnEnable");
            }
        }

        static void Sleep(Behaviour b)
        {
            if (b.m_EnabledOn)
            {
                b.m_EnabledOn = false;
                Call(b, "OnDisable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (now && !was) Activate(go);
            else if (was && !now) Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.m_Components.ToArray())
                if (c is Behaviour b) Wake(b);
            foreach (var t in go.transform.m_Children.ToArray()) Activate(t.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
                if (c is Behaviour b)
                {
                    Sleep(b);
                    if (b is MonoBehaviour mb) Scheduler.StopAll(mb);
                }
            foreach (var t in go.transform.m_Children.ToArray()) Deactivate(t.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.gameObject.activeInHierarchy) return;
            if (b.m_Enabled) Wake(b);
            else Sleep(b);
        }

        internal static void Keep(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.m_Parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            else go.m_Keep = true;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj) s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy) Deactivate(go);
                    var p = go.transform.m_Parent;
                    if (p != null) p.m_Children.Remove(go.transform);
                    else Roots.Remove(go);
                    Ended(go);
                    Mark(go);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not allowed.");
                    break;
                case Component c:
                    if (c is Behaviour b)
                    {
                        Sleep(b);
                        if (b.m_Awoken) Call(b, "OnDestroy");
                    }
                    Stopped(c);
                    c.m_GameObject.m_Components.Remove(c);
                    c.m_Destroyed = true;
                    break;
                default:
                    if (obj is ScriptableObject) Call(obj, "OnDestroy");
                    obj.m_Destroyed = true;
                    break;
            }
        }

        static void Ended(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
                if (c is Behaviour b && b.m_Awoken && !b.m_Destroyed) Call(b, "OnDestroy");
            foreach (var t in go.transform.m_Children.ToArray()) Ended(t.gameObject);
        }

        static void Mark(GameObject go)
        {
            foreach (var c in go.m_Components)
            {
                Stopped(c);
                c.m_Destroyed = true;
            }
            foreach (var t in go.transform.m_Children) Mark(t.gameObject);
            go.m_Destroyed = true;
        }

        static void Stopped(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Scheduler.StopAll(mb);
                Scheduler.CancelInvoke(mb, null);
            }
        }

        /// <summary>
        /// A frame here runs Start, Update, coroutines, invokes, web polling, LateUpdate,
        /// end-of-frame work and due destroys. It never calls FixedUpdate or steps physics, unlike
        /// Unity, which calls FixedUpdate on its fixed timestep.
        /// </summary>
        internal static void Frame(float step)
        {
            InFrame = true;
            Time.Advance(step);
            SceneManagement.SceneManager.Update(false);
            var live = s_Live.ToArray();
            foreach (var b in live)
                if (b.m_EnabledOn && !b.m_Started && !b.m_Destroyed)
                {
                    b.m_Started = true;
                    Call(b, "Start");
                }
            foreach (var b in live)
                if (b.m_EnabledOn && b.m_Started && !b.m_Destroyed) Call(b, "Update");
            Scheduler.RunRoutines();
            Scheduler.RunInvokes();
            Networking.Web.Poll();
            foreach (var b in s_Live.ToArray())
                if (b.m_EnabledOn && b.m_Started && !b.m_Destroyed) Call(b, "LateUpdate");
            Scheduler.RunEndOfFrame();
            foreach (var d in s_DestroyQueue.ToArray())
                if (d.Value <= Time.time)
                {
                    s_DestroyQueue.Remove(d);
                    DestroyNow(d.Key);
                }
            SceneManagement.SceneManager.Update(true);
            s_Live.RemoveAll(b => b.m_Destroyed);
            InFrame = false;
        }

        internal static void Broadcast(string name, params object[] args)
        {
            foreach (var b in s_Live.ToArray())
                if (b.m_Awoken && !b.m_Destroyed && b.gameObject.activeInHierarchy) Call(b, name, args);
        }
    }
}
