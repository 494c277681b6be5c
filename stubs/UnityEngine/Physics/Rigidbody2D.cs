// Stand-in for UnityEngine's Rigidbody2D (+ RigidbodyType2D, ForceMode2D): a body of mass 1 that
// Physics2D.Simulate moves each step by its velocity and gravity; dynamic bodies are stopped by solids.
namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;

        public Rigidbody2D() { Physics2D.Register(this); }

        internal Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        /// <summary>Only dynamic bodies take forces; a Force acts for one fixed step.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType == RigidbodyType2D.Dynamic) velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
        }
    }
}
