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
        public Object argument; // an object argument set in the inspector: passed as the method's parameter type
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
                var n = c.argument == null ? 0 : 1;
                Object target = c.target;
                var m = Runtime.FindMethod(target.GetType(), c.methodName, n);
                if (m == null && target is Component k) // a prefab ref gives a Transform: the behaviour there that has the method
                    foreach (var b in k.GetComponents<MonoBehaviour>())
                        if ((m = Runtime.FindMethod(b.GetType(), c.methodName, n)) != null) { target = b; break; }
                if (m == null) throw new MissingMethodException(c.target.GetType().Name, c.methodName);
                var args = n == 0 ? null : new object[] { Arg(c.argument, m.GetParameters()[0].ParameterType) };
                try { m.Invoke(target, args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
            foreach (var a in Calls.ToArray()) a();
        }

        // Likewise an argument: the parameter type's component on that object.
        static object Arg(Object a, Type type) => type.IsInstanceOfType(a) ? a : ((Component)a).gameObject.GetComponent(type);
    }
}
