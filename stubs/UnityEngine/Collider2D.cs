// Stand-in for the Unity engine's 2D colliders and Physics2D's point query: a box or polygon shape in the object's local
// space (offset, size, points) placed by its transform, giving world bounds and point containment.
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        /// <summary>The shape's corners in local space, offset included.</summary>
        internal virtual Vector2[] Outline() { return new Vector2[0]; }
        internal virtual bool ContainsLocal(Vector2 p) { return false; }

        bool InWorld { get { return enabled && gameObject.activeInHierarchy; } }

        /// <summary>The world-space box around the shape; empty when the collider is disabled or its object inactive.</summary>
        public Bounds bounds
        {
            get
            {
                if (!InWorld) return new Bounds();
                var corners = Outline().Select(p => transform.TransformPoint(new Vector3(p.x, p.y, 0f))).ToArray();
                if (corners.Length == 0) return new Bounds(transform.position, Vector3.zero);
                var min = new Vector3(corners.Min(c => c.x), corners.Min(c => c.y), transform.position.z);
                var max = new Vector3(corners.Max(c => c.x), corners.Max(c => c.y), transform.position.z);
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        public bool OverlapPoint(Vector2 point)
        {
            if (!InWorld) return false;
            var local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            return ContainsLocal(new Vector2(local.x, local.y));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2[] Outline()
        {
            var h = size * 0.5f;
            return new[] { offset - h, offset + new Vector2(h.x, -h.y), offset + h, offset + new Vector2(-h.x, h.y) };
        }

        internal override bool ContainsLocal(Vector2 p)
        {
            return Mathf.Abs(p.x - offset.x) <= size.x * 0.5f && Mathf.Abs(p.y - offset.y) <= size.y * 0.5f;
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        /// <summary>The path's corners in local space; a unit square until the host sets them.</summary>
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        internal override Vector2[] Outline() { return points.Select(p => p + offset).ToArray(); }

        /// <summary>Even-odd rule: a ray to the right from the point crosses the outline an odd number of times.</summary>
        internal override bool ContainsLocal(Vector2 p)
        {
            var v = Outline();
            bool inside = false;
            for (int i = 0, j = v.Length - 1; i < v.Length; j = i++)
                if ((v[i].y > p.y) != (v[j].y > p.y) && p.x < (v[j].x - v[i].x) * (p.y - v[i].y) / (v[j].y - v[i].y) + v[i].x)
                    inside = !inside;
            return inside;
        }
    }

    public static class Physics2D
    {
        const int IgnoreRaycastLayer = 2;

        /// <summary>The enabled collider on an active object that holds the point, the one with the lowest z if several do; null if none.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            return Engine.objects.Where(go => !go.destroyed && go.activeInHierarchy && go.layer != IgnoreRaycastLayer)
                .SelectMany(go => go.components.OfType<Collider2D>())
                .Where(c => c.OverlapPoint(point))
                .OrderBy(c => c.transform.position.z).FirstOrDefault();
        }
    }
}
