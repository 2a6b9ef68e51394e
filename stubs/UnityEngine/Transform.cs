// Stands in for UnityEngine.Transform: the hierarchy; world position is the parents' positions plus the local one.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform m_Parent;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        // Rotation and scale are kept as values only; they do not enter the world position.
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
            set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public int childCount => children.Count;
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
        /// throws a UnityException for a child out of bounds.
        /// </summary>
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_Parent)) return;
            for (Transform t = p; t != null; t = t.m_Parent) if (t == this) return;
            Vector3 world = position;
            AttachTo(p);
            if (worldPositionStays) position = world;
            Engine.Refresh(gameObject);
        }

        internal void AttachTo(Transform p)
        {
            m_Parent?.children.Remove(this);
            m_Parent = p;
            p?.children.Add(this);
        }
    }
}
