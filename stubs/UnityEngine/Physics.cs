// Stand-in for the Unity engine (not Unity itself): plain physics. Colliders are axis-aligned boxes, a rigidbody
// moves by its velocity each fixed step, overlaps send trigger and collision messages; no gravity, no contact response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class PhysicMaterial : Object { }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial material;

        internal abstract Vector3 LocalSize { get; }
        internal abstract Vector3 LocalCenter { get; }

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        /// <summary>
        /// The box is built from this transform's localScale and world position only, so rotation
        /// and the parents' scale are ignored; Unity's bounds enclose the rotated, scaled collider.
        /// </summary>
        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.localScale;
            Vector3 c = transform.position + Vector3.Scale(LocalCenter, s);
            Vector3 half = Vector3.Scale(LocalSize, s) / 2;
            half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
            min = c - half;
            max = c + half;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalSize => size;
        internal override Vector3 LocalCenter => center;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;
        /// <summary>
        /// The capsule becomes its bounding box and always stands upright along Y; Unity's capsule
        /// is rounded and can lie along any axis.
        /// </summary>
        internal override Vector3 LocalSize => new Vector3(2 * radius, Math.Max(height, 2 * radius), 2 * radius);
        internal override Vector3 LocalCenter => center;
    }

    // A mesh collider is a unit box here.
    public class MeshCollider : Collider
    {
        public bool convex;
        internal override Vector3 LocalSize => Vector3.one;
        internal override Vector3 LocalCenter => Vector3.zero;
    }

    public enum RigidbodyConstraints { None = 0, FreezePositionY = 4, FreezeRotationY = 32 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public RigidbodyConstraints constraints;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider == null ? null : collider.transform;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static bool Active(Collider c) => c.enabled && !c.destroyed && c.gameObject.inScene && c.gameObject.activeInHierarchy;
        static List<Collider> ActiveColliders() => Engine.colliders.Where(Active).ToList();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);

        // The nearest collider on a layer in the mask; a ray that starts inside a box does not hit that box.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float best = float.PositiveInfinity;
            foreach (var c in Engine.colliders)
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !Active(c)) continue;
                c.Bounds(out Vector3 min, out Vector3 max);
                if (Entry(ray, min, max, out float t) && t <= maxDistance && t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = c, distance = t, point = ray.origin + ray.direction * t };
                }
            }
            return hitInfo.collider != null;
        }

        static bool Entry(Ray ray, Vector3 min, Vector3 max, out float t)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            t = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            if (near > far || near < 0) return false;
            t = near;
            return true;
        }

        // One fixed step: bodies move by their velocity, then new and ended overlaps send their messages.
        internal static void Simulate(float dt)
        {
            // Constraints are ignored, so FreezePositionY does not stop vertical motion here as it
            // does in Unity.
            foreach (var rb in Engine.components.OfType<Rigidbody>().ToList())
                if (!rb.destroyed && rb.gameObject.inScene && rb.gameObject.activeInHierarchy)
                    rb.transform.position += rb.velocity * dt;

            var colliders = ActiveColliders();
            var boxes = colliders.Select(c => { c.Bounds(out var min, out var max); return (c, min, max, rb: c.attachedRigidbody); }).ToList();
            var now = new HashSet<(Collider, Collider)>();
            // Each pair has a body; it is kept in creation order so that it stays the same pair from step to step.
            for (int i = 0; i < boxes.Count; i++)
            {
                var a = boxes[i];
                if (a.rb == null) continue;
                for (int j = 0; j < boxes.Count; j++)
                {
                    var b = boxes[j];
                    if (j == i || b.rb != null && j < i || a.rb == b.rb) continue;
                    if (a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z)
                        now.Add(i < j ? (a.c, b.c) : (b.c, a.c));
                }
            }
            var active = new HashSet<Collider>(colliders);
            foreach (var pair in now.Where(p => !contacts.Contains(p)).ToList()) Send(pair, "Enter");
            foreach (var pair in contacts.Where(p => !now.Contains(p) && active.Contains(p.Item1) && active.Contains(p.Item2)).ToList())
                Send(pair, "Exit");
            contacts.Clear();
            contacts.UnionWith(now);
        }

        /// <summary>
        /// Only Enter and Exit are sent; Unity also sends OnTriggerStay and OnCollisionStay in
        /// every step that an overlap lasts.
        /// </summary>
        static void Send((Collider a, Collider b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            Deliver(pair.a, pair.b, trigger, phase);
            Deliver(pair.b, pair.a, trigger, phase);
        }

        static void Deliver(Collider self, Collider other, bool trigger, string phase)
        {
            if (self.destroyed || other.destroyed) return;
            // The Collision here carries only the other collider; Unity's also gives contact
            // points, relative velocity and impulse.
            object arg = trigger ? other : new Collision { collider = other };
            foreach (var c in self.gameObject.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Engine.Call(c, (trigger ? "OnTrigger" : "OnCollision") + phase, arg);
        }
    }
}
