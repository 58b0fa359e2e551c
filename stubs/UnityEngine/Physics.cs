// A plain stand-in for Unity's physics, written for this project: not Unity, and not a physics engine.
// Every collider is an axis-aligned box.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f;
        public bool isKinematic;
        public bool detectCollisions = true;

        public void Sleep() { }

        public void AddForce(Vector3 force) { velocity += force / mass * Time.deltaTime; }

        // The point of the body's colliders' box nearest to the given one
        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Collider[] colliders = GetComponentsInChildren<Collider>();
            if (colliders.Length == 0)
                return transform.position;
            Bounds all = colliders[0].bounds;
            foreach (Collider c in colliders)
                all.Encapsulate(c.bounds);
            return all.ClosestPoint(position);
        }
    }

    // A box: center and size on its object
    public class Collider : Component
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public bool isTrigger;

        public Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, size);
                return new Bounds(transform.TransformPoint(center), new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z)));
            }
        }
    }

    public class CharacterController : Collider
    {
        public void Move(Vector3 motion) { transform.position += motion; }
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Transform transform;
        public Vector3 relativeVelocity, impactForceSum;
        public ContactPoint[] contacts;
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

        public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
        {
            if (ignore)
                ignored.Add((collider1, collider2));
            else
                ignored.Remove((collider1, collider2));
        }

        // Every active collider whose box reaches into the sphere
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var found = new List<Collider>();
            foreach (Collider c in Engine.Live<Collider>())
                if (c.gameObject.active && (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius)
                    found.Add(c);
            return found.ToArray();
        }

        internal static void Reset() { ignored.Clear(); }

        internal static void Simulate() { }
    }
}
