// Stand-in for UnityEngine's Renderer, SpriteRenderer, LineRenderer and TrailRenderer: they keep their
// values (sorting, colours, points, widths) and compute bounds from the transform and sprite; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private static readonly List<string> s_sortingLayers = new List<string> { "Default" };

        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material m_Material;
        [System.NonSerialized] private bool m_materialIsOwn;
        public int sortingOrder;
        [SerializeField] private int m_SortingLayerID;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        /// <summary>Sorting layers are numbered by name in the order first used ("Default" is 0).</summary>
        public string sortingLayerName
        {
            get { lock (s_sortingLayers) return m_SortingLayerID < s_sortingLayers.Count ? s_sortingLayers[m_SortingLayerID] : "Default"; }
            set
            {
                lock (s_sortingLayers)
                {
                    int i = s_sortingLayers.IndexOf(value ?? "Default");
                    if (i < 0) { i = s_sortingLayers.Count; s_sortingLayers.Add(value); }
                    m_SortingLayerID = i;
                }
            }
        }

        public int sortingLayerID { get { return m_SortingLayerID; } set { m_SortingLayerID = value; } }

        public Material sharedMaterial { get { return m_Material; } set { m_Material = value; m_materialIsOwn = false; } }

        /// <summary>As in Unity, reading material gives this renderer its own copy of the shared one.</summary>
        public Material material
        {
            get
            {
                if (!m_materialIsOwn)
                {
                    m_Material = new Material(m_Material);
                    m_materialIsOwn = true;
                }
                return m_Material;
            }
            set { m_Material = value; m_materialIsOwn = true; }
        }

        public Material[] materials { get { return new[] { material }; } set { material = value != null && value.Length > 0 ? value[0] : null; } }

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>Enabled, active, and its bounds overlap the main camera's view.</summary>
        public bool isVisible
        {
            get
            {
                if (!m_Enabled || !gameObject.activeInHierarchy) return false;
                Camera cam = Camera.main;
                return cam != null && cam.ViewBounds().Intersects(bounds);
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
        [SerializeField] private Vector2 m_Size;

        public Vector2 size
        {
            get { return m_Size != Vector2.zero || sprite == null ? m_Size : (Vector2)sprite.bounds.size; }
            set { m_Size = value; }
        }

        /// <summary>The sprite's box placed by the transform's position and scale (rotation is ignored).</summary>
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Bounds local = sprite.bounds;
                Vector3 c = local.center;
                if (flipX) c.x = -c.x;
                if (flipY) c.y = -c.y;
                Vector3 s = transform.lossyScale;
                Vector3 abs = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
                return new Bounds(transform.position + Vector3.Scale(c, s), Vector3.Scale(local.size, abs));
            }
        }
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] m_Positions = new Vector3[2];
        public bool useWorldSpace = true;
        public bool loop;
        public float startWidth = 1f;
        public float endWidth = 1f;
        public float widthMultiplier = 1f;
        public Color startColor = Color.white;
        public Color endColor = Color.white;

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { System.Array.Resize(ref m_Positions, Mathf.Max(0, value)); }
        }

        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_Positions[index]; }

        public void SetPositions(Vector3[] positions)
        {
            System.Array.Copy(positions, m_Positions, Mathf.Min(positions.Length, m_Positions.Length));
        }

        public int GetPositions(Vector3[] positions)
        {
            int n = Mathf.Min(positions.Length, m_Positions.Length);
            System.Array.Copy(m_Positions, positions, n);
            return n;
        }
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
        public bool emitting = true;
        public float startWidth = 1f;
        public float endWidth = 1f;
        public Color startColor = Color.white;
        public Color endColor = Color.white;
        public int clearCount { get; private set; }

        /// <summary>Drops the trail drawn so far (counted, since nothing is drawn).</summary>
        public void Clear() { clearCount++; }
    }
}
