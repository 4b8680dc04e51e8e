// Part of the stand-in for the Unity engine: rays, box colliders and ray casts against them.
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 dir;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }

        public Vector3 origin { get; set; }
        public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
        public Vector3 GetPoint(float distance) => origin + dir * distance;
        public override string ToString() => "Origin: " + origin + ", Dir: " + dir;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        /// <summary>
        /// A Collider2D here, where Unity's RaycastHit.collider is a 3D Collider.
        /// </summary>
        public Collider2D collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        // World box around the rectangle's corners, flat at the transform's world z.
        public override Bounds bounds
        {
            get
            {
                float z = transform.position.z;
                Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, z), hi = new Vector3(float.MinValue, float.MinValue, z);
                for (int i = 0; i < 4; i++)
                {
                    Vector2 c = offset + new Vector2((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f) * size;
                    Vector3 w = transform.TransformPoint(c);
                    lo.x = System.Math.Min(lo.x, w.x); lo.y = System.Math.Min(lo.y, w.y);
                    hi.x = System.Math.Max(hi.x, w.x); hi.y = System.Math.Max(hi.y, w.y);
                }
                return new Bounds((lo + hi) * 0.5f, hi - lo);
            }
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity);

        // Nearest enabled box collider of an active object the ray meets within maxDistance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            float best = maxDistance;
            bool found = false;
            foreach (BoxCollider2D c in Object.FindObjectsOfType<BoxCollider2D>())
            {
                if (!c.enabled) continue;
                float d;
                if (c.bounds.IntersectRay(ray, out d) && d <= best)
                {
                    best = d;
                    found = true;
                    hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c };
                }
            }
            return found;
        }
    }
}
