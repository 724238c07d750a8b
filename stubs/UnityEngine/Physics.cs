// Stand-in for Unity's engine: colliders as axis-aligned bounds, ray casts, trigger messages, and a
// NavMeshAgent that walks straight to its destination. No physics engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Vector3 center { get; set; }
        internal virtual Vector3 LocalExtents => Vector3.zero;

        /// <summary>World bounds: the shape's box turned by the transform's rotation, scaled by its scale.</summary>
        internal (Vector3 min, Vector3 max) Bounds()
        {
            Transform t = transform;
            Vector3 c = t.TransformPoint(center);
            Vector3 e = Vector3.Scale(LocalExtents, Abs(t.lossyScale));
            Quaternion r = t.rotation;
            Vector3 ax = Abs(r * new Vector3(e.x, 0, 0)), ay = Abs(r * new Vector3(0, e.y, 0)), az = Abs(r * new Vector3(0, 0, e.z));
            Vector3 ext = ax + ay + az;
            return (c - ext, c + ext);
        }
        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
        internal bool Live => !destroyed && enabled && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 LocalExtents => size * 0.5f;
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        internal override Vector3 LocalExtents => new Vector3(radius, radius, radius);
    }

    public class CapsuleCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        internal override Vector3 LocalExtents => new Vector3(radius, Math.Max(radius, height * 0.5f), radius);
    }

    /// <summary>
    /// The body is empty here. Unity's Rigidbody carries mass, velocity, forces and its physics
    /// simulation.
    /// </summary>
    public class Rigidbody : Component { }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> LiveColliders() => Engine.AllActiveObjects().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live);

        /// <summary>The nearest collider along the ray (triggers included); a collider that holds the origin is skipped.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = float.PositiveInfinity;
            foreach (Collider c in LiveColliders())
            {
                var (min, max) = c.Bounds();
                if (Inside(ray.origin, min, max)) continue;
                if (Slab(ray, min, max, out float d) && d < best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, distance = d };
                }
            }
            return hitInfo.collider != null;
        }

        static bool Inside(Vector3 p, Vector3 min, Vector3 max) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;

        static bool Slab(Ray ray, Vector3 min, Vector3 max, out float distance)
        {
            float tmin = 0f, tmax = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < lo[i] || o[i] > hi[i]) { distance = 0; return false; } continue; }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            distance = tmin;
            return tmin <= tmax;
        }

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
            a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y && a.min.z <= b.max.z && a.max.z >= b.min.z;

        /// <summary>OnTriggerEnter/Stay/Exit to the scripts of each overlapping pair where one is a trigger.</summary>
        internal static void SendTriggers()
        {
            var colliders = LiveColliders().ToList();
            var bounds = colliders.Select(c => c.Bounds()).ToList();
            var now = new HashSet<(Collider, Collider)>();
            // Pairs need no Rigidbody on either side here. Unity raises trigger events only when
            // at least one of the two colliders has a Rigidbody.
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if ((colliders[i].isTrigger || colliders[j].isTrigger) && colliders[i].gameObject != colliders[j].gameObject && Overlap(bounds[i], bounds[j]))
                        now.Add((colliders[i], colliders[j]));
            foreach (var pair in now) Message(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in touching) if (!now.Contains(pair) && pair.Item1.Live && pair.Item2.Live) Message(pair, "OnTriggerExit");
            touching = now;
        }

        static void Message((Collider a, Collider b) pair, string message)
        {
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                if (self.Live && other.Live)
                    foreach (MonoBehaviour mb in self.gameObject.GetComponents<MonoBehaviour>()) Engine.Send(mb, message, other);
        }

        internal static void Reset() => touching.Clear();
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        Vector3? destination;
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        /// <summary>
        /// This always reports success and stores the point as given. Unity's SetDestination
        /// returns false when the agent is not on a NavMesh or the path cannot be requested.
        /// </summary>
        public bool SetDestination(Vector3 target) { destination = target; return true; }

        /// <summary>Moves straight towards the destination on the ground plane, stopping at the stopping distance.</summary>
        internal override void EngineUpdate()
        {
            if (destination == null) return;
            Vector3 pos = transform.position, goal = destination.Value;
            goal.y = pos.y;
            float dist = Vector3.Distance(pos, goal);
            if (dist <= stoppingDistance) return;
            // The agent moves at full speed at once, with no acceleration, and never turns to face
            // its way. Unity's agent rotates by default through updateRotation.
            transform.position = Vector3.MoveTowards(pos, goal, Math.Min(speed * Time.deltaTime, dist - stoppingDistance));
        }
    }
}
