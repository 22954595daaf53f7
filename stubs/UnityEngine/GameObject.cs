// Stand-in for Unity's engine (not available here): GameObject, its active state and its components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        internal bool m_Filled;   // made from a prefab description: missing children/components are made on lookup
        internal bool m_Limbo;    // a prefab template or a clone being built: not in the scene, no lifecycle
        internal bool m_Keep;     // DontDestroyOnLoad

        public GameObject(string name) : this(name, false) { Runtime.Roots.Add(this); }

        internal GameObject(string name, bool limbo)
        {
            m_Name = name ?? "";
            m_Limbo = limbo;
            // Every object gets a RectTransform here, while Unity gives a new GameObject a plain
            // Transform.
            m_Components.Add(new RectTransform { m_GameObject = this });
        }

        public Transform transform => (Transform)m_Components[0];
        public GameObject gameObject => this;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => ActiveChain && !transform.root.gameObject.m_Limbo;
        internal bool ActiveChain => m_Active && (transform.m_Parent == null || transform.m_Parent.gameObject.ActiveChain);

        public void SetActive(bool value)
        {
            if (m_Active == value || m_Destroyed) return;
            bool was = activeInHierarchy;
            m_Active = value;
            Runtime.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => Runtime.AddComponent(this, type, true);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            // For a prefab-made object, a missing concrete component is added and returned.
            // Unity's GetComponent never adds one and returns null.
            if (m_Filled && !m_Destroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters
                && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour))
                return Runtime.AddComponent(this, type, true);
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_Components)
                if (c is T t && !c.m_Destroyed) list.Add(t);
            return list.ToArray();
        }

        internal Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            Collect(type, includeInactive, list, true);
            return list.Count > 0 ? list[0] : null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(typeof(T), includeInactive, list, false);
            return list.ConvertAll(c => (T)(object)c).ToArray();
        }

        void Collect(Type type, bool includeInactive, List<Component> into, bool first)
        {
            if (!includeInactive && !ActiveChain) return;
            foreach (var c in m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    into.Add(c);
                    if (first) return;
                }
            foreach (var child in transform.m_Children.ToArray())
            {
                child.gameObject.Collect(type, includeInactive, into, first);
                if (first && into.Count > 0) return;
            }
        }
    }
}
