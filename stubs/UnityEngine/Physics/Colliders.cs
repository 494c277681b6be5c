// Stand-in for UnityEngine's Collider2D, BoxCollider2D, CircleCollider2D, Collision2D and RaycastHit2D:
// colliders are axis-aligned boxes or circles placed by their transform (position, scale, offset).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Collider2D() { Physics2D.Register(this); }

        /// <summary>The Rigidbody2D on this object or the nearest parent.</summary>
        internal Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>(true);

        public Bounds bounds
        {
            get
            {
                if (!GetAabb(out Vector2 min, out Vector2 max)) return new Bounds(transform.position, Vector3.zero);
                return new Bounds((min + max) * 0.5f, max - min);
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

        /// <summary>The one shape of a box or circle collider.</summary>
        internal virtual Physics2D.Shape Shape => Physics2D.Shape.Box(WorldCenter, Vector2.zero);

        internal virtual bool GetAabb(out Vector2 min, out Vector2 max)
        {
            Physics2D.Shape s = Shape;
            min = s.c - s.h; max = s.c + s.h;
            return true;
        }

        /// <summary>Adds this collider's shapes that may touch the box [min, max] (world space).</summary>
        internal virtual void GetShapes(Vector2 min, Vector2 max, List<Physics2D.Shape> into) { into.Add(Shape); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Physics2D.Shape Shape => Physics2D.Shape.Box(WorldCenter, size * 0.5f * AbsScale);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Physics2D.Shape Shape => Physics2D.Shape.Circle(WorldCenter, radius * Mathf.Max(AbsScale.x, AbsScale.y));
    }

    /// <summary>A collision seen from one side: collider is the other object's collider.</summary>
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }
}
