// Stand-in for the Unity engine (UnityEngine): GameObject (activation, components, lookup, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        readonly Transform m_Transform;
        internal bool m_Active = true;
        internal bool m_IsAsset;       // root of an asset (prefab loaded by Resources): not in the scene
        internal bool m_Placeholder;   // blank stand-in for missing art/prefab content (see Placeholders)
        internal int m_PlaceholderDepth;
        internal bool m_DontDestroy;
        int m_Layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            m_Name = name ?? "";
            m_Transform = new Transform();
            m_Transform.m_GO = this;
            m_Components.Add(m_Transform);
            Engine.Register(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }
        public int layer { get { return m_Layer; } set { m_Layer = value; } }
        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed) return false;
                Transform t = m_Transform;
                while (true)
                {
                    if (!t.m_GO.m_Active) return false;
                    if (t.m_Parent == null) return !t.m_GO.m_IsAsset;
                    t = t.m_Parent;
                }
            }
        }

        // activeSelf up to the root, ignoring whether the root is in the scene (used by component lookups, so
        // they also work on prefab assets)
        internal bool ActiveChain
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent) if (!t.m_GO.m_Active) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value || m_Destroyed) return;
            bool was = activeInHierarchy;
            m_Active = value;
            bool now = activeInHierarchy;
            if (was != now) Engine.HierarchyActiveChanged(this, now);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract
                || componentType == typeof(Transform) || componentType.IsInterface)
            {
                Debug.LogError("AddComponent: cannot add a component of type " + componentType);
                return null;
            }
            if (m_Destroyed) return null;
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type req = rc.m_Type0;
                // Unlike Unity, which always adds each type that RequireComponent names, only the
                // first type is read here, and it is added only when Placeholders.CanMake accepts
                // it.
                if (req != null && FindComponent(req) == null && Placeholders.CanMake(req)) AddComponent(req);
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (m_Placeholder) { Placeholders.Fill(c); StandIn.RaisePlaceholderFilled(c); }
            if (activeInHierarchy) Engine.ActivateComponent(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.m_GO = this;
            m_Components.Add(c);
            if (c is Camera) Engine.cameras.Add((Camera)c);
        }

        internal Component FindComponent(Type type)
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                Component c = m_Components[i];
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        // Placeholders answer with a new component when they lack one and it can be made.
        internal Component FindOrMake(Type type)
        {
            Component c = FindComponent(type);
            if (c == null && m_Placeholder && !m_Destroyed && Placeholders.CanMake(type)) c = AddComponent(type);
            return c;
        }

        /// <summary>
        /// On a placeholder object, a missing component that Placeholders.CanMake accepts is added
        /// and returned, where Unity's GetComponent gives null.
        /// </summary>
        public T GetComponent<T>() { return (T)(object)FindOrMake(typeof(T)); }
        public Component GetComponent(Type type) { return FindOrMake(type); }

        public T[] GetComponents<T>() { return Engine.ToArray<T>(CollectComponents(typeof(T), false, true, false)); }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

        public Component GetComponentInChildren(Type type)
        {
            var list = CollectComponents(type, true, false, true);
            if (list.Count > 0) return list[0];
            if (m_Placeholder && !m_Destroyed && ActiveChain && Placeholders.CanMake(type)) return AddComponent(type);
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return Engine.ToArray<T>(CollectComponents(typeof(T), true, false, false)); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Engine.ToArray<T>(CollectComponents(typeof(T), true, includeInactive, false)); }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GO.ActiveChain) continue;
                Component c = t.m_GO.FindComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        void AddMatches(Type type, List<Component> into)
        {
            foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) into.Add(c);
        }

        internal List<Component> CollectComponents(Type type, bool children, bool includeInactive, bool firstOnly)
        {
            var list = new List<Component>();
            Collect(this, type, children, includeInactive, firstOnly, list);
            return list;
        }

        static void Collect(GameObject go, Type type, bool children, bool includeInactive, bool firstOnly, List<Component> into)
        {
            if (!includeInactive && !go.ActiveChain) return;
            go.AddMatches(type, into);
            if (!children) return;
            foreach (Transform ch in go.m_Transform.m_Children)
            {
                if (firstOnly && into.Count > 0) return;
                Collect(ch.m_GO, type, true, includeInactive, firstOnly, into);
            }
        }

        // ---- messages ----
        public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, null, false, false); }
        /// <summary>
        /// The options argument is ignored, so no error is logged when nothing receives the
        /// message, unlike Unity with SendMessageOptions.RequireReceiver.
        /// </summary>
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Messages.Send(this, methodName, parameter, true, true); }
    }
}
