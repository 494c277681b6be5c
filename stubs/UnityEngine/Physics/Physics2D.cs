// Stand-in for UnityEngine's Physics2D: a small world of axis-aligned boxes and circles. Simulate(step) moves the
// rigidbodies (velocity, gravity; dynamic bodies stop at solid colliders and slide along them), then tracks touching
// collider pairs and sends OnTriggerEnter2D/Exit2D and OnCollisionEnter2D/Exit2D; Raycast, CircleCastAll and
// OverlapCircleAll query the same shapes.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;
        /// <summary>Shapes closer than this count as touching (Unity's default contact offset).</summary>
        const float ContactOffset = 0.01f;

        /// <summary>
        /// Gravity is fixed in this stub; Unity's Physics2D.gravity starts at this value but can be
        /// set.
        /// </summary>
        static readonly Vector2 gravity = new Vector2(0f, -9.81f);

        /// <summary>A world-space shape: a box (centre, half extents) or a circle (centre, radius in h.x).</summary>
        internal struct Shape
        {
            /// <summary>
            /// Shapes carry no rotation, so in this stub a rotated collider still counts as an
            /// unrotated box or circle, while Unity turns it with its transform.
            /// </summary>
            public bool circle;
            public Vector2 c, h;
            public static Shape Box(Vector2 c, Vector2 h) => new Shape { c = c, h = h };
            public static Shape Circle(Vector2 c, float r) => new Shape { circle = true, c = c, h = new Vector2(r, r) };
            public Shape Moved(Vector2 d) { Shape s = this; s.c += d; return s; }
        }

        class Contact
        {
            public Collider2D a, b;
            public Rigidbody2D rbA, rbB;
            public bool trigger;
        }

        static readonly List<Collider2D> s_colliders = new List<Collider2D>();
        static readonly List<Rigidbody2D> s_bodies = new List<Rigidbody2D>();
        static readonly Dictionary<Collider2D, int> s_ids = new Dictionary<Collider2D, int>(ReferenceEqualityComparer.Instance);
        static readonly List<Collider2D> s_active = new List<Collider2D>();
        static readonly Dictionary<Collider2D, Rigidbody2D> s_rb = new Dictionary<Collider2D, Rigidbody2D>(ReferenceEqualityComparer.Instance);
        static Dictionary<long, Contact> s_contacts = new Dictionary<long, Contact>();
        static Dictionary<long, Contact> s_touching = new Dictionary<long, Contact>();
        static readonly List<Shape> s_shapesA = new List<Shape>(), s_shapesB = new List<Shape>();
        static int s_nextId;

        static Physics2D() { EngineLoop.OnReset += ResetWorld; }

        internal static void Register(Collider2D c) { s_colliders.Add(c); s_ids[c] = ++s_nextId; }
        internal static void Register(Rigidbody2D b) { s_bodies.Add(b); }

        /// <summary>Forgets every collider, body and contact (for a fresh world after everything is destroyed).</summary>
        static void ResetWorld()
        {
            s_colliders.Clear(); s_bodies.Clear(); s_ids.Clear(); s_active.Clear(); s_rb.Clear();
            s_contacts.Clear(); s_touching.Clear();
        }

        static bool IsLive(Collider2D c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

        public static bool Simulate(float step)
        {
            if (step <= 0f) return false;
            s_colliders.RemoveAll(c => { if (c != null) return false; s_ids.Remove(c); return true; });
            s_bodies.RemoveAll(b => b == null);
            s_active.Clear();
            s_rb.Clear();
            foreach (Collider2D c in s_colliders)
            {
                if (!IsLive(c)) continue;
                s_active.Add(c);
                s_rb[c] = c.attachedRigidbody;
            }
            foreach (Rigidbody2D body in s_bodies)
            {
                if (body.gameObject.activeInHierarchy) Move(body, step);
            }
            UpdateContacts();
            return true;
        }

        // ---- bodies ----

        static void Move(Rigidbody2D body, float dt)
        {
            if (body.bodyType == RigidbodyType2D.Static) return;
            if (body.bodyType == RigidbodyType2D.Dynamic) body.velocity += gravity * body.gravityScale * dt;
            Vector2 delta = body.velocity * dt;
            if (delta.x == 0f && delta.y == 0f) return;
            if (body.bodyType == RigidbodyType2D.Kinematic)
            {
                body.position += delta;
                return;
            }
            // A blocked step slides: the part into the contact's normal is dropped (from the velocity too), the rest
            // goes on, so a body runs along a wall and round a corner but stops head-on.
            for (int i = 0; i < 3 && (delta.x != 0f || delta.y != 0f); i++)
            {
                if (!MoveUntilBlocked(body, delta, out float moved, out Vector2 normal)) break;
                delta = Slide(delta * (1f - moved), normal);
                body.velocity = Slide(body.velocity, normal);
            }
        }

        static Vector2 Slide(Vector2 v, Vector2 normal)
        {
            float into = Vector2.Dot(v, normal);
            return into < 0f ? v - normal * into : v;
        }

        /// <summary>
        /// Moves a dynamic body by d, stopping where its solid shapes would enter another solid. True if stopped, with the
        /// share of d moved and the normal of the surface it stopped at.
        /// </summary>
        static bool MoveUntilBlocked(Rigidbody2D body, Vector2 d, out float moved, out Vector2 normal)
        {
            moved = 1f;
            normal = Vector2.zero;
            List<Shape> own = s_shapesA, obstacles = s_shapesB;
            own.Clear();
            obstacles.Clear();
            foreach (Collider2D c in s_active)
            {
                if (!c.isTrigger && s_rb[c] == body) c.GetShapes(Vector2.zero, Vector2.zero, own);
            }
            if (own.Count == 0)
            {
                body.position += d;
                return false;
            }
            Vector2 min = own[0].c - own[0].h, max = own[0].c + own[0].h;
            foreach (Shape s in own)
            {
                min = Vector2.Min(min, s.c - s.h);
                max = Vector2.Max(max, s.c + s.h);
            }
            Vector2 rmin = Vector2.Min(min, min + d), rmax = Vector2.Max(max, max + d);
            foreach (Collider2D c in s_active)
            {
                if (c.isTrigger || s_rb[c] == body || !c.GetAabb(out Vector2 cmin, out Vector2 cmax)) continue;
                if (!Intersects(rmin, rmax, cmin, cmax)) continue;
                int start = obstacles.Count;
                c.GetShapes(rmin, rmax, obstacles);
                // Shapes already overlapped at the start don't block, so a body can leave them.
                for (int i = obstacles.Count - 1; i >= start; i--)
                {
                    // Unity's solver would push overlapping colliders apart; this stub leaves an
                    // overlap as it is and only lets the body move out of it.
                    if (Blocks(own, Vector2.zero, obstacles[i])) obstacles.RemoveAt(i);
                }
            }
            if (!AnyBlocks(own, d, obstacles))
            {
                body.position += d;
                return false;
            }
            float lo = 0f, hi = 1f;
            for (int i = 0; i < 14; i++)
            {
                float mid = (lo + hi) * 0.5f;
                if (AnyBlocks(own, d * mid, obstacles)) hi = mid;
                else lo = mid;
            }
            if (lo > 0f) body.position += d * lo;
            moved = lo;
            // The surface met is the nearest of the shapes that block the rest of the step.
            float nearest = float.MaxValue;
            foreach (Shape o in obstacles)
            {
                if (!Blocks(own, d * hi, o)) continue;
                foreach (Shape s in own)
                {
                    Shape at = s.Moved(d * lo);
                    float gap = Separation(at, o);
                    if (gap < nearest) { nearest = gap; normal = Normal(at, o); }
                }
            }
            return true;
        }

        static bool AnyBlocks(List<Shape> own, Vector2 d, List<Shape> obstacles)
        {
            foreach (Shape o in obstacles)
            {
                if (Blocks(own, d, o)) return true;
            }
            return false;
        }

        static bool Blocks(List<Shape> own, Vector2 d, Shape o)
        {
            foreach (Shape s in own)
            {
                if (Separation(s.Moved(d), o) < 0f) return true;
            }
            return false;
        }

        // ---- contacts and messages ----

        static void UpdateContacts()
        {
            s_touching.Clear();
            var events = new List<(Contact, bool enter)>();
            foreach (Collider2D a in s_active)
            {
                Rigidbody2D rbA = s_rb[a];
                if (rbA == null || rbA.bodyType == RigidbodyType2D.Static || !a.GetAabb(out Vector2 amin, out Vector2 amax)) continue;
                Vector2 pad = new Vector2(ContactOffset, ContactOffset);
                amin -= pad;
                amax += pad;
                foreach (Collider2D b in s_active)
                {
                    if (ReferenceEquals(a, b)) continue;
                    Rigidbody2D rbB = s_rb[b];
                    bool bMoving = rbB != null && rbB.bodyType != RigidbodyType2D.Static;
                    if (bMoving && s_ids[b] < s_ids[a]) continue;
                    if (rbB == rbA) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && rbA.bodyType != RigidbodyType2D.Dynamic && (rbB == null || rbB.bodyType != RigidbodyType2D.Dynamic)) continue;
                    if (!b.GetAabb(out Vector2 bmin, out Vector2 bmax) || !Intersects(amin, amax, bmin, bmax)) continue;
                    if (!Touch(a, b, amin, amax, bmin, bmax)) continue;
                    long key = PairKey(a, b);
                    var contact = new Contact { a = a, b = b, rbA = rbA, rbB = rbB, trigger = trigger };
                    s_touching[key] = contact;
                    if (!s_contacts.ContainsKey(key)) events.Add((contact, true));
                }
            }
            foreach (var pair in s_contacts)
            {
                // Pairs that stopped touching, incl. a collider disabled, deactivated or destroyed
                // (Unity 2D's default callbacksOnDisable).
                if (!s_touching.ContainsKey(pair.Key)) events.Add((pair.Value, false));
            }
            var old = s_contacts;
            s_contacts = s_touching;
            s_touching = old;
            foreach (var e in events) Deliver(e.Item1, e.enter);
        }

        static long PairKey(Collider2D a, Collider2D b)
        {
            long ia = s_ids[a], ib = s_ids[b];
            return ia < ib ? (ia << 32) | ib : (ib << 32) | ia;
        }

        static bool Touch(Collider2D a, Collider2D b, Vector2 amin, Vector2 amax, Vector2 bmin, Vector2 bmax)
        {
            List<Shape> sa = s_shapesA, sb = s_shapesB;
            sa.Clear();
            sb.Clear();
            a.GetShapes(bmin, bmax, sa);
            b.GetShapes(amin, amax, sb);
            foreach (Shape x in sa)
                foreach (Shape y in sb)
                    if (Separation(x, y) <= ContactOffset) return true;
            return false;
        }

        static void Deliver(Contact c, bool enter)
        {
            // Only Enter and Exit messages exist here; Unity also sends OnTriggerStay2D and
            // OnCollisionStay2D each step for a pair that stays in touch.
            string msg = c.trigger ? (enter ? "OnTriggerEnter2D" : "OnTriggerExit2D") : (enter ? "OnCollisionEnter2D" : "OnCollisionExit2D");
            // The Collision2D passed here carries only the other collider, where Unity's also
            // reports contact points, relative velocity and both rigidbodies.
            Send(c.a, c.rbA, msg, c.trigger ? c.b : new Collision2D { collider = c.b });
            Send(c.b, c.rbB, msg, c.trigger ? c.a : new Collision2D { collider = c.a });
        }

        /// <summary>Sends to the collider's object and, for a child collider, to its rigidbody's object too.</summary>
        static void Send(Collider2D self, Rigidbody2D rb, string message, object arg)
        {
            if (ReferenceEquals(self, null)) return;
            GameObject go = self.gameObject;
            if (go != null) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            if (rb != null && rb.gameObject != null && !ReferenceEquals(rb.gameObject, go))
                rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        // ---- queries ----

        static bool Eligible(Collider2D c, int layerMask) =>
            IsLive(c) && (layerMask & (1 << c.gameObject.layer)) != 0;

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit2D> hits = Cast(origin, 0f, direction, distance, layerMask);
            return hits.Count > 0 ? hits[0] : default;
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Cast(origin, radius, direction, distance, layerMask).ToArray();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            var result = new List<Collider2D>();
            Shape circle = Shape.Circle(point, radius);
            Vector2 min = point - new Vector2(radius, radius), max = point + new Vector2(radius, radius);
            foreach (Collider2D c in s_colliders.ToArray())
            {
                if (!Eligible(c, layerMask) || !c.GetAabb(out Vector2 cmin, out Vector2 cmax) || !Intersects(min, max, cmin, cmax)) continue;
                s_shapesA.Clear();
                c.GetShapes(min, max, s_shapesA);
                foreach (Shape s in s_shapesA)
                {
                    if (Separation(circle, s) <= 0f) { result.Add(c); break; }
                }
            }
            return result.ToArray();
        }

        /// <summary>Sweeps a circle (radius 0: a ray); the nearest hit per collider, sorted by distance.</summary>
        static List<RaycastHit2D> Cast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            Vector2 d = direction.normalized;
            float maxD = float.IsPositiveInfinity(distance) ? 100000f : Mathf.Max(0f, distance);
            Vector2 end = origin + d * maxD, pad = new Vector2(radius, radius);
            Vector2 min = Vector2.Min(origin, end) - pad, max = Vector2.Max(origin, end) + pad;
            foreach (Collider2D c in s_colliders.ToArray())
            {
                if (!Eligible(c, layerMask) || !c.GetAabb(out Vector2 cmin, out Vector2 cmax) || !Intersects(min, max, cmin, cmax)) continue;
                s_shapesA.Clear();
                c.GetShapes(Vector2.Max(min, cmin), Vector2.Min(max, cmax), s_shapesA);
                float best = float.MaxValue;
                Shape hitShape = default;
                foreach (Shape s in s_shapesA)
                {
                    float t = SweepHit(origin, d, radius, s, maxD);
                    if (t >= 0f && t < best) { best = t; hitShape = s; }
                }
                if (best == float.MaxValue) continue;
                Vector2 centre = origin + d * best;
                // The hit records only collider, point and distance; Unity's RaycastHit2D also
                // reports the surface normal, the fraction of the distance and the centroid.
                hits.Add(new RaycastHit2D { collider = c, point = radius == 0f ? centre : ClosestPoint(hitShape, centre), distance = best });
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits;
        }

        // ---- geometry ----

        static bool Intersects(Vector2 amin, Vector2 amax, Vector2 bmin, Vector2 bmax) =>
            amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y;

        /// <summary>Gap between two shapes (negative when they overlap).</summary>
        static float Separation(Shape a, Shape b)
        {
            if (a.circle && b.circle) return (a.c - b.c).magnitude - a.h.x - b.h.x;
            if (!a.circle && !b.circle)
                return Mathf.Max(Mathf.Abs(a.c.x - b.c.x) - a.h.x - b.h.x, Mathf.Abs(a.c.y - b.c.y) - a.h.y - b.h.y);
            Shape box = a.circle ? b : a, circle = a.circle ? a : b;
            Vector2 p = circle.c - box.c;
            float ox = Mathf.Abs(p.x) - box.h.x, oy = Mathf.Abs(p.y) - box.h.y;
            if (ox <= 0f && oy <= 0f) return Mathf.Max(ox, oy) - circle.h.x;
            return new Vector2(Mathf.Max(ox, 0f), Mathf.Max(oy, 0f)).magnitude - circle.h.x;
        }

        static Vector2 ClosestPoint(Shape s, Vector2 p)
        {
            if (s.circle)
            {
                Vector2 dir = p - s.c;
                return dir.sqrMagnitude > 0f ? s.c + dir.normalized * s.h.x : s.c;
            }
            return new Vector2(Mathf.Clamp(p.x, s.c.x - s.h.x, s.c.x + s.h.x), Mathf.Clamp(p.y, s.c.y - s.h.y, s.c.y + s.h.y));
        }

        /// <summary>The unit normal of o's surface where it is nearest to s, pointing towards s.</summary>
        static Vector2 Normal(Shape s, Shape o)
        {
            Vector2 p = s.c - o.c;
            if (!s.circle && !o.circle)
            {
                bool xGap = Mathf.Abs(p.x) - s.h.x - o.h.x > Mathf.Abs(p.y) - s.h.y - o.h.y;
                return xGap ? new Vector2(Mathf.Sign(p.x), 0f) : new Vector2(0f, Mathf.Sign(p.y));
            }
            Vector2 n = s.circle ? s.c - ClosestPoint(o, s.c) : ClosestPoint(s, o.c) - o.c;
            return (n.sqrMagnitude > 0f ? n : p).normalized;
        }

        /// <summary>Distance along unit d where a circle of radius r from o first touches s (0 if it starts inside), or -1.</summary>
        static float SweepHit(Vector2 o, Vector2 d, float r, Shape s, float maxD)
        {
            if (s.circle)
            {
                float R = s.h.x + r;
                Vector2 m = o - s.c;
                float c = m.sqrMagnitude - R * R;
                if (c <= 0f) return 0f;
                float b = Vector2.Dot(m, d);
                if (b > 0f) return -1f;
                float disc = b * b - c;
                if (disc < 0f) return -1f;
                float t = -b - Mathf.Sqrt(disc);
                return t <= maxD ? t : -1f;
            }
            Vector2 h = s.h + new Vector2(r, r);
            float tmin = 0f, tmax = maxD;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x - s.c.x : o.y - s.c.y, da = axis == 0 ? d.x : d.y, ha = axis == 0 ? h.x : h.y;
                if (Mathf.Abs(da) < 1e-9f)
                {
                    if (Mathf.Abs(oa) > ha) return -1f;
                    continue;
                }
                float t1 = (-ha - oa) / da, t2 = (ha - oa) / da;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                tmin = Mathf.Max(tmin, t1);
                tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) return -1f;
            }
            return tmin;
        }
    }
}
