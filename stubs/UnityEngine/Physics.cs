// Unity engine stand-in (plain stand-in): colliders, rigidbody, character controller and physics queries answered from the colliders in the scene; trigger messages when collider spheres overlap.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public class Collider : Component
    {
        bool enabledValue = true;
        public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        internal bool Live { get { return enabledValue && !destroyed && gameObject != null && gameObject.activeInHierarchy; } }
        internal virtual Vector3 WorldCenter { get { return transform.position; } }
        internal virtual float WorldRadius { get { return 0.5f; } }

        /// <summary>Distance along the ray at which a sphere of the given radius first touches this collider, or -1.</summary>
        internal virtual float Cast(Vector3 origin, Vector3 dir, float radius)
        {
            return Physics.RaySphere(origin, dir, WorldCenter, WorldRadius + radius);
        }
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }
        internal override Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal override float WorldRadius { get { var s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
        internal override Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        Vector3 HalfExtents { get { var s = Vector3.Scale(transform.lossyScale, size) * 0.5f; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); } }
        internal override float WorldRadius { get { return HalfExtents.magnitude; } }

        internal override float Cast(Vector3 origin, Vector3 dir, float radius)
        {
            var c = WorldCenter;
            var e = HalfExtents + new Vector3(radius, radius, radius);
            var o = Quaternion.Inverse(transform.rotation) * (origin - c);
            var d = Quaternion.Inverse(transform.rotation) * dir;
            float tmin = 0f, tmax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float oi = o[i], di = d[i], ei = e[i];
                if (Mathf.Abs(di) < 1e-6f) { if (oi < -ei || oi > ei) return -1f; continue; }
                float t1 = (-ei - oi) / di, t2 = (ei - oi) / di;
                if (t1 > t2) { var tmp = t1; t1 = t2; t2 = tmp; }
                tmin = Mathf.Max(tmin, t1);
                tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) return -1f;
            }
            return tmin > 0f ? tmin : -1f;
        }
    }

    public class CharacterController : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public Vector3 center { get; set; }
        public Vector3 velocity { get; private set; }
        internal override Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal override float WorldRadius { get { return radius; } }

        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
            return CollisionFlags.None;
        }

    }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode) { velocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? force / (mode == ForceMode.Impulse ? mass : 1f) : force * Time.deltaTime; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        internal static float RaySphere(Vector3 origin, Vector3 dir, Vector3 center, float r)
        {
            var oc = origin - center;
            float b = Vector3.Dot(oc, dir);
            float c = Vector3.Dot(oc, oc) - r * r;
            if (c <= 0f) return -1f;
            float disc = b * b - c;
            if (disc < 0f || b > 0f) return -1f;
            return -b - Mathf.Sqrt(disc);
        }

        static IEnumerable<Collider> Colliders(int layerMask, QueryTriggerInteraction q)
        {
            return Object.FindObjectsOfType<Collider>().Where(c => c.Live && ((1 << c.gameObject.layer) & layerMask) != 0 && !(c.isTrigger && q == QueryTriggerInteraction.Ignore));
        }

        static List<RaycastHit> Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            var dir = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (var c in Colliders(layerMask, q))
            {
                float t = c.Cast(origin, dir, radius);
                if (t < 0f || t > maxDistance) continue;
                var p = origin + dir * t;
                var n = (p - c.WorldCenter); n.y = 0f;
                hits.Add(new RaycastHit { collider = c, distance = t, point = p, normal = n.sqrMagnitude > 0f ? n.normalized : -dir });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(origin, 0f, direction, maxDistance, layerMask, q).Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var hits = Cast(origin, 0f, direction, maxDistance, layerMask, q);
            hitInfo = hits.FirstOrDefault();
            return hits.Count > 0;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var hits = Cast(origin, radius, direction, maxDistance, layerMask, q);
            hitInfo = hits.FirstOrDefault();
            return hits.Count > 0;
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return SphereCast(ray.origin, radius, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(origin, radius, direction, maxDistance, layerMask, q).ToArray();
        }

        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return SphereCastAll(ray.origin, radius, ray.direction, maxDistance, layerMask);
        }


        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>The trigger pass of the player loop: OnTriggerEnter/Stay/Exit for trigger colliders whose spheres overlap another collider.</summary>
        internal static void TriggerPass()
        {
            var all = Object.FindObjectsOfType<Collider>().Where(c => c.Live).ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in all)
            {
                if (!a.isTrigger) continue;
                foreach (var b in all)
                {
                    if (a == b || a.gameObject == b.gameObject) continue;
                    if ((a.WorldCenter - b.WorldCenter).magnitude > a.WorldRadius + b.WorldRadius) continue;
                    now.Add((a, b));
                }
            }
            foreach (var pair in now)
            {
                var msg = touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
                Deliver(pair.Item1, msg, pair.Item2);
                Deliver(pair.Item2, msg, pair.Item1);
            }
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
            {
                if (pair.Item1.destroyed || pair.Item2.destroyed) continue;
                Deliver(pair.Item1, "OnTriggerExit", pair.Item2);
                Deliver(pair.Item2, "OnTriggerExit", pair.Item1);
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        internal static void Clear() { touching.Clear(); }

        static void Deliver(Collider to, string message, Collider other)
        {
            if (to.destroyed || to.gameObject == null || !to.gameObject.activeInHierarchy) return;
            foreach (var mb in to.gameObject.GetComponents<MonoBehaviour>())
                if (mb.isOn) Messages.Send(mb, message, other);
        }
    }
}
