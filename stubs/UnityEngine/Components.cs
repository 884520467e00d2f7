// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GO;

        public GameObject gameObject { get { return m_GO; } }
        public Transform transform { get { return m_GO != null ? m_GO.transform : null; } }
        public string tag { get { return m_GO.tag; } set { m_GO.tag = value; } }
        public bool CompareTag(string tag) { return m_GO.tag == tag; }

        public T GetComponent<T>() { return m_GO.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GO.GetComponent(type); }
        public T[] GetComponents<T>() { return m_GO.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return m_GO.GetComponents(type); }
        public T GetComponentInChildren<T>() { return m_GO.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_GO.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return m_GO.GetComponentInChildren(type); }
        public T[] GetComponentsInChildren<T>() { return m_GO.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GO.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_GO.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return m_GO.GetComponentInParent<T>(); }
        public Component GetComponentInParent(Type type) { return m_GO.GetComponentInParent(type); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return m_GO.GetComponentsInParent<T>(includeInactive); }

        public void SendMessage(string methodName) { m_GO.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_GO.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_GO.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GO.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName) { m_GO.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object parameter) { m_GO.BroadcastMessage(methodName, parameter); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { m_GO.BroadcastMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_GO.BroadcastMessage(methodName, parameter, options); }
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;

        /// <summary>Disabling stops Update/LateUpdate/FixedUpdate (OnDisable is called); coroutines keep running.</summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                var mb = this as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) return;
                if (value) { if (mb.m_Awoken && m_GO.activeInHierarchy) Engine.Enable(mb); }
                else if (mb.m_Live) Engine.Disable(mb);
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && m_GO != null && m_GO.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        // player-loop state (not serialized)
        internal bool m_Awoken;
        internal bool m_Live;        // OnEnable called and not disabled since: receives Update etc.
        internal bool m_InLiveList;
        internal bool m_Started;
        internal Messages.TypeInfo m_Info;
        internal Action m_Update, m_LateUpdate, m_FixedUpdate;

        public bool useGUILayout { get; set; } = true;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutine(this, routine, null); }
        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutine(this, null, routine); }
        public void StopAllCoroutines() { Engine.StopCoroutine(this, null, null); }

        /// <summary>Calls the named method after 'time' seconds of scaled time (in the frame's pass after
        /// Update), also when the object is inactive or the script disabled then (only coroutines stop).</summary>
        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return Engine.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
