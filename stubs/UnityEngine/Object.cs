// Stand-in for the Unity engine's Object: a name, and equal to null once destroyed, as Unity's objects are.
namespace UnityEngine
{
    /// <summary>
    /// Only three of Unity's HideFlags are defined, with the same values as Unity's; None, the
    /// DontSave flags and HideAndDontSave are missing.
    /// </summary>
    public enum HideFlags { HideInHierarchy = 1, HideInInspector = 2, NotEditable = 8 }

    public class Object
    {
        string m_name;
        internal bool destroyed;

        public string name
        {
            get { return this is Component c && c.gameObject != null ? c.gameObject.name : m_name; }
            set { if (this is Component c && c.gameObject != null) c.gameObject.name = value; else m_name = value; }
        }

        public HideFlags hideFlags { get; set; }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target is Component c ? c.gameObject : target as GameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        /// <summary>The first component of type T on an active object, or null.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Engine.objects)
                if (go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is T found) return found;
            return null;
        }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
    }
}
