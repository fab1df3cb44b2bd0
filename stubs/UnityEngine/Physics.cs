// Stand-in for the engine's physics and navigation (UnityEngine): colliders as spheres and
// axis-aligned boxes, raycasts that give the nearest hit (a collider holding the ray's origin is
// not hit), OverlapSphere, a flat navigation mesh at y = 0, and agents that move straight to
// their destination and face the way they go.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Behaviour
    {
        public Vector3 center;
        internal abstract bool Contains(Vector3 point);
        internal abstract float? Hit(Vector3 origin, Vector3 direction);
        internal abstract Vector3 Closest(Vector3 point);
    }

    public class SphereCollider : Collider
    {
        /// <summary>
        /// The radius is used as is; Unity scales a sphere collider's radius by the largest axis of
        /// the transform's scale.
        /// </summary>
        public float radius = 0.5f;
        Vector3 World { get { return transform.TransformPoint(center); } }
        internal override bool Contains(Vector3 p) { return Vector3.Distance(p, World) < radius; }
        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 d = p - World;
            return d.magnitude <= radius ? p : World + d.normalized * radius;
        }
        internal override float? Hit(Vector3 o, Vector3 dir)
        {
            Vector3 m = o - World;
            float b = Vector3.Dot(m, dir), c = Vector3.Dot(m, m) - radius * radius, disc = b * b - c;
            if (disc < 0) return null;
            float t = -b - (float)Math.Sqrt(disc);
            return t >= 0 ? t : (float?)null;
        }
    }

    /// <summary>
    /// The box ignores the transform's rotation and scale. Min and Max are the world center plus or
    /// minus half of size, so the box is always axis-aligned, whereas a Unity box collider turns
    /// and scales with its object.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        Vector3 Min { get { return transform.TransformPoint(center) - size / 2f; } }
        Vector3 Max { get { return transform.TransformPoint(center) + size / 2f; } }
        internal override bool Contains(Vector3 p)
        {
            Vector3 a = Min, b = Max;
            return p.x > a.x && p.x < b.x && p.y > a.y && p.y < b.y && p.z > a.z && p.z < b.z;
        }
        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 a = Min, b = Max;
            return new Vector3(Mathf.Clamp(p.x, a.x, b.x), Mathf.Clamp(p.y, a.y, b.y), Mathf.Clamp(p.z, a.z, b.z));
        }
        internal override float? Hit(Vector3 o, Vector3 dir)
        {
            float tmin = 0, tmax = float.MaxValue;
            float[] os = { o.x, o.y, o.z }, ds = { dir.x, dir.y, dir.z }, mins = { Min.x, Min.y, Min.z }, maxs = { Max.x, Max.y, Max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f) { if (os[i] < mins[i] || os[i] > maxs[i]) return null; continue; }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return null;
            }
            return tmin;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        static IEnumerable<Collider> Colliders()
        {
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Collider c in go.GetComponents<Collider>())
                        if (c.enabled) yield return c;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, float.MaxValue); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            foreach (Collider c in Colliders())
            {
                if (c.Contains(origin)) continue;
                float? t = c.Hit(origin, dir);
                if (t.HasValue && t.Value <= best)
                {
                    best = t.Value;
                    hitInfo = new RaycastHit { collider = c, distance = t.Value, point = origin + dir * t.Value };
                }
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c => Vector3.Distance(c.Closest(position), position) <= radius).ToArray();
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    /// <summary>The whole plane y = 0 is walkable.</summary>
    public static class NavMesh
    {
        public const int AllAreas = -1;
        /// <summary>
        /// areaMask is ignored, and the hit is the point straight above or below on y = 0; Unity
        /// looks for the nearest point on the baked mesh within maxDistance.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
            return Math.Abs(sourcePosition.y) <= maxDistance;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public Vector3 destination;
        public bool hasPath;
        public bool isStopped;

        public bool SetDestination(Vector3 target) { destination = target; hasPath = true; return true; }
        public void Stop() { isStopped = true; }
        public void Resume() { isStopped = false; }

        Vector3 ToGo { get { Vector3 d = destination - transform.position; d.y = 0; return d; } }
        public float remainingDistance { get { return hasPath ? ToGo.magnitude : 0f; } }
        public Vector3 desiredVelocity
        {
            get { return !hasPath || isStopped || !enabled || remainingDistance <= stoppingDistance ? Vector3.zero : ToGo.normalized * speed; }
        }

        /// <summary>Called by the engine each frame, after the scripts' Update.</summary>
        internal void Move()
        {
            Vector3 v = desiredVelocity;
            if (v == Vector3.zero) return;
            float step = Math.Min(speed * Time.deltaTime, remainingDistance - stoppingDistance);
            // The agent faces its velocity at once and moves at full speed from the first frame;
            // Unity's agent is limited by its acceleration and angular speed.
            transform.rotation = Quaternion.LookRotation(v);
            transform.position += v.normalized * step;
        }

        internal static void MoveAll()
        {
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (NavMeshAgent a in go.GetComponents<NavMeshAgent>()) a.Move();
        }
    }
}
