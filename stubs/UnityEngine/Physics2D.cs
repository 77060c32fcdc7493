// Stand-in for Unity's 2D physics (UnityEngine), plain: axis-aligned boxes, gravity, bodies that
// stop against solid colliders, OnCollisionEnter2D and OnTriggerEnter2D when a pair starts touching,
// and the overlap queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        /// <summary>
        /// Here mass is used only by AddForce; in Unity mass also decides how colliding bodies push
        /// each other, while here a body just stops against any solid.
        /// </summary>
        public float mass = 1;

        /// <summary>Force: velocity changes by force x 0.02 / mass; Impulse: by force / mass.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force * ((mode == ForceMode2D.Force ? PlayerLoop.FixedStep : 1) / mass);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual (Vector2 min, Vector2 max) Bounds => (transform.position, transform.position);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        /// <summary>At the transform's position, scaled by its absolute value, rotation ignored.</summary>
        internal override (Vector2 min, Vector2 max) Bounds
        {
            get
            {
                var s = transform.lossyScale;
                var scale = new Vector2(Math.Abs(s.x), Math.Abs(s.y));
                Vector2 center = (Vector2)transform.position + new Vector2(offset.x * scale.x, offset.y * scale.y);
                var half = new Vector2(size.x * scale.x / 2, size.y * scale.y / 2);
                return (center - half, center + half);
            }
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Gravity is fixed in this stub, unlike Unity, where Physics2D.gravity can be set and each
        /// Rigidbody2D scales it by its gravityScale.
        /// </summary>
        private const float Gravity = -9.81f;
        private const float Touch = 0.002f;
        private static HashSet<(Collider2D, Collider2D)> sTouching = new HashSet<(Collider2D, Collider2D)>();

        private static IEnumerable<Collider2D> Colliders() =>
            GameObject.All.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        private static bool Overlap((Vector2 min, Vector2 max) a, (Vector2 min, Vector2 max) b, float margin) =>
            a.min.x < b.max.x + margin && b.min.x < a.max.x + margin && a.min.y < b.max.y + margin && b.min.y < a.max.y + margin;

        /// <summary>Distance from a point to a box, 0 inside.</summary>
        private static float Distance(Vector2 p, (Vector2 min, Vector2 max) b) =>
            new Vector2(Math.Max(0, Math.Max(b.min.x - p.x, p.x - b.max.x)), Math.Max(0, Math.Max(b.min.y - p.y, p.y - b.max.y))).magnitude;

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            Colliders().FirstOrDefault(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Distance(point, c.Bounds) <= radius);

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Colliders().Where(c => Distance(point, c.Bounds) <= radius).ToArray();

        /// <summary>One step: gravity, then each body moves along x, then y, stopping against solids.</summary>
        internal static void Simulate(float dt)
        {
            var colliders = Colliders().ToList();
            var solids = colliders.Where(c => !c.isTrigger).ToList();
            var before = new Dictionary<Rigidbody2D, Vector2>();
            // Kinematic bodies are left out, so they neither fall nor move by their velocity,
            // unlike Unity, where a kinematic Rigidbody2D still moves by its velocity.
            var bodies = GameObject.All.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>())
                .Where(b => !b.isKinematic).ToList();
            foreach (var body in bodies)
            {
                body.velocity += new Vector2(0, Gravity * dt);
                before[body] = body.velocity;
                var box = body.GetComponent<Collider2D>();
                var others = box != null && box.enabled && !box.isTrigger ? solids.Where(c => c.gameObject != body.gameObject).ToList() : new List<Collider2D>();
                body.transform.position += new Vector3(Move(body, box, others, body.velocity.x * dt, 0), 0);
                body.transform.position += new Vector3(0, Move(body, box, others, body.velocity.y * dt, 1));
            }

            var events = new List<Action>();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            foreach (var body in bodies)
            {
                var box = body.GetComponent<Collider2D>();
                if (box == null || !box.enabled) continue;
                foreach (var other in colliders.Where(c => c.gameObject != body.gameObject))
                {
                    bool trigger = other.isTrigger || box.isTrigger;
                    if (!Overlap(box.Bounds, other.Bounds, trigger ? 0 : Touch)) continue;
                    var pair = box.GetHashCode() < other.GetHashCode() ? (box, other) : (other, box);
                    if (!touching.Add(pair) || sTouching.Contains(pair)) continue;
                    if (trigger)
                    {
                        events.Add(() => other.gameObject.SendMessage("OnTriggerEnter2D", box, SendMessageOptions.DontRequireReceiver));
                        events.Add(() => box.gameObject.SendMessage("OnTriggerEnter2D", other, SendMessageOptions.DontRequireReceiver));
                        continue;
                    }
                    var otherBody = other.GetComponent<Rigidbody2D>();
                    var otherVelocity = otherBody == null ? new Vector2(0, 0) : before.TryGetValue(otherBody, out var v) ? v : otherBody.velocity;
                    var relative = before[body] - otherVelocity;
                    events.Add(() => other.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = body.gameObject, relativeVelocity = relative }, SendMessageOptions.DontRequireReceiver));
                    events.Add(() => body.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject, relativeVelocity = relative }, SendMessageOptions.DontRequireReceiver));
                }
            }
            sTouching = touching;
            foreach (var e in events) e();
        }

        /// <summary>How far the body's box can go along one axis before it meets a solid.</summary>
        private static float Move(Rigidbody2D body, Collider2D box, List<Collider2D> solids, float delta, int axis)
        {
            if (delta == 0 || solids.Count == 0) return delta;
            var b = box.Bounds;
            float allowed = delta;
            foreach (var s in solids)
            {
                var o = s.Bounds;
                bool across = axis == 0 ? b.min.y < o.max.y - Touch && o.min.y < b.max.y - Touch : b.min.x < o.max.x - Touch && o.min.x < b.max.x - Touch;
                if (!across) continue;
                float gap = delta > 0 ? (axis == 0 ? o.min.x - b.max.x : o.min.y - b.max.y) : (axis == 0 ? o.max.x - b.min.x : o.max.y - b.min.y);
                if (delta > 0 && gap >= -Touch && gap < allowed) allowed = Math.Max(0, gap);
                if (delta < 0 && gap <= Touch && gap > allowed) allowed = Math.Min(0, gap);
            }
            if (allowed != delta)
                body.velocity = axis == 0 ? new Vector2(0, body.velocity.y) : new Vector2(body.velocity.x, 0);
            return allowed;
        }
    }
}
