// Stand-in for the Unity engine: Component and Behaviour, the parts attached to a GameObject.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }

        public Transform transform { get { return m_gameObject.transform; } }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        internal override string GetName() { return m_gameObject.name; }
        internal override void SetName(string value) { m_gameObject.name = value; }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }

        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field here, where Unity has a property, so setting it calls no OnEnable
        /// or OnDisable.
        /// </summary>
        public bool enabled = true;

        public bool isActiveAndEnabled { get { return enabled && m_gameObject.activeInHierarchy; } }
    }
}
