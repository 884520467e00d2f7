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

        public T GetComponent<T>() { return m_GO.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_GO.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_GO.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_GO.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GO.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_GO.GetComponentInParent<T>(); }

        public void SendMessage(string methodName, SendMessageOptions options) { m_GO.SendMessage(methodName, options); }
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

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopAllCoroutines() { Engine.StopCoroutine(this); }

        /// <summary>Calls the named method after 'time' seconds of scaled time (in the frame's pass after
        /// Update), also when the object is inactive or the script disabled then (only coroutines stop).</summary>
        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
        public void CancelInvoke() { Engine.CancelInvoke(this); }
    }
}
