// A plain stand-in for Unity's physics, written for this project: not Unity, and not a physics engine.
// Every collider is an axis-aligned box; awake bodies fall, land and rest on the solid ones.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 angularVelocity;
        public float mass = 1f;
        public bool isKinematic;
        public bool useGravity = true;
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
        // Axis by axis, the motion stops at the solid colliders that have no rigidbody (walls, the floor);
        // bodies are met in Physics.Simulate
        public void Move(Vector3 motion)
        {
            List<Collider> colliders = Engine.Live<Collider>();
            for (int axis = 0; axis < 3; axis++)
            {
                Bounds own = bounds;
                float step = motion[axis];
                foreach (Collider wall in colliders)
                {
                    Bounds other = wall.bounds;
                    if (!Physics.Solid(this, wall) || Physics.Body(wall) != null
                        || Physics.Depth(own, other, (axis + 1) % 3, out _) <= 0 || Physics.Depth(own, other, (axis + 2) % 3, out _) <= 0)
                        continue;
                    if (step > 0 && own.max[axis] <= other.min[axis] + Physics.Skin)
                        step = Mathf.Max(0, Mathf.Min(step, other.min[axis] - own.max[axis]));
                    if (step < 0 && own.min[axis] >= other.max[axis] - Physics.Skin)
                        step = Mathf.Min(0, Mathf.Max(step, other.max[axis] - own.min[axis]));
                }
                Vector3 move = Vector3.zero;
                move[axis] = step;
                transform.position += move;
            }
        }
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
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        // Boxes this near are in contact; deeper than Skin they are pushed apart
        const float ContactOffset = 0.01f, Friction = 0.6f;
        internal const float Skin = 0.001f;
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

        // One step: awake bodies fall and move by their velocity, overlapping boxes are told of their contacts,
        // then awake bodies are pushed out of the solid boxes they went into
        internal static void Simulate()
        {
            foreach (Rigidbody body in Engine.Live<Rigidbody>())
                if (body.gameObject.active && body.Moving)
                {
                    if (body.useGravity)
                        body.velocity += gravity * Time.deltaTime;
                    body.transform.position += body.velocity * Time.deltaTime;
                }

            List<Collider> colliders = Engine.Live<Collider>().FindAll(c => c.gameObject.active);
            var now = new HashSet<(Collider, Collider)>();
            var stopped = new List<Rigidbody>();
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
                        stopped.AddRange(new[] { Body(pair.Item1), Body(pair.Item2) });
                }
            }
            // Every contact is told with the speeds the bodies came in with; then those that began stop
            foreach (Rigidbody body in stopped)
                if (body != null && body.Moving)
                    body.velocity = body.angularVelocity = Vector3.zero;
            foreach (var pair in touching)
                if (!now.Contains(pair) && (pair.Item1.isTrigger || pair.Item2.isTrigger))
                {
                    Engine.SendToObject(pair.Item1.gameObject, "OnTriggerExit", pair.Item2);
                    Engine.SendToObject(pair.Item2.gameObject, "OnTriggerExit", pair.Item1);
                }
            touching = now;
            foreach (Collider own in colliders)
                if (Moves(own))
                    PushOut(own, Body(own), colliders);
        }

        // Along the axis it went in least; its speed into the other box is lost, and on what holds it up it slows by friction
        static void PushOut(Collider own, Rigidbody body, List<Collider> colliders)
        {
            foreach (Collider other in colliders)
            {
                if (!Solid(own, other))
                    continue;
                Bounds a = own.bounds, b = other.bounds;
                int axis = 0;
                float side = 0, depth = float.MaxValue;
                for (int i = 0; i < 3; i++)
                {
                    float d = Depth(a, b, i, out float s);
                    if (d < depth) { depth = d; axis = i; side = s; }
                }
                if (depth <= Skin)
                    continue;
                Vector3 push = Vector3.zero, v = body.velocity;
                push[axis] = side * depth;
                body.transform.position += push;
                if (v[axis] * side < 0)
                    v[axis] = 0;
                if (axis == 1 && side > 0)
                {
                    Vector3 slide = new Vector3(v.x, 0, v.z);
                    float slowing = Friction * gravity.magnitude * Time.deltaTime;
                    v -= slide.magnitude > slowing ? slide.normalized * slowing : slide;
                }
                body.velocity = v;
            }
        }

        // How far box a is in box b along an axis, and the side it leaves by (+1 or -1)
        internal static float Depth(Bounds a, Bounds b, int axis, out float side)
        {
            float up = b.max[axis] - a.min[axis], down = a.max[axis] - b.min[axis];
            side = up < down ? 1 : -1;
            return Mathf.Min(up, down);
        }

        // Two active colliders, neither a trigger, that may touch
        internal static bool Solid(Collider a, Collider b)
        {
            return a != b && !a.isTrigger && !b.isTrigger && a.gameObject.active && b.gameObject.active && Allowed(a, b);
        }

        static bool InContact(Collider a, Collider b)
        {
            Bounds near = a.bounds;
            near.size += Vector3.one * (2 * ContactOffset);
            return Allowed(a, b) && near.Intersects(b.bounds);
        }

        static bool Allowed(Collider a, Collider b)
        {
            Rigidbody bodyA = Body(a), bodyB = Body(b);
            return !ignored.Contains((a, b)) && !ignored.Contains((b, a))
                && (bodyA == null || bodyA.detectCollisions) && (bodyB == null || bodyB.detectCollisions)
                && (bodyA == null || bodyA != bodyB);
        }

        // The body a collider belongs to: on its object or the nearest parent
        internal static Rigidbody Body(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
                if (t.GetComponent<Rigidbody>() != null)
                    return t.GetComponent<Rigidbody>();
            return null;
        }

        // An awake body: a sleeping or kinematic one neither moves nor meets what it rests on
        static bool Moves(Collider c)
        {
            return Body(c) != null && Body(c).Moving;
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
