// Stand-in for the Unity engine's Transform: a real parent/child hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform m_parent;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return m_parent; } set { SetParent(value); } }
        public Transform root { get { return m_parent == null ? this : m_parent.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            var pos = position;
            var rot = rotation;
            var scale = lossyScale;
            bool was = gameObject.activeInHierarchy;
            if (m_parent != null) m_parent.children.Remove(this);
            m_parent = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            if (was != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject, !was);
        }

        /// <summary>
        /// Only direct children with exactly this name are found, while Unity's Transform.Find also
        /// takes a path such as "a/b" to reach deeper children.
        /// </summary>
        public Transform Find(string n)
        {
            foreach (var c in children) if (c.name == n) return c;
            return null;
        }

        public Vector3 lossyScale
        {
            get
            {
                var s = m_parent == null ? Vector3.one : m_parent.lossyScale;
                return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
            }
        }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
            set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        /// <summary>
        /// This is read-only here, while Unity's localEulerAngles can also be set.
        /// </summary>
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            var s = lossyScale;
            return position + rotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
        }

        /// <summary>
        /// Only this two-argument form exists; Unity also offers LookAt(Vector3) with world up as
        /// its default, and overloads that take a Transform.
        /// </summary>
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var forward = worldPosition - position;
            if (forward.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(forward, worldUp);
        }
    }
}
