// Stand-in for Unity's 3D physics as used for clicks: box colliders and Physics.Raycast along +z.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal static List<Collider> s_all = new List<Collider>();

        public bool enabled = true;

        internal override void OnAttach() { s_all.Add(this); }
        internal override void OnDetach() { s_all.Remove(this); }

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center = Vector3.zero;

        // World box: center through the transform, size scaled by the lossy scale (rotation ignored).
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
            }
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Vector3 normal;
        public float distance;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }

        /// <summary>Hits the nearest (lowest z) active, enabled BoxCollider whose world x/y box holds the ray's x/y.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Collider.s_all.ToArray())
            {
                if (c.m_destroyed || !c.enabled || !c.m_go.Live || !(c is BoxCollider)) continue;
                Bounds b = c.bounds;
                Vector3 lo = b.min, hi = b.max;
                // The ray's direction is never read: every cast runs toward +z from the origin's x
                // and y, and the hit normal is always Vector3.back, whereas Unity casts along
                // ray.direction and reports the surface's real normal.
                if (ray.origin.x < lo.x || ray.origin.x > hi.x || ray.origin.y < lo.y || ray.origin.y > hi.y) continue;
                if (hi.z < ray.origin.z) continue;
                // A ray that starts inside a box hits it at distance 0, unlike Unity, where a
                // raycast does not detect a collider that contains its origin.
                float z = Math.Max(lo.z, ray.origin.z);
                float d = z - ray.origin.z;
                if (d > maxDistance || (found && d >= hitInfo.distance)) continue;
                found = true;
                hitInfo.collider = c;
                hitInfo.point = new Vector3(ray.origin.x, ray.origin.y, z);
                hitInfo.normal = Vector3.back;
                hitInfo.distance = d;
            }
            return found;
        }
    }
}
