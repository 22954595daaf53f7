// Stand-in for UnityEngine.Events (not available here): events keep their listeners and call them in order.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    // Persistent listeners (wired by a prefab description) are (target, method name) pairs called by reflection,
    // so a clone can re-point its target; runtime listeners are not serialized and not copied, as in Unity.
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] private List<Delegate> m_Calls;

        private List<Delegate> Calls { get { return m_Calls ?? (m_Calls = new List<Delegate>()); } }

        public void AddPersistentListener(Object target, string methodName)
        {
            (m_PersistentCalls ?? (m_PersistentCalls = new List<PersistentCall>())).Add(new PersistentCall { target = target, methodName = methodName });
        }

        public int GetPersistentEventCount() { return m_PersistentCalls == null ? 0 : m_PersistentCalls.Count; }

        public void RemoveAllListeners() { Calls.Clear(); }

        protected void AddCall(Delegate call) { Calls.Add(call); }

        protected void RemoveCall(Delegate call) { Calls.Remove(call); }

        // Calls the persistent listeners, then returns a copy of the runtime ones for the caller to invoke.
        protected List<Delegate> CallPersistent(object[] args)
        {
            if (m_PersistentCalls != null)
                foreach (var c in m_PersistentCalls.ToArray())
                {
                    if (c.target == null || string.IsNullOrEmpty(c.methodName)) continue;
                    MethodInfo m = null;
                    foreach (var mi in c.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (mi.Name == c.methodName && (mi.GetParameters().Length == args.Length || m == null && mi.GetParameters().Length == 0)) m = mi;
                    if (m == null) throw new MissingMethodException(c.target.GetType().Name, c.methodName);
                    try { m.Invoke(c.target, m.GetParameters().Length == 0 ? null : args); }
                    catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                }
            return new List<Delegate>(Calls);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }
        public void Invoke() { foreach (UnityAction a in CallPersistent(new object[0])) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in CallPersistent(new object[] { arg0 })) a(arg0); }
    }
}
