// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (lookups forward to the GameObject; enabled drives OnEnable/OnDisable).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_go;
        [NonSerialized] internal bool m_awoken;

        public GameObject gameObject { get { return m_go; } }
        public Transform transform { get { return (object)m_go != null ? m_go.transform : null; } }

        /// <summary>
        /// A tag that is not defined just compares false here, while Unity's CompareTag reports an
        /// error for it.
        /// </summary>
        public bool CompareTag(string t) { return m_go.tag == t; }

        public T GetComponent<T>() { return m_go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_go.GetComponent(type); }
        public T GetComponentInChildren<T>() { return m_go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_go.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return m_go.GetComponentInParent<T>(); }

        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_go.SendMessage(methodName, value, options); }

        // Registries (cameras, colliders, animators) hook these.
        internal virtual void OnAttach() { }
        internal virtual void OnDetach() { }

        // Copies this component's state from the one it is cloned from (Instantiate).
        internal virtual void CopyFrom(Component src, Dictionary<object, object> map)
        {
            Cloner.CopyFields(src, this, map);
        }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        [NonSerialized] internal bool m_enableCalled;   // OnEnable ran and OnDisable did not since
        [NonSerialized] internal bool m_started;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                EngineLoop.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return m_enableCalled && !m_destroyed; } }
    }
}
