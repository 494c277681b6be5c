// Stand-in for UnityEngine's Camera: keeps its settings and does the real screen/viewport/world conversions
// (orthographic or perspective) from its transform and the core's Screen size; Camera.main is the active
// enabled camera tagged "MainCamera". Nothing is drawn.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public int cullingMask = -1;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public Rect rect = new Rect(0, 0, 1, 1);
        private float m_aspect = -1f;

        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public int pixelWidth { get { return Mathf.Max(1, (int)(Screen.width * rect.width)); } }
        public int pixelHeight { get { return Mathf.Max(1, (int)(Screen.height * rect.height)); } }

        /// <summary>Width over height of the view unless set.</summary>
        public float aspect
        {
            get { return m_aspect > 0 ? m_aspect : (float)pixelWidth / pixelHeight; }
            set { m_aspect = value; }
        }

        public void ResetAspect() { m_aspect = -1f; }

        /// <summary>Half the view height in world units at distance d in front of the camera.</summary>
        private float HalfHeight(float d)
        {
            return orthographic ? orthographicSize : Mathf.Abs(d) * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = HalfHeight(v.z);
            Vector3 local = new Vector3((v.x - 0.5f) * 2f * h * aspect, (v.y - 0.5f) * 2f * h, v.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeight(local.z);
            if (h == 0) h = 1e-6f;
            return new Vector3(local.x / (2f * h * aspect) + 0.5f, local.y / (2f * h) + 0.5f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(s));
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(p));
        }

        public Vector3 ScreenToViewportPoint(Vector3 s)
        {
            return new Vector3((s.x - rect.x * Screen.width) / pixelWidth, (s.y - rect.y * Screen.height) / pixelHeight, s.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 v)
        {
            return new Vector3(v.x * pixelWidth + rect.x * Screen.width, v.y * pixelHeight + rect.y * Screen.height, v.z);
        }

        /// <summary>Stand-in helper: the world box seen by the camera on the z=0 plane (orthographic view, rotation ignored).</summary>
        public Bounds ViewBounds()
        {
            Vector3 p = transform.position;
            float h = HalfHeight(-p.z);
            return new Bounds(new Vector3(p.x, p.y, 0), new Vector3(2f * h * aspect, 2f * h, float.MaxValue));
        }
    }
}
