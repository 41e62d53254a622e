// Stand-in for the engine's 2D physics: circle and box colliders, rigidbodies that move by their
// velocity, and trigger/collision messages to both objects each fixed step, where at least one of
// the two has a Rigidbody2D.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Colliders are turned into world shapes (centre, axes and half extents). These shapes are
    /// tested pairwise once per step, after Dynamic bodies have moved. A contacts table keyed by
    /// collider pair turns repeated overlaps into Enter, Stay and Exit messages, and Forget drops
    /// pairs whose objects are gone.
    /// </summary>
    public class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;
        [SerializeField] Vector2 m_Offset;

        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public Vector2 offset { get => m_Offset; set => m_Offset = value; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal Vector3 WorldCenter => transform.TransformPoint(m_Offset);

        public Bounds bounds
        {
            get
            {
                var s = Physics2D.Shape(this);
                // Unity's bounds are the world axis-aligned box around the shape. Here a rotated
                // box keeps its own half extents, so its bounds do not enclose its corners.
                return new Bounds(s.c, new Vector3(s.ex * 2, s.ey * 2, 0));
            }
        }

        public bool OverlapPoint(Vector2 p) => Physics2D.Contains(Physics2D.Shape(this), p);
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] float m_Radius = 0.5f;
        public float radius { get => m_Radius; set => m_Radius = value; }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;
        public Vector2 size { get => m_Size; set => m_Size = value; }
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Unity defaults to a Dynamic body with a gravity scale of 1. Here bodies start Kinematic
        /// with no gravity, so they move only once set to Dynamic.
        /// </summary>
        [SerializeField] RigidbodyType2D m_BodyType = RigidbodyType2D.Kinematic;
        [SerializeField] float m_Mass = 1;
        [SerializeField] float m_GravityScale;
        [NonSerialized] Vector2 m_Velocity;

        public RigidbodyType2D bodyType { get => m_BodyType; set => m_BodyType = value; }
        public Vector2 velocity { get => m_Velocity; set => m_Velocity = value; }

        public void AddForce(Vector2 force) { if (m_BodyType == RigidbodyType2D.Dynamic) m_Velocity += force / m_Mass * Time.fixedDeltaTime; }

        internal void Step(float dt)
        {
            // Unity moves Kinematic bodies by their velocity. Here only Dynamic bodies move.
            if (m_BodyType != RigidbodyType2D.Dynamic) return;
            m_Velocity += Physics2D.gravity * m_GravityScale * dt;
            transform.position += (Vector3)(m_Velocity * dt);
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Collider2D otherCollider;
        public GameObject gameObject => collider?.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    /// <summary>A 3D collider; nothing here carries one.</summary>
    public class Collider : Behaviour { }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }, { "Game", 9 },
        };

        public int value;
        public static int NameToLayer(string n) => layers.TryGetValue(n, out int l) ? l : -1;

        public static int GetMask(params string[] names)
        {
            int m = 0;
            foreach (var n in names)
            {
                int l = NameToLayer(n);
                if (l >= 0) m |= 1 << l;
            }
            return m;
        }

        public static implicit operator int(LayerMask m) => m.value;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        /// <summary>A collider in world space: centre, half extents along its axes, the axes,
        /// and a radius for circles.</summary>
        internal struct WorldShape
        {
            public Vector2 c, ax, ay;
            public float ex, ey, r;
            public bool circle;
        }

        static readonly Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        internal static WorldShape Shape(Collider2D col)
        {
            var t = col.transform;
            Vector3 ls = t.lossyScale;
            var s = new WorldShape { c = col.WorldCenter };
            if (col is CircleCollider2D cc)
            {
                s.circle = true;
                s.r = cc.radius * Math.Max(Math.Abs(ls.x), Math.Abs(ls.y));
                s.ex = s.ey = s.r;
                s.ax = new Vector2(1, 0);
                s.ay = new Vector2(0, 1);
            }
            else
            {
                Vector2 size = col is BoxCollider2D bc ? bc.size : Vector2.zero;
                s.ax = ((Vector2)t.right).normalized;
                s.ay = ((Vector2)t.up).normalized;
                s.ex = Math.Abs(size.x * ls.x) / 2;
                s.ey = Math.Abs(size.y * ls.y) / 2;
            }
            return s;
        }

        internal static bool Contains(WorldShape s, Vector2 p)
        {
            Vector2 d = p - s.c;
            if (s.circle) return d.sqrMagnitude <= s.r * s.r;
            return Math.Abs(Vector2.Dot(d, s.ax)) <= s.ex && Math.Abs(Vector2.Dot(d, s.ay)) <= s.ey;
        }

        static bool Overlap(WorldShape a, WorldShape b)
        {
            if (a.circle && b.circle) return (a.c - b.c).sqrMagnitude <= (a.r + b.r) * (a.r + b.r);
            if (a.circle) return CircleBox(a, b);
            if (b.circle) return CircleBox(b, a);
            foreach (var axis in new[] { a.ax, a.ay, b.ax, b.ay })
            {
                float ra = a.ex * Math.Abs(Vector2.Dot(a.ax, axis)) + a.ey * Math.Abs(Vector2.Dot(a.ay, axis));
                float rb = b.ex * Math.Abs(Vector2.Dot(b.ax, axis)) + b.ey * Math.Abs(Vector2.Dot(b.ay, axis));
                if (Math.Abs(Vector2.Dot(b.c - a.c, axis)) > ra + rb) return false;
            }
            return true;
        }

        static bool CircleBox(WorldShape c, WorldShape b)
        {
            Vector2 d = c.c - b.c;
            float lx = Mathf.Clamp(Vector2.Dot(d, b.ax), -b.ex, b.ex);
            float ly = Mathf.Clamp(Vector2.Dot(d, b.ay), -b.ey, b.ey);
            Vector2 closest = b.c + b.ax * lx + b.ay * ly;
            return (c.c - closest).sqrMagnitude <= c.r * c.r;
        }

        static List<Collider2D> Live()
        {
            var l = new List<Collider2D>();
            foreach (var g in Engine.AllObjects())
                if (g.activeInHierarchy)
                    foreach (var c in g.components)
                        if (c is Collider2D col && col.enabled && !col.destroyed) l.Add(col);
            return l;
        }

        internal static void Step()
        {
            foreach (var g in Engine.AllObjects())
                if (g.activeInHierarchy)
                    foreach (var c in g.components.ToArray())
                        if (c is Rigidbody2D rb) rb.Step(Time.fixedDeltaTime);
            var cols = Live();
            var shapes = new WorldShape[cols.Count];
            var bodies = new Rigidbody2D[cols.Count];
            for (int i = 0; i < cols.Count; i++)
            {
                shapes[i] = Shape(cols[i]);
                bodies[i] = cols[i].attachedRigidbody;
            }
            var seen = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    if (bodies[i] == null && bodies[j] == null) continue;
                    if (bodies[i] != null && bodies[i] == bodies[j]) continue;
                    if (!Overlap(shapes[i], shapes[j])) continue;
                    var key = (cols[i], cols[j]);
                    seen.Add(key);
                    bool entered = contacts.ContainsKey(key);
                    // Overlaps are only reported. Unlike Unity, solid colliders are never pushed
                    // apart, and collision messages are sent even when neither body is Dynamic.
                    contacts[key] = cols[i].isTrigger || cols[j].isTrigger;
                    Notify(cols[i], cols[j], contacts[key], entered ? "Stay" : "Enter");
                }
            foreach (var kv in new List<KeyValuePair<(Collider2D, Collider2D), bool>>(contacts))
                if (!seen.Contains(kv.Key))
                {
                    contacts.Remove(kv.Key);
                    var (a, b) = kv.Key;
                    if (!a.destroyed && !b.destroyed) Notify(a, b, kv.Value, "Exit");
                }
        }

        static void Notify(Collider2D a, Collider2D b, bool trigger, string phase)
        {
            if (trigger)
            {
                Engine.SendToObject(a.gameObject, "OnTrigger" + phase + "2D", b);
                if (!b.destroyed) Engine.SendToObject(b.gameObject, "OnTrigger" + phase + "2D", a);
            }
            else
            {
                Engine.SendToObject(a.gameObject, "OnCollision" + phase + "2D", new Collision2D { collider = b, otherCollider = a });
                if (!b.destroyed) Engine.SendToObject(b.gameObject, "OnCollision" + phase + "2D", new Collision2D { collider = a, otherCollider = b });
            }
        }

        internal static void Forget(List<GameObject> gone)
        {
            foreach (var k in new List<(Collider2D, Collider2D)>(contacts.Keys))
                if (gone.Contains(k.Item1.gameObject) || gone.Contains(k.Item2.gameObject)) contacts.Remove(k);
        }

        /// <summary>With a zero direction this tests the point alone, as the engine does.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5)
        {
            Vector2 dir = direction.normalized;
            // Unlike Unity's exact cast, points are tested one unit apart, up to 4000 units. A
            // collider thinner than the step can be missed, and the hit point is the sample point
            // rather than the surface.
            float step = 1f, travelled = 0;
            var cols = Live();
            while (true)
            {
                Vector2 p = origin + dir * travelled;
                foreach (var c in cols)
                    if ((layerMask & (1 << c.gameObject.layer)) != 0 && Contains(Shape(c), p))
                        return new RaycastHit2D { collider = c, point = p };
                if (dir == Vector2.zero || travelled >= distance || travelled > 4000) break;
                travelled += step;
            }
            return default;
        }

        public static Collider2D OverlapPoint(Vector2 p, int layerMask = -5) => Raycast(p, Vector2.zero, 0, layerMask).collider;
    }
}
