// Stand-in for the Unity engine (UnityEngine): Transform (hierarchy and local/world position, rotation, scale).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only World is defined; Unity also has Self, the default space for Translate and Rotate.
    /// </summary>
    public enum Space { World = 0 }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = Quaternion.Normalize(value); } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        // ---- points and directions ----
        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 v = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
            return m_Parent == null ? v : m_Parent.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 v = m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
            return DivScale(Quaternion.Inverse(m_LocalRotation) * (v - m_LocalPosition), m_LocalScale);
        }

        static Vector3 DivScale(Vector3 v, Vector3 s)
        {
            return new Vector3(s.x != 0f ? v.x / s.x : 0f, s.y != 0f ? v.y / s.y : 0f, s.z != 0f ? v.z / s.z : 0f);
        }

        // ---- movement ----
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += translation;
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = m_LocalRotation * Quaternion.Euler(eulers);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, Vector3.up);
        }

        // ---- hierarchy ----
        /// <summary>Setting the parent keeps the world position, rotation and scale (as SetParent(p, true)).</summary>
        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }

        public Transform root
        {
            get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; }
        }

        public int childCount { get { return m_Children.Count; } }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_Parent)) return;
            if (!ReferenceEquals(p, null) && (p.m_Destroyed || p.IsChildOf(this)))
            {
                Debug.LogError("SetParent: cannot make " + name + " a child of " + p.name);
                return;
            }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool wasActive = m_GO.activeInHierarchy;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                localScale = m_Parent == null ? ws : DivScale(ws, m_Parent.lossyScale);
            }
            bool nowActive = m_GO.activeInHierarchy;
            if (wasActive != nowActive) Engine.HierarchyActiveChanged(m_GO, nowActive);
        }

        internal void SetParentRaw(Transform p)
        {
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p != null)
            {
                p.m_Children.Add(this);
                m_GO.m_DontDestroy = false;
            }
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.m_Parent) if (t == parent) return true;
            return false;
        }

        public Transform GetChild(int index)
        {
            // On a placeholder, an index past the end creates children named Child0, Child1 and so
            // on up to that index, where Unity would throw. For example, GetChild(2) on a
            // childless placeholder adds Child0, Child1 and Child2.
            if (index >= m_Children.Count && m_GO.m_Placeholder && !m_Destroyed)
                while (m_Children.Count <= index) Placeholders.NewChild(this, "Child" + m_Children.Count);
            if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }

        /// <summary>Finds a descendant by name or path "a/b/c". A placeholder creates the missing path.</summary>
        public Transform Find(string n)
        {
            if (n == null) throw new ArgumentNullException("n");
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform found = null;
                if (part == "..") found = t.m_Parent;
                else foreach (Transform c in t.m_Children) if (c.m_GO.m_Name == part) { found = c; break; }
                // A missing path part under a live placeholder is created instead of giving null
                // as Unity does, so Find("a/b") on a placeholder builds a and then b.
                if (found == null && t.m_GO.m_Placeholder && !t.m_Destroyed && part != "..") found = Placeholders.NewChild(t, part);
                if (found == null) return null;
                t = found;
            }
            return t;
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
