// Stands in for UnityEngine.GameObject and Component: components, activation, tags, messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_Active = true;
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when a tag not defined in the project
        /// is assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => m_Active;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent) if (!t.gameObject.m_Active) return false;
                return !destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value || destroyed) return;
            m_Active = value;
            Engine.Refresh(this);
        }

        public bool CompareTag(string t) => tag == t;

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Ser.Create(typeof(T));
            Attach(c);
            if (c is MonoBehaviour mb) Engine.Sync(mb);
            return c;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool all, List<T> list)
        {
            if (!all && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform c in go.transform.children.ToArray()) Collect(c.gameObject, all, list);
        }
        public T GetComponentInParent<T>()
        {
            // Inactive parents are searched too here; Unity's GetComponentInParent with no
            // argument skips components on inactive objects.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        // Calls the named method (any visibility, most derived) on every MonoBehaviour of this object.
        public void SendMessage(string methodName)
        {
            // A message nobody handles passes silently here, and only parameterless methods are
            // found; Unity's default SendMessage logs an error when there is no receiver.
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed) Engine.Call(mb, methodName);
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour mb) Engine.Kill(mb);
            c.destroyed = true;
            components.Remove(c);
        }

        internal void DestroyTree()
        {
            foreach (Component c in components.ToArray()) if (c is MonoBehaviour mb) Engine.Kill(mb);
            foreach (Transform ch in transform.children.ToArray()) ch.gameObject.DestroyTree();
            foreach (Component c in components) c.destroyed = true;
            transform.AttachTo(null);
            destroyed = true;
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.transform;
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
    }
}
