// Stand-in for the Unity engine's 2D colliders and Physics2D's point query: a box about the object's origin (a BoxCollider2D's size; a unit square for a PolygonCollider2D, whose points no caller sets) placed by its transform, giving world bounds and point containment.
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        /// <summary>The box's size in the object's local space.</summary>
        internal virtual Vector2 LocalSize { get { return Vector2.one; } }

        bool InWorld { get { return enabled && gameObject.activeInHierarchy; } }

        /// <summary>The world-space box around the shape; empty when the collider is disabled or its object inactive.</summary>
        public Bounds bounds
        {
            get
            {
                if (!InWorld) return new Bounds();
                var h = LocalSize * 0.5f;
                var corners = new[] { new Vector3(-h.x, -h.y, 0f), new Vector3(h.x, -h.y, 0f), new Vector3(h.x, h.y, 0f), new Vector3(-h.x, h.y, 0f) }
                    .Select(p => transform.TransformPoint(p)).ToArray();
                var min = new Vector3(corners.Min(c => c.x), corners.Min(c => c.y), transform.position.z);
                var max = new Vector3(corners.Max(c => c.x), corners.Max(c => c.y), transform.position.z);
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        public bool OverlapPoint(Vector2 point)
        {
            if (!InWorld) return false;
            var local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            var h = LocalSize * 0.5f;
            return Mathf.Abs(local.x) <= h.x && Mathf.Abs(local.y) <= h.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2 LocalSize { get { return size; } }
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    public static class Physics2D
    {
        /// <summary>The enabled collider on an active object that holds the point, the one with the lowest z if several do; null if none.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            return Engine.objects.SelectMany(go => go.components.OfType<Collider2D>())
                .Where(c => c.OverlapPoint(point))
                .OrderBy(c => c.transform.position.z).FirstOrDefault();
        }
    }
}
