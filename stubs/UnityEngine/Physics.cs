// Stands in for Unity's 3D physics: Rigidbody motion (velocity, forces, drag) and collider overlap tests sending OnTriggerEnter/OnCollisionEnter once per new contact.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public bool isKinematic { get; set; }
        /// <summary>
        /// Defaults to false and Step never applies gravity; Unity defaults it to true and pulls
        /// such bodies down each step.
        /// </summary>
        public bool useGravity { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }

        /// <summary>
        /// Changes velocity at once, so the new value can be read right after the call; Unity keeps
        /// the force and applies it at the next physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
        public void MovePosition(Vector3 p) => transform.position = p;
    }

    public class Collider : Behaviour
    {
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal virtual Bounds WorldBounds => new Bounds(transform.position, Vector3.zero);
        internal virtual bool Overlaps(Collider other) => Physics.BoxBox(WorldBounds, other.WorldBounds);
        public Bounds bounds => WorldBounds;
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }
        internal Vector3 WorldCenter => transform.TransformPoint(center);
        internal float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        internal override Bounds WorldBounds => new Bounds(WorldCenter, Vector3.one * (2 * WorldRadius));
        internal override bool Overlaps(Collider other)
        {
            if (other is SphereCollider s) return Vector3.Distance(WorldCenter, s.WorldCenter) <= WorldRadius + s.WorldRadius;
            var b = other.WorldBounds; var c = WorldCenter;
            var closest = new Vector3(Mathf.Clamp(c.x, b.min.x, b.max.x), Mathf.Clamp(c.y, b.min.y, b.max.y), Mathf.Clamp(c.z, b.min.z, b.max.z));
            return Vector3.Distance(c, closest) <= WorldRadius;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
        internal override Bounds WorldBounds
        {
            get { var s = transform.lossyScale; return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z))); }
        }
        internal override bool Overlaps(Collider other) => other is SphereCollider s ? s.Overlaps(this) : Physics.BoxBox(WorldBounds, other.WorldBounds);
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public Vector3 relativeVelocity { get; internal set; }
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static bool BoxBox(Bounds a, Bounds b) =>
            a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y && a.min.z <= b.max.z && a.max.z >= b.min.z;

        /// <summary>One fixed step: bodies move by their velocity, then new overlaps send their Enter messages to both sides.</summary>
        internal static void Step(float dt)
        {
            var colliders = new List<Collider>();
            foreach (var go in EngineHost.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                {
                    if (c is Rigidbody rb && !rb.isKinematic && !rb.destroyed)
                    {
                        rb.velocity *= Mathf.Clamp01(1 - rb.drag * dt);
                        rb.transform.position += rb.velocity * dt;
                    }
                    if (c is Collider col && col.enabled && !col.destroyed) colliders.Add(col);
                }
            }
            var now = new HashSet<(Collider, Collider)>();
            var fresh = new List<(Collider, Collider)>();
            // Any two overlapping colliders on different objects count, with no Rigidbody needed,
            // and only Enter messages follow; Unity needs a Rigidbody on one side for these
            // messages, also sends Stay and Exit, and pushes solid bodies apart.
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (!contacts.Contains((a, b))) fresh.Add((a, b));
                }
            contacts = now;
            foreach (var (a, b) in fresh)
            {
                if (!a.isActiveAndEnabled || !b.isActiveAndEnabled) continue;
                if (a.isTrigger || b.isTrigger) { Tell(a.gameObject, "OnTriggerEnter", b); Tell(b.gameObject, "OnTriggerEnter", a); }
                else
                {
                    Vector3 va = a.attachedRigidbody?.velocity ?? Vector3.zero, vb = b.attachedRigidbody?.velocity ?? Vector3.zero;
                    Tell(a.gameObject, "OnCollisionEnter", new Collision { collider = b, relativeVelocity = vb - va });
                    Tell(b.gameObject, "OnCollisionEnter", new Collision { collider = a, relativeVelocity = va - vb });
                }
            }
        }

        private static void Tell(GameObject go, string message, object arg)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed && go.activeInHierarchy) Lifecycle.Send(c, message, arg);
        }

        internal static void Clear() => contacts.Clear();
    }
}
