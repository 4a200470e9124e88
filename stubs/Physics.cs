// Stand-in for the game engine's physics queries (UnityEngine.Physics, GeometryUtility): rays and
// spheres tested against the colliders' box bounds, and the camera's view frustum. No body moves by
// itself; collision messages come from the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public struct ContactPoint
    {
        public Collider thisCollider;
        public Collider otherCollider;
    }

    // Sent by the host with OnCollisionEnter, as the physics engine would.
    public class Collision
    {
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts = new ContactPoint[0];
    }

    public static class Physics
    {
        static IEnumerable<Collider> Colliders()
        {
            return Host.Active().SelectMany(g => g.components.OfType<Collider>()).Where(c => !c.destroyed && !(c is WheelCollider));
        }

        // By default every layer but "Ignore Raycast" (layer 2), as the engine does.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
        {
            return Cast(origin, direction, out hit, distance, ~(1 << 2), null);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
        {
            return Cast(origin, direction, out hit, distance, layerMask, null);
        }

        // The nearest box hit along the ray, leaving out the colliders under 'skip'.
        internal static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask, Transform skip)
        {
            hit = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = float.MaxValue;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (skip != null && skip.Hierarchy().Contains(c.transform)) continue;
                float t;
                // The slab test starts at t = 0, so a ray starting inside a box hits it at its
                // origin. Unity's Raycast does not detect colliders the ray starts inside.
                if (!Slab(origin, d, c.bounds, out t) || t > distance || t >= best) continue;
                best = t;
                hit.collider = c;
                hit.point = origin + d * t;
            }
            return hit.collider != null;
        }

        static bool Slab(Vector3 o, Vector3 d, Bounds b, out float t)
        {
            float tmin = 0, tmax = float.MaxValue;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { b.min.x, b.min.y, b.min.z }, maxs = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) { t = 0; return false; }
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            t = tmin;
            return tmin <= tmax;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c =>
            {
                Bounds b = c.bounds;
                Vector3 p = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
                return Vector3.Distance(p, position) <= radius;
            }).ToArray();
        }
    }

    public static class GeometryUtility
    {
        // The six planes of the camera's view, their normals pointing inwards.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Transform t = camera.transform;
            Vector3 p = t.position, f = t.forward, r = t.right, u = t.up;
            double v = camera.fieldOfView * Math.PI / 360.0;
            double h = Math.Atan(Math.Tan(v) * Screen.width / Screen.height);
            float sv = (float)Math.Sin(v), cv = (float)Math.Cos(v), sh = (float)Math.Sin(h), ch = (float)Math.Cos(h);
            return new Plane[] {
                new Plane(f * sh + r * ch, p),
                new Plane(f * sh - r * ch, p),
                new Plane(f * sv + u * cv, p),
                new Plane(f * sv - u * cv, p),
                new Plane(f, p + f * camera.nearClipPlane),
                new Plane(-f, p + f * camera.farClipPlane),
            };
        }

        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (Plane plane in planes)
            {
                Vector3 n = plane.normal, min = bounds.min, max = bounds.max;
                Vector3 farthest = new Vector3(n.x >= 0 ? max.x : min.x, n.y >= 0 ? max.y : min.y, n.z >= 0 ? max.z : min.z);
                if (plane.GetDistanceToPoint(farthest) < 0) return false;
            }
            return true;
        }
    }
}
