// Stand-in for the Unity engine (UnityEngine): UnityEngine.Object (identity, "destroyed == null" semantics,
// Instantiate, Destroy, DontDestroyOnLoad, FindObjectOfType).
using System;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal string m_Name = "";
        internal bool m_Destroyed;
        internal bool m_DestroyPending;
        int m_Id = ++nextId;

        public HideFlags hideFlags { get; set; }

        public string name
        {
            get
            {
                var c = this as Component;
                if (c != null) return c.m_GO != null ? c.m_GO.m_Name : m_Name;
                return m_Name;
            }
            set
            {
                var c = this as Component;
                if (c != null && c.m_GO != null) c.m_GO.m_Name = value; else m_Name = value;
            }
        }

        // ---- "destroyed objects compare equal to null" ----
        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = ReferenceEquals(x, null), yn = ReferenceEquals(y, null);
            if (xn && yn) return true;
            if (yn) return !Alive(x);
            if (xn) return !Alive(y);
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return Alive(exists); }

        public override bool Equals(object other)
        {
            if (ReferenceEquals(other, null)) return !Alive(this);
            var o = other as Object;
            return !ReferenceEquals(o, null) && this == o;
        }

        public override int GetHashCode() { return m_Id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // ---- Instantiate ----
        public static Object Instantiate(Object original) { return Cloner.Instantiate(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); o.m_Id = ++nextId; o.m_Destroyed = false; o.m_DestroyPending = false; o.AfterShallowCopy(); return o; }
        internal virtual void AfterShallowCopy() { }

        // ---- Destroy ----
        /// <summary>Destroys obj at the end of the current frame (of the next frame when called outside the loop).</summary>
        public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (ReferenceEquals(go, null) && target is Component) go = ((Component)target).gameObject;
            if (ReferenceEquals(go, null)) return;
            if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go.m_DontDestroy = true;
        }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { var l = Engine.FindObjects(type); return l.Count > 0 ? l[0] : null; }
    }
}
