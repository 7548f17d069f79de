// Plain stand-in for Unity's 2D physics (UnityEngine): bodies, box/circle colliders, push-out, triggers, line queries.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine {
    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float gravityScale = 1, mass = 1, drag;
        public bool isKinematic;

        /// <summary>
        /// Velocity changes at once by force / mass * fixedDeltaTime, unlike Unity, which holds the
        /// force until the next physics step.
        /// </summary>
        public void AddForce(Vector2 force) {
            if (!isKinematic) velocity += force / mass * Time.fixedDeltaTime;
        }

        void OnEnable() { if (!Physics2D.bodies.Contains(this)) Physics2D.bodies.Add(this); }
        void OnDisable() { Physics2D.bodies.Remove(this); }
    }

    public abstract class Collider2D : Behaviour {
        public bool isTrigger;
        public Vector2 offset;
        internal Vector2 min, max, c;
        internal float r;
        internal Rigidbody2D rb;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal abstract void Calc();

        void OnEnable() { if (!Physics2D.colliders.Contains(this)) Physics2D.colliders.Add(this); }
        void OnDisable() { Physics2D.colliders.Remove(this); }
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// A rotated box collides as the axis-aligned box around its four corners, unlike Unity,
        /// which keeps the box's rotation.
        /// </summary>
        internal override void Calc() {
            r = -1;
            for (int i = 0; i < 4; i++) {
                Vector2 p = transform.TransformPoint((Vector3)(offset + new Vector2(
                    (i & 1) == 0 ? -size.x / 2 : size.x / 2, i < 2 ? -size.y / 2 : size.y / 2)));
                min = i == 0 ? p : new Vector2(Math.Min(min.x, p.x), Math.Min(min.y, p.y));
                max = i == 0 ? p : new Vector2(Math.Max(max.x, p.x), Math.Max(max.y, p.y));
            }
        }
    }

    public class CircleCollider2D : Collider2D {
        public float radius = 0.5f;

        internal override void Calc() {
            Vector3 s = transform.lossyScale;
            c = transform.TransformPoint((Vector3)offset);
            r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            min = new Vector2(c.x - r, c.y - r);
            max = new Vector2(c.x + r, c.y + r);
        }
    }

    public struct RaycastHit2D {
        public Collider2D collider;
        public float distance;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public struct LayerMask {
        static Dictionary<string, int> names;
        static int next;

        public static int NameToLayer(string name) {
            if (names == null) ResetState();
            // A name not yet known gets the next free number from 8 upward, unlike Unity, which
            // returns -1 for a layer name that is not defined.
            if (!names.TryGetValue(name, out int l)) names[name] = l = next++;
            return l;
        }

        internal static void ResetState() {
            names = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 },
                { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
            next = 8;
        }
    }

    public static class Physics2D {
        sealed class PairEq : IEqualityComparer<(Collider2D, Collider2D)> {
            public bool Equals((Collider2D, Collider2D) p, (Collider2D, Collider2D) q) =>
                ((object)p.Item1 == q.Item1 && (object)p.Item2 == q.Item2)
                || ((object)p.Item1 == q.Item2 && (object)p.Item2 == q.Item1);
            public int GetHashCode((Collider2D, Collider2D) p) =>
                RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
        }

        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        static readonly PairEq eq = new PairEq();
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>(eq);
        static readonly HashSet<int> ignoredLayers = new HashSet<int>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>(eq);

        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true) {
            if (a == null || b == null) return;
            if (ignore) ignored.Add((a, b)); else ignored.Remove((a, b));
        }

        public static void IgnoreLayerCollision(int a, int b, bool ignore = true) {
            if (ignore) ignoredLayers.Add(LayerKey(a, b)); else ignoredLayers.Remove(LayerKey(a, b));
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end) => Cast(start, end - start, 1);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) =>
            Cast(origin, direction.normalized, float.PositiveInfinity);

        internal static void ResetState() {
            ignored.Clear();
            ignoredLayers.Clear();
            touching.Clear();
            bodies.Clear();
            colliders.Clear();
            LayerMask.ResetState();
        }

        static int LayerKey(int a, int b) => Math.Min(a, b) * 1024 + Math.Max(a, b);

        static bool Live(Collider2D c) => c != null && c.isActiveAndEnabled;

        static bool Ignored(Collider2D a, Collider2D b) =>
            ignored.Contains((a, b)) || ignoredLayers.Contains(LayerKey(a.gameObject.layer, b.gameObject.layer));

        static List<Collider2D> Snapshot() {
            var l = new List<Collider2D>();
            foreach (var c in colliders.ToArray()) {
                if (!Live(c)) continue;
                c.Calc();
                c.rb = c.attachedRigidbody;
                l.Add(c);
            }
            return l;
        }

        static bool Overlap(Collider2D a, Collider2D b) {
            if (a.r >= 0 && b.r >= 0) {
                float dx = a.c.x - b.c.x, dy = a.c.y - b.c.y;
                return dx * dx + dy * dy < (a.r + b.r) * (a.r + b.r);
            }
            if (a.r >= 0 || b.r >= 0) {
                Collider2D box = a.r >= 0 ? b : a, ci = a.r >= 0 ? a : b;
                float dx = ci.c.x - Math.Clamp(ci.c.x, box.min.x, box.max.x);
                float dy = ci.c.y - Math.Clamp(ci.c.y, box.min.y, box.max.y);
                return dx * dx + dy * dy < ci.r * ci.r;
            }
            return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
        }

        static bool Slab(float o, float d, float lo, float hi, ref float t0, ref float t1) {
            if (Math.Abs(d) < 1e-9f) return o >= lo && o <= hi;
            float ta = (lo - o) / d, tb = (hi - o) / d;
            t0 = Math.Max(t0, Math.Min(ta, tb));
            t1 = Math.Min(t1, Math.Max(ta, tb));
            return t0 <= t1;
        }

        // Segment o + d*t, t in [0, tmax]; returns the entry t, or -1 (also when o starts inside).
        static float Hit(Collider2D c, Vector2 o, Vector2 d, float tmax) {
            if (c.r >= 0) {
                float mx = o.x - c.c.x, my = o.y - c.c.y, a = d.x * d.x + d.y * d.y;
                float b = 2 * (mx * d.x + my * d.y), k = mx * mx + my * my - c.r * c.r, disc = b * b - 4 * a * k;
                if (k <= 0 || a == 0 || disc < 0) return -1;
                float t = (-b - MathF.Sqrt(disc)) / (2 * a);
                return t >= 0 && t <= tmax ? t : -1;
            }
            if (o.x >= c.min.x && o.x <= c.max.x && o.y >= c.min.y && o.y <= c.max.y) return -1;
            float t0 = 0, t1 = tmax;
            return Slab(o.x, d.x, c.min.x, c.max.x, ref t0, ref t1)
                && Slab(o.y, d.y, c.min.y, c.max.y, ref t0, ref t1) ? t0 : -1;
        }

        /// <summary>
        /// A collider that already contains the start point is passed over because Hit gives -1 for
        /// it, unlike Unity, whose default queriesStartInColliders reports that collider at
        /// distance zero.
        /// </summary>
        static RaycastHit2D Cast(Vector2 o, Vector2 d, float tmax) {
            var h = new RaycastHit2D();
            float best = float.PositiveInfinity;
            foreach (var c in Snapshot()) {
                if (c.gameObject.layer == 2) continue;
                float t = Hit(c, o, d, tmax);
                if (t >= 0 && t < best) { best = t; h.collider = c; }
            }
            if (h.collider != null) h.distance = best * d.magnitude;
            return h;
        }

        internal static void Step(float dt) {
            if (dt <= 0) return;
            foreach (var b in bodies.ToArray()) {
                if (b == null || !b.gameObject.activeInHierarchy) continue;
                if (!b.isKinematic) {
                    Vector2 v = b.velocity;
                    v = new Vector2(v.x, v.y - 9.81f * b.gravityScale * dt) * (1 / (1 + b.drag * dt));
                    b.velocity = v.magnitude < 0.01f ? Vector2.zero : v;
                }
                b.transform.position += (Vector3)(b.velocity * dt);
            }

            var all = Snapshot();
            // Only non-kinematic bodies are pushed out, only from non-trigger colliders without a
            // Rigidbody2D, along the axis of smaller overlap; unlike Unity, two dynamic bodies
            // pass through each other.
            foreach (var a in all) {
                if (a.isTrigger || a.rb == null || a.rb.isKinematic) continue;
                foreach (var s in all) {
                    if (s.isTrigger || s.rb != null || Ignored(a, s) || !Overlap(a, s)) continue;
                    float l = a.max.x - s.min.x, r = s.max.x - a.min.x, dn = a.max.y - s.min.y, up = s.max.y - a.min.y;
                    float px = l < r ? -l : r, py = dn < up ? -dn : up;
                    Rigidbody2D b = a.rb;
                    Vector2 v = b.velocity;
                    if (Math.Abs(px) < Math.Abs(py)) {
                        b.transform.position += new Vector3(px, 0, 0);
                        if (v.x * px < 0) b.velocity = new Vector2(0, v.y);
                    } else {
                        b.transform.position += new Vector3(0, py, 0);
                        if (v.y * py < 0) b.velocity = new Vector2(v.x, 0);
                    }
                    a.Calc();
                }
            }

            all = Snapshot();
            var now = new HashSet<(Collider2D, Collider2D)>(eq);
            var hits = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++) {
                for (int j = i + 1; j < all.Count; j++) {
                    Collider2D a = all[i], b = all[j];
                    if (!(a.isTrigger || b.isTrigger) || (a.rb == null && b.rb == null) || a.rb == b.rb
                        || Ignored(a, b) || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    hits.Add((a, b));
                }
            }
            var before = touching;
            touching = now;
            // Only OnTriggerEnter2D and OnTriggerStay2D are sent, to both objects; unlike Unity, a
            // pair that stops overlapping gets no OnTriggerExit2D.
            foreach (var (a, b) in hits) {
                string m = before.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                if (Live(a) && Live(b)) a.gameObject.Send(m, b);
                if (Live(a) && Live(b)) b.gameObject.Send(m, a);
            }
        }
    }
}
