// A plain stand-in for Unity's physics, written for this project: not Unity, and not a physics engine.
// Every collider is an axis-aligned box.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 angularVelocity;
        public float mass = 1f;
        public bool isKinematic;
        public bool detectCollisions = true;
        Vector3 currentVelocity;
        bool sleeping;

        // Setting the velocity or adding a force wakes a sleeping body
        public Vector3 velocity
        {
            get { return currentVelocity; }
            set { currentVelocity = value; sleeping = false; }
        }

        public void Sleep() { sleeping = true; }

        public void AddForce(Vector3 force) { velocity += force / mass * Time.deltaTime; }

        internal bool Moving { get { return !isKinematic && !sleeping; } }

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

        internal static void Reset()
        {
            ignored.Clear();
            touching.Clear();
        }

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // One step: bodies move by their velocity, then overlapping boxes are told of their contacts
        internal static void Simulate()
        {
            foreach (Rigidbody body in Engine.Live<Rigidbody>())
                if (body.gameObject.active && body.Moving)
                    body.transform.position += body.velocity * Time.deltaTime;

            List<Collider> colliders = Engine.Live<Collider>().FindAll(c => c.gameObject.active);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (InContact(colliders[i], colliders[j]))
                        now.Add((colliders[i], colliders[j]));

            foreach (var pair in now)
            {
                bool begins = !touching.Contains(pair);
                if (pair.Item1.isTrigger || pair.Item2.isTrigger)
                {
                    Engine.SendToObject(pair.Item1.gameObject, begins ? "OnTriggerEnter" : "OnTriggerStay", pair.Item2);
                    Engine.SendToObject(pair.Item2.gameObject, begins ? "OnTriggerEnter" : "OnTriggerStay", pair.Item1);
                }
                else if (Moves(pair.Item1) || Moves(pair.Item2))
                {
                    Collide(pair.Item1, pair.Item2, begins);
                    Collide(pair.Item2, pair.Item1, begins);
                    if (begins)
                        foreach (Rigidbody body in new[] { Body(pair.Item1), Body(pair.Item2) })
                            if (body != null && body.Moving)
                                body.velocity = body.angularVelocity = Vector3.zero;
                }
            }
            foreach (var pair in touching)
                if (!now.Contains(pair) && (pair.Item1.isTrigger || pair.Item2.isTrigger))
                {
                    Engine.SendToObject(pair.Item1.gameObject, "OnTriggerExit", pair.Item2);
                    Engine.SendToObject(pair.Item2.gameObject, "OnTriggerExit", pair.Item1);
                }
            touching = now;
        }

        static bool InContact(Collider a, Collider b)
        {
            Rigidbody bodyA = Body(a), bodyB = Body(b);
            return !ignored.Contains((a, b)) && !ignored.Contains((b, a))
                && (bodyA == null || bodyA.detectCollisions) && (bodyB == null || bodyB.detectCollisions)
                && (bodyA == null || bodyA != bodyB) && a.bounds.Intersects(b.bounds);
        }

        // The body a collider belongs to: on its object or the nearest parent
        static Rigidbody Body(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
                if (t.GetComponent<Rigidbody>() != null)
                    return t.GetComponent<Rigidbody>();
            return null;
        }

        static bool Moves(Collider c)
        {
            return Body(c) != null && !Body(c).isKinematic;
        }

        static Vector3 Velocity(Collider c)
        {
            return Moves(c) ? Body(c).velocity : Vector3.zero;
        }

        static void Collide(Collider own, Collider other, bool begins)
        {
            Vector3 point = other.bounds.ClosestPoint(own.bounds.center);
            var collision = new Collision
            {
                gameObject = other.gameObject,
                transform = other.transform,
                relativeVelocity = Velocity(own) - Velocity(other),
                contacts = new[] { new ContactPoint { point = point, normal = (own.bounds.center - point).normalized } }
            };
            collision.impactForceSum = collision.relativeVelocity;
            string message = begins ? "OnCollisionEnter" : "OnCollisionStay";
            Engine.SendToObject(own.gameObject, message, collision);
            Rigidbody body = Body(own);
            if (body != null && body.gameObject != own.gameObject)
                Engine.SendToObject(body.gameObject, message, collision);
        }
    }
}
