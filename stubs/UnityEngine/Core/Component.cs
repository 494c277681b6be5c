// Stand-in for UnityEngine's Component and Behaviour: the owner GameObject, GetComponent* forwarding, tag,
// SendMessage; Behaviour.enabled runs Awake/OnEnable/OnDisable as the behaviour goes live or not.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_gameObject;

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject?.m_transform;
        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
        public override string name
        {
            get { return ReferenceEquals(m_gameObject, null) ? base.name : m_gameObject.name; }
            set { if (ReferenceEquals(m_gameObject, null)) base.name = value; else m_gameObject.name = value; }
        }
        public bool CompareTag(string t) => m_gameObject.CompareTag(t);

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_gameObject.GetComponent(type);
        public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => m_gameObject.GetComponentInParent<T>(includeInactive);

        public void SendMessage(string methodName, SendMessageOptions options) => m_gameObject.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => m_gameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool m_enabled = true;
        [NonSerialized] internal bool m_awoken, m_live, m_started, m_queued;

        public bool enabled
        {
            get { return m_enabled; }
            set { if (m_enabled == value) return; m_enabled = value; Refresh(); }
        }
        public bool isActiveAndEnabled => m_live;

        /// <summary>Awake once the object is active; OnEnable/OnDisable as (enabled and active) changes.
        /// Inside a scene build or an Instantiate the calls wait until the whole tree is made.</summary>
        internal void Refresh()
        {
            if (m_destroyed || ReferenceEquals(m_gameObject, null)) return;
            bool active = m_gameObject.activeInHierarchy;
            if (active && (!m_awoken || (m_enabled && !m_live)) && EngineLoop.Defer(this)) return;
            if (active && !m_awoken)
            {
                m_awoken = true;
                Messages.Call(this, "Awake");
                if (m_destroyed) return;
                active = m_gameObject.activeInHierarchy;
            }
            if (active && m_enabled && !m_live)
            {
                m_live = true;
                Messages.Call(this, "OnEnable");
            }
            else if (m_live && !(active && m_enabled))
            {
                m_live = false;
                Messages.Call(this, "OnDisable");
            }
            if (!m_gameObject.activeInHierarchy && this is MonoBehaviour mb) mb.StopAllCoroutines();
        }
    }
}
