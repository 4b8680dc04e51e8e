// Part of the stand-in for the Unity engine: axis-aligned boxes.
namespace UnityEngine
{
    public struct Bounds
    {
        /// <summary>
        /// These are public fields here, where Unity has properties, so setting one axis as in
        /// b.center.x = 1 compiles here but not in Unity.
        /// </summary>
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

        public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        // Slab test; distance is along the ray (0 when the origin is inside).
        public bool IntersectRay(Ray ray, out float distance)
        {
            distance = 0f;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            Vector3 lo = min, hi = max;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i];
                if (System.Math.Abs(d) < 1e-8f)
                {
                    if (o < lo[i] || o > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o) / d, t2 = (hi[i] - o) / d;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                near = System.Math.Max(near, t1);
                far = System.Math.Min(far, t2);
                if (near > far || far < 0f) return false;
            }
            distance = System.Math.Max(near, 0f);
            return true;
        }

        public override string ToString() => "Center: " + center + ", Extents: " + extents;
    }
}
