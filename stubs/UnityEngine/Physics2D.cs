// Stand-in for the engine's 2D physics: plain boxes (axis-aligned, or turned about z for slopes), no gravity, no solver (not the engine; lets the scripts run here)
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public bool simulated = true;
        public Vector2 velocity;
        internal bool hasMove;
        internal Vector2 moveTarget;
        internal readonly List<ContactPoint2D> contacts = new List<ContactPoint2D>();

        public Vector2 position
        {
            get { var p = transform.position; return new Vector2(p.x, p.y); }
            set { var p = transform.position; transform.position = new Vector3(value.x, value.y, p.z); }
        }

        public void MovePosition(Vector2 target) { hasMove = true; moveTarget = target; }

        public int GetContacts(ContactPoint2D[] results)
        {
            int n = Math.Min(results.Length, contacts.Count);
            for (int i = 0; i < n; i++) results[i] = contacts[i];
            return n;
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 normal { get; internal set; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider != null ? collider.gameObject : null;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    // A box in world space: centre, unit axes, half extents along them.
    internal struct Box2
    {
        public Vector2 c, ax, ay, h;
        public bool Contains(Vector2 p)
        {
            float dx = p.x - c.x, dy = p.y - c.y;
            return Math.Abs(dx * ax.x + dy * ax.y) <= h.x + 1e-5f && Math.Abs(dx * ay.x + dy * ay.y) <= h.y + 1e-5f;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal abstract Box2 Shape();

        internal static Box2 MakeBox(Transform t, Vector2 offset, Vector2 half, bool turnable)
        {
            Vector3 p = t.position, s = t.lossyScale, r = t.right;
            float rl = (float)Math.Sqrt(r.x * r.x + r.y * r.y);
            Vector2 ax = rl > 1e-6f ? new Vector2(r.x / rl, r.y / rl) : new Vector2(1, 0);
            Vector2 ay = new Vector2(-ax.y, ax.x);
            var b = new Box2();
            b.c = new Vector2(p.x + ax.x * offset.x * s.x + ay.x * offset.y * s.y, p.y + ax.y * offset.x * s.x + ay.y * offset.y * s.y);
            b.h = new Vector2(Math.Abs(half.x * s.x), Math.Abs(half.y * s.y));
            double angle = Math.Atan2(ax.y, ax.x) * 180.0 / Math.PI;
            double k = Math.Round(angle / 90.0);
            if (!turnable || Math.Abs(angle - k * 90.0) < 0.01)
            {
                if (turnable && ((long)k & 1) != 0) b.h = new Vector2(b.h.y, b.h.x);
                b.ax = new Vector2(1, 0); b.ay = new Vector2(0, 1);
            }
            else { b.ax = ax; b.ay = ay; }
            return b;
        }

        public Bounds bounds
        {
            get
            {
                var b = Shape();
                float ex = b.h.x * Math.Abs(b.ax.x) + b.h.y * Math.Abs(b.ay.x);
                float ey = b.h.x * Math.Abs(b.ax.y) + b.h.y * Math.Abs(b.ay.y);
                return new Bounds(new Vector3(b.c.x, b.c.y, transform.position.z), new Vector3(ex * 2, ey * 2, 0));
            }
        }

    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Box2 Shape() => MakeBox(transform, offset, new Vector2(size.x * 0.5f, size.y * 0.5f), true);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Box2 Shape()
        {
            var s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            var b = MakeBox(transform, offset, new Vector2(0, 0), true);
            // A circle is treated as an axis-aligned square with sides of twice the scaled radius,
            // so overlaps, raycasts and mouse checks also hit the corner areas, whereas Unity
            // tests a true circle.
            b.ax = new Vector2(1, 0); b.ay = new Vector2(0, 1); b.h = new Vector2(r, r);
            return b;
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        const float TouchSlop = 0.01f;

        class PairComparer : IEqualityComparer<(Collider2D, Collider2D)>
        {
            public bool Equals((Collider2D, Collider2D) x, (Collider2D, Collider2D) y) =>
                (ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2)) ||
                (ReferenceEquals(x.Item1, y.Item2) && ReferenceEquals(x.Item2, y.Item1));
            public int GetHashCode((Collider2D, Collider2D) p) =>
                RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
        }

        class RefComparer<T> : IEqualityComparer<T> where T : class
        {
            public bool Equals(T x, T y) => ReferenceEquals(x, y);
            public int GetHashCode(T o) => RuntimeHelpers.GetHashCode(o);
        }

        static Dictionary<(Collider2D, Collider2D), Collision2D[]> collisions = new(new PairComparer());
        static HashSet<(Collider2D, Collider2D)> triggers = new(new PairComparer());
        static HashSet<Collider2D> mouseOver = new(new RefComparer<Collider2D>());

        class Info { public Collider2D col; public Rigidbody2D rb; public Box2 box; public bool trigger; }

        static bool Live(Component c) => c != null && !c.IsMarkedForDestroy() && c.gameObject.activeInHierarchy;

        static bool Dynamic(Rigidbody2D rb) => rb != null && rb.bodyType == RigidbodyType2D.Dynamic;

        // Live, enabled colliders whose body (if any) is simulated.
        static List<Info> Colliders()
        {
            var list = new List<Info>();
            foreach (var col in Object.FindObjectsOfType<Collider2D>())
            {
                if (!Live(col) || !col.enabled) continue;
                var rb = col.attachedRigidbody;
                if (rb != null && (!rb.simulated || rb.IsMarkedForDestroy())) continue;
                list.Add(new Info { col = col, rb = rb, box = col.Shape(), trigger = col.isTrigger });
            }
            return list;
        }

        static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;

        // Separating-axis test: the smallest overlap over both boxes' axes (negative = gap) and the
        // axis along it, pointing from b toward a.
        static float Overlap(in Box2 a, in Box2 b, out Vector2 n)
        {
            float best = float.PositiveInfinity; n = new Vector2(0, 1);
            Span<Vector2> axes = stackalloc Vector2[] { a.ax, a.ay, b.ax, b.ay };
            var dc = new Vector2(a.c.x - b.c.x, a.c.y - b.c.y);
            foreach (var u in axes)
            {
                float ra = a.h.x * Math.Abs(Dot(a.ax, u)) + a.h.y * Math.Abs(Dot(a.ay, u));
                float rb = b.h.x * Math.Abs(Dot(b.ax, u)) + b.h.y * Math.Abs(Dot(b.ay, u));
                float d = Dot(dc, u);
                float o = ra + rb - Math.Abs(d);
                if (o < best - 1e-6f) { best = o; n = d >= 0 ? u : new Vector2(-u.x, -u.y); }
            }
            return best;
        }

        internal static void Step(float dt)
        {
            var bodies = new List<Rigidbody2D>();
            foreach (var rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (!Live(rb)) continue;
                rb.contacts.Clear();
                if (!rb.simulated) { rb.hasMove = false; continue; }
                bodies.Add(rb);
            }

            // 1. Move.
            foreach (var rb in bodies)
            {
                if (rb.bodyType == RigidbodyType2D.Static) { rb.hasMove = false; continue; }
                if (rb.hasMove)
                {
                    rb.hasMove = false;
                    var from = rb.position;
                    if (rb.bodyType == RigidbodyType2D.Dynamic && dt > 0)
                        rb.velocity = new Vector2((rb.moveTarget.x - from.x) / dt, (rb.moveTarget.y - from.y) / dt);
                    rb.position = rb.moveTarget;
                }
                else if (rb.velocity.x != 0 || rb.velocity.y != 0)
                    rb.position = new Vector2(rb.position.x + rb.velocity.x * dt, rb.position.y + rb.velocity.y * dt);
            }

            // 2. Push dynamic bodies out of solid colliders.
            var infos = Colliders();
            var solids = infos.FindAll(i => !i.trigger);
            foreach (var rb in bodies)
            {
                if (rb.bodyType != RigidbodyType2D.Dynamic) continue;
                var own = solids.FindAll(i => ReferenceEquals(i.rb, rb));
                if (own.Count == 0) continue;
                for (int iter = 0; iter < 8; iter++)
                {
                    bool moved = false;
                    foreach (var s in own)
                        foreach (var o in solids)
                        {
                            if (ReferenceEquals(o.rb, rb)) continue;
                            float depth = Overlap(s.box, o.box, out var n);
                            if (depth <= 1e-6f) continue;
                            var p = rb.position;
                            // The dynamic body is pushed the full overlap depth out of every other
                            // solid, dynamic bodies included, and only the inward part of its
                            // velocity is removed, with no mass, friction or bounce, whereas
                            // Unity's solver shares the correction by mass and applies friction
                            // and bounciness.
                            rb.position = new Vector2(p.x + n.x * depth, p.y + n.y * depth);
                            foreach (var m in own) m.box.c = new Vector2(m.box.c.x + n.x * depth, m.box.c.y + n.y * depth);
                            float vn = Dot(rb.velocity, n);
                            if (vn < 0) rb.velocity = new Vector2(rb.velocity.x - vn * n.x, rb.velocity.y - vn * n.y);
                            moved = true;
                        }
                    if (!moved) break;
                }
            }
            // Other colliders may sit under a pushed body's children: refresh every box.
            foreach (var i in infos) i.box = i.col.Shape();

            // 3. Pairs.
            var newCollisions = new Dictionary<(Collider2D, Collider2D), Collision2D[]>(new PairComparer());
            var newTriggers = new HashSet<(Collider2D, Collider2D)>(new PairComparer());
            for (int i = 0; i < infos.Count; i++)
                for (int j = i + 1; j < infos.Count; j++)
                {
                    Info a = infos[i], b = infos[j];
                    if (a.rb != null && ReferenceEquals(a.rb, b.rb)) continue;
                    if (a.trigger || b.trigger)
                    {
                        if (a.rb == null && b.rb == null) continue;
                        if (Overlap(a.box, b.box, out _) >= -1e-4f) newTriggers.Add((a.col, b.col));
                        continue;
                    }
                    if (!Dynamic(a.rb) && !Dynamic(b.rb)) continue;
                    float depth = Overlap(a.box, b.box, out var n);
                    if (depth < -TouchSlop) continue;
                    var ca = new ContactPoint2D { normal = n };
                    var cb = new ContactPoint2D { normal = new Vector2(-n.x, -n.y) };
                    if (a.rb != null) a.rb.contacts.Add(ca);
                    if (b.rb != null) b.rb.contacts.Add(cb);
                    newCollisions[(a.col, b.col)] = new[]
                    {
                        new Collision2D { collider = b.col },
                        new Collision2D { collider = a.col },
                    };
                }

            // 4. Messages: exits first, then enters.
            var oldCollisions = collisions; var oldTriggers = triggers;
            collisions = newCollisions; triggers = newTriggers;
            // Only pairs that start or stop touching get a message in this stub, whereas Unity
            // also sends OnCollisionStay2D and OnTriggerStay2D each step for pairs that are still
            // in contact.
            foreach (var kv in oldCollisions)
            {
                if (newCollisions.ContainsKey(kv.Key)) continue;
                var (a, b) = kv.Key;
                Send(a, "OnCollisionExit2D", new Collision2D { collider = b });
                Send(b, "OnCollisionExit2D", new Collision2D { collider = a });
            }
            foreach (var p in oldTriggers)
            {
                if (newTriggers.Contains(p)) continue;
                Send(p.Item1, "OnTriggerExit2D", p.Item2);
                Send(p.Item2, "OnTriggerExit2D", p.Item1);
            }
            foreach (var kv in newCollisions)
            {
                if (oldCollisions.ContainsKey(kv.Key)) continue;
                Send(kv.Key.Item1, "OnCollisionEnter2D", kv.Value[0]);
                Send(kv.Key.Item2, "OnCollisionEnter2D", kv.Value[1]);
            }
            foreach (var p in newTriggers)
            {
                if (oldTriggers.Contains(p)) continue;
                Send(p.Item1, "OnTriggerEnter2D", p.Item2);
                Send(p.Item2, "OnTriggerEnter2D", p.Item1);
            }
        }

        static void Send(Collider2D to, string message, object arg)
        {
            if (to is null) return;
            GameObject go;
            try { go = to.gameObject; } catch { return; }
            if (go is null) return;
            go.SendMessage(message, arg);
        }

        internal static void ResetState()
        {
            collisions.Clear();
            triggers.Clear();
            mouseOver.Clear();
        }

        internal static void MouseStep()
        {
            var cam = Camera.main;
            var now = new HashSet<Collider2D>(new RefComparer<Collider2D>());
            if (cam != null)
            {
                var w = cam.ScreenToWorldPoint(Input.mousePosition);
                var p = new Vector2(w.x, w.y);
                foreach (var i in Colliders())
                    if (i.col.gameObject.layer != 2 && i.box.Contains(p)) now.Add(i.col);
            }
            var old = mouseOver;
            mouseOver = now;
            foreach (var c in old) if (!now.Contains(c)) Send(c, "OnMouseExit", null);
            foreach (var c in now) if (!old.Contains(c)) Send(c, "OnMouseEnter", null);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hit = new RaycastHit2D();
            float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            if (len < 1e-9f) return hit;
            var d = new Vector2(direction.x / len, direction.y / len);
            float best = float.PositiveInfinity;
            foreach (var i in Colliders())
            {
                // Trigger colliders are always skipped here, whereas Unity's Raycast also hits
                // them unless Physics2D.queriesHitTriggers is turned off, and it is on by default.
                if (i.trigger || (layerMask & (1 << i.col.gameObject.layer)) == 0) continue;
                if (!RayBox(i.box, origin, d, distance, out float t, out var n)) continue;
                if (t < best)
                {
                    best = t;
                    hit = new RaycastHit2D
                    {
                        collider = i.col, distance = t, normal = n,
                    };
                }
            }
            return hit;
        }

        // Ray against a box by slabs along the box's own axes. Inside (deeper than a hair): hit at 0
        // with the normal against the ray.
        static bool RayBox(in Box2 b, Vector2 o, Vector2 d, float maxDist, out float t, out Vector2 n)
        {
            const float eps = 1e-4f;
            t = 0; n = new Vector2(-d.x, -d.y);
            var rel = new Vector2(o.x - b.c.x, o.y - b.c.y);
            float[] lo = { Dot(rel, b.ax), Dot(rel, b.ay) };
            float[] ld = { Dot(d, b.ax), Dot(d, b.ay) };
            float[] h = { b.h.x, b.h.y };
            Vector2[] axes = { b.ax, b.ay };
            if (Math.Abs(lo[0]) < h[0] - eps && Math.Abs(lo[1]) < h[1] - eps) return true;
            float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity; int enterAxis = -1; float enterSign = 0;
            for (int k = 0; k < 2; k++)
            {
                if (Math.Abs(ld[k]) < 1e-9f)
                {
                    if (Math.Abs(lo[k]) > h[k]) return false;
                    continue;
                }
                float t1 = (-h[k] - lo[k]) / ld[k], t2 = (h[k] - lo[k]) / ld[k];
                float near = Math.Min(t1, t2), far = Math.Max(t1, t2);
                if (near > tEnter) { tEnter = near; enterAxis = k; enterSign = ld[k] > 0 ? -1 : 1; }
                if (far < tExit) tExit = far;
            }
            if (enterAxis < 0 || tEnter > tExit || tExit <= eps || tEnter > maxDist) return false;
            t = Math.Max(0f, tEnter);
            n = new Vector2(axes[enterAxis].x * enterSign, axes[enterAxis].y * enterSign);
            return true;
        }
    }
}
