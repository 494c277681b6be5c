// Stand-in for UnityEngine's Collider2D, BoxCollider2D, CircleCollider2D, Collision2D, ContactPoint2D and
// RaycastHit2D: colliders are axis-aligned boxes or circles placed by their transform (position, scale, offset).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Collider2D() { Physics2D.Register(this); }

        /// <summary>The Rigidbody2D on this object or the nearest parent.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        public Bounds bounds
        {
            get
            {
                if (!GetAabb(out Vector2 min, out Vector2 max)) return new Bounds(transform.position, Vector3.zero);
                return new Bounds((Vector3)((min + max) * 0.5f), (Vector3)(max - min));
            }
        }

        internal Vector2 WorldCenter
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            }
        }

        internal Vector2 AbsScale { get { Vector3 s = transform.lossyScale; return new Vector2(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }

        internal virtual bool GetAabb(out Vector2 min, out Vector2 max) { min = max = transform.position; return false; }

        /// <summary>Adds this collider's shapes that may touch the box [min, max] (world space).</summary>
        internal virtual void GetShapes(Vector2 min, Vector2 max, List<Physics2D.Shape> into) { }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal Physics2D.Shape Shape => Physics2D.Shape.Box(WorldCenter, size * 0.5f * AbsScale);

        internal override bool GetAabb(out Vector2 min, out Vector2 max)
        {
            Physics2D.Shape s = Shape;
            min = s.c - s.h; max = s.c + s.h;
            return true;
        }

        internal override void GetShapes(Vector2 min, Vector2 max, List<Physics2D.Shape> into) { into.Add(Shape); }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal Physics2D.Shape Shape
        {
            get { Vector2 s = AbsScale; return Physics2D.Shape.Circle(WorldCenter, radius * Mathf.Max(s.x, s.y)); }
        }

        internal override bool GetAabb(out Vector2 min, out Vector2 max)
        {
            Physics2D.Shape s = Shape;
            min = s.c - s.h; max = s.c + s.h;
            return true;
        }

        internal override void GetShapes(Vector2 min, Vector2 max, List<Physics2D.Shape> into) { into.Add(Shape); }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float separation { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Rigidbody2D otherRigidbody => otherCollider != null ? otherCollider.attachedRigidbody : null;
    }

    /// <summary>A collision seen from one side: collider is the other object's collider.</summary>
    public class Collision2D
    {
        internal ContactPoint2D[] m_contacts = new ContactPoint2D[0];

        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Rigidbody2D otherRigidbody => otherCollider != null ? otherCollider.attachedRigidbody : null;
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Transform transform => collider != null ? collider.transform : null;
        public ContactPoint2D[] contacts => m_contacts;
        public int contactCount => m_contacts.Length;
        public ContactPoint2D GetContact(int index) => m_contacts[index];
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public Vector2 centroid { get; internal set; }
        public float distance { get; internal set; }
        public float fraction { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }
}
