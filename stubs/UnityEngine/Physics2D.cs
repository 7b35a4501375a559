// Stands in for Unity's 2D physics: box and circle colliders turned with their objects, bodies that
// fall and are pushed out of solid ground with friction, trigger messages, Raycast and OverlapCircle.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        static int nextId;
        internal int id = ++nextId;

        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        internal Vector2 Center { get { return (Vector2)(transform.position + transform.rotation * (Vector3)offset); } }

        // The collider's own x and y directions in the world.
        internal Vector2 AxisX { get { return Normal(transform.rotation * Vector3.right); } }
        internal Vector2 AxisY { get { return Normal(transform.rotation * Vector3.up); } }

        static Vector2 Normal(Vector2 v) { return v / v.magnitude; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public bool isKinematic;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 normal;
        public float distance;
    }

    public static class Physics2D
    {
        /// <summary>
        /// This is a fixed float acting only on y. In Unity, Physics2D.gravity is a settable
        /// Vector2 that defaults to (0, -9.81).
        /// </summary>
        public const float gravity = -9.81f;
        const float friction = 0.4f;

        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static readonly HashSet<(int, int)> ignoredPairs = new HashSet<(int, int)>();
        static Dictionary<(int, int), (Collider2D, Collider2D)> touching = new Dictionary<(int, int), (Collider2D, Collider2D)>();

        // The circle OverlapCircle measures with, kept out of the scene.
        static CircleCollider2D probe;

        static (int, int) Key(int a, int b) { return a < b ? (a, b) : (b, a); }

        internal static void Reset()
        {
            ignoredLayers.Clear();
            ignoredPairs.Clear();
            touching.Clear();
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) ignoredLayers.Add(Key(layer1, layer2)); else ignoredLayers.Remove(Key(layer1, layer2));
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore) ignoredPairs.Add(Key(collider1.id, collider2.id)); else ignoredPairs.Remove(Key(collider1.id, collider2.id));
        }

        static List<Collider2D> Colliders()
        {
            var list = new List<Collider2D>();
            foreach (GameObject go in Engine.SceneObjects())
                foreach (Component c in go.components)
                    if (c is Collider2D col && col.enabled && !col.destroyed) list.Add(col);
            return list;
        }

        // One step: bodies fall and move, are pushed out of solid ground, then triggers are told.
        internal static void Simulate(float dt)
        {
            List<Collider2D> colliders = Colliders();
            Rigidbody2D[] owners = colliders.ConvertAll(c => c.attachedRigidbody).ToArray();
            var bodies = new List<Rigidbody2D>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                // Kinematic bodies are left out entirely, so their velocity never moves them.
                // Unity moves a kinematic body by its velocity and only spares it gravity and
                // pushes.
                if (body != null && !body.isKinematic) bodies.Add(body);
            }
            foreach (Rigidbody2D body in bodies)
            {
                body.velocity = body.velocity + new Vector2(0, gravity * body.gravityScale * dt);
                body.transform.position = body.transform.position + (Vector3)(body.velocity * dt);
                for (int pass = 0; pass < 2; pass++)
                    for (int i = 0; i < colliders.Count; i++)
                    {
                        Collider2D own = colliders[i];
                        if (own.isTrigger || owners[i] != body) continue;
                        for (int j = 0; j < colliders.Count; j++)
                        {
                            Collider2D ground = colliders[j];
                            // Only colliders without a body count as ground, so two bodies pass
                            // through each other. In Unity, dynamic bodies collide with each other
                            // as well.
                            if (ground.isTrigger || owners[j] != null) continue;
                            // Solid contacts here ignore the IgnoreLayerCollision and
                            // IgnoreCollision settings and send no OnCollisionEnter2D, Stay or
                            // Exit messages. Unity applies both settings to collisions and sends
                            // those messages.
                            if (!Overlap(own, ground, out Vector2 push) || push.magnitude < 1e-5f) continue;
                            body.transform.position = body.transform.position + (Vector3)push;
                            Vector2 n = push / push.magnitude;
                            float into = Vector2.Dot(body.velocity, n);
                            if (into < 0)
                            {
                                // The body loses its speed into the ground, and friction (Unity's
                                // default of 0.4) slows it along the ground in proportion.
                                Vector2 along = body.velocity - n * into;
                                float slide = along.magnitude, slowed = Math.Max(0, slide + friction * into);
                                body.velocity = slide > 0 ? along * (slowed / slide) : along;
                            }
                        }
                    }
            }
            Triggers(colliders, owners);
        }

        static void Triggers(List<Collider2D> colliders, Rigidbody2D[] bodies)
        {
            var now = new Dictionary<(int, int), (Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.gameObject == b.gameObject) continue;
                    Rigidbody2D bodyA = bodies[i], bodyB = bodies[j];
                    if (bodyA == null && bodyB == null) continue;
                    if (bodyA != null && bodyA == bodyB) continue;
                    if (ignoredLayers.Contains(Key(a.gameObject.layer, b.gameObject.layer))) continue;
                    if (ignoredPairs.Contains(Key(a.id, b.id))) continue;
                    if (Overlap(a, b, out Vector2 push)) now[Key(a.id, b.id)] = (a, b);
                }
            Dictionary<(int, int), (Collider2D, Collider2D)> before = touching;
            touching = now;
            foreach (var pair in now)
                Tell(pair.Value, before.ContainsKey(pair.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var pair in before)
                if (!now.ContainsKey(pair.Key)) Tell(pair.Value, "OnTriggerExit2D");
        }

        static void Tell((Collider2D a, Collider2D b) pair, string message)
        {
            Engine.SendMessage(pair.a.gameObject, message, pair.b);
            Engine.SendMessage(pair.b.gameObject, message, pair.a);
        }

        // Whether a overlaps b, and the shortest push that moves a out of b.
        static bool Overlap(Collider2D a, Collider2D b, out Vector2 push)
        {
            push = Vector2.zero;
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
            {
                Vector2 d = ca.Center - cb.Center;
                float depth = ca.radius + cb.radius - d.magnitude;
                if (depth <= 0) return false;
                push = (d.magnitude > 0 ? d / d.magnitude : Vector2.up) * depth;
                return true;
            }
            if (a is CircleCollider2D circle && b is BoxCollider2D box) return CircleBox(circle, box, out push);
            if (a is BoxCollider2D boxA && b is CircleCollider2D circleB)
            {
                bool hit = CircleBox(circleB, boxA, out push);
                push = -push;
                return hit;
            }
            return BoxBox((BoxCollider2D)a, (BoxCollider2D)b, out push);
        }

        static bool BoxBox(BoxCollider2D a, BoxCollider2D b, out Vector2 push)
        {
            push = Vector2.zero;
            Vector2 d = b.Center - a.Center;
            float least = float.MaxValue;
            foreach (Vector2 axis in new[] { a.AxisX, a.AxisY, b.AxisX, b.AxisY })
            {
                float depth = Reach(a, axis) + Reach(b, axis) - Mathf.Abs(Vector2.Dot(d, axis));
                if (depth <= 0) return false;
                if (depth < least)
                {
                    least = depth;
                    push = axis * (Vector2.Dot(d, axis) > 0 ? -depth : depth);
                }
            }
            return true;
        }

        static float Reach(BoxCollider2D box, Vector2 axis)
        {
            return box.size.x / 2 * Mathf.Abs(Vector2.Dot(box.AxisX, axis)) + box.size.y / 2 * Mathf.Abs(Vector2.Dot(box.AxisY, axis));
        }

        static bool CircleBox(CircleCollider2D circle, BoxCollider2D box, out Vector2 push)
        {
            push = Vector2.zero;
            Vector2 rel = circle.Center - box.Center, ax = box.AxisX, ay = box.AxisY;
            float lx = Vector2.Dot(rel, ax), ly = Vector2.Dot(rel, ay), hx = box.size.x / 2, hy = box.size.y / 2;
            float cx = Math.Max(-hx, Math.Min(hx, lx)), cy = Math.Max(-hy, Math.Min(hy, ly));
            Vector2 diff = ax * (lx - cx) + ay * (ly - cy);
            float distance = diff.magnitude;
            if (distance > 0)
            {
                if (distance >= circle.radius) return false;
                push = diff / distance * (circle.radius - distance);
                return true;
            }
            if (hx - Mathf.Abs(lx) < hy - Mathf.Abs(ly)) push = ax * (lx >= 0 ? 1 : -1) * (hx - Mathf.Abs(lx) + circle.radius);
            else push = ay * (ly >= 0 ? 1 : -1) * (hy - Mathf.Abs(ly) + circle.radius);
            return true;
        }

        static bool OnMask(Collider2D c, int layerMask) { return (layerMask & (1 << c.gameObject.layer)) != 0; }

        // The nearest collider on the mask that the ray crosses; its normal is the hit object's up.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var best = new RaycastHit2D();
            Vector2 dir = direction / direction.magnitude;
            foreach (Collider2D c in Colliders())
            {
                if (!OnMask(c, layerMask)) continue;
                float t = c is BoxCollider2D box ? RayBox(origin, dir, box) : RayCircle(origin, dir, (CircleCollider2D)c);
                if (t < 0 || t > distance || (best.collider != null && t >= best.distance)) continue;
                // In Unity the hit normal is the surface normal where the ray strikes. Here a ray
                // hitting a box's side or a circle's flank still gets the object's up.
                best = new RaycastHit2D { collider = c, distance = t, normal = c.AxisY };
            }
            return best;
        }

        static float RayBox(Vector2 origin, Vector2 dir, BoxCollider2D box)
        {
            Vector2 rel = origin - box.Center;
            float[] o = { Vector2.Dot(rel, box.AxisX), Vector2.Dot(rel, box.AxisY) };
            float[] d = { Vector2.Dot(dir, box.AxisX), Vector2.Dot(dir, box.AxisY) };
            float[] h = { box.size.x / 2, box.size.y / 2 };
            float near = float.MinValue, far = float.MaxValue;
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(d[i]) < 1e-7f)
                {
                    if (Math.Abs(o[i]) > h[i]) return -1;
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (far < 0 || near > far) return -1;
            return Math.Max(near, 0);
        }

        static float RayCircle(Vector2 origin, Vector2 dir, CircleCollider2D circle)
        {
            Vector2 rel = origin - circle.Center;
            float b = Vector2.Dot(rel, dir), c = Vector2.Dot(rel, rel) - circle.radius * circle.radius;
            if (c <= 0) return 0;
            float disc = b * b - c;
            if (disc < 0) return -1;
            float t = -b - (float)Math.Sqrt(disc);
            return t < 0 ? -1 : t;
        }

        // A collider on the mask that overlaps the circle, or null.
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            if (probe == null) probe = new GameObject("probe", new Type[0], false).AddComponent<CircleCollider2D>();
            CircleCollider2D circle = probe;
            circle.transform.position = point;
            circle.radius = radius;
            foreach (Collider2D c in Colliders())
                if (OnMask(c, layerMask) && Overlap(circle, c, out Vector2 push)) return c;
            return null;
        }
    }
}
