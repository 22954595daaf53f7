// Stand-in for UnityEngine.Events (not available here): an event keeps its listeners and calls them in order.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    // Persistent listeners (wired by a prefab description) are (target, method name) pairs called by reflection, so a
    // clone re-points its target; runtime listeners are not serialized and so not copied, as in Unity.
    [Serializable]
    public class UnityEvent
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] private List<UnityAction> m_Calls;

        private List<UnityAction> Calls { get { return m_Calls ?? (m_Calls = new List<UnityAction>()); } }

        public void AddPersistentListener(Object target, string methodName)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        public void AddListener(UnityAction call) { Calls.Add(call); }
        public void RemoveListener(UnityAction call) { Calls.Remove(call); }
        public void RemoveAllListeners() { Calls.Clear(); }

        public void Invoke()
        {
            foreach (var c in m_PersistentCalls.ToArray())
            {
                if (c.target == null) continue;
                var m = c.target.GetType().GetMethod(c.methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (m == null) throw new MissingMethodException(c.target.GetType().Name, c.methodName);
                try { m.Invoke(c.target, null); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
            foreach (var a in Calls.ToArray()) a();
        }
    }
}
