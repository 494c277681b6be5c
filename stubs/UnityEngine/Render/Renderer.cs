// Stand-in for UnityEngine's Renderer, SpriteRenderer, LineRenderer and TrailRenderer: they keep their
// values (enabled, sorting, material, colour, sprite, points) and SpriteRenderer gives bounds from its
// transform and sprite; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private static readonly List<string> s_sortingLayers = new List<string> { "Default" };

        public bool enabled = true;
        public int sortingOrder;
        public int sortingLayerID;
        [SerializeField] private Material m_Material;
        [System.NonSerialized] private bool m_materialIsOwn;

        /// <summary>Sorting layers are numbered by name in the order first used ("Default" is 0).</summary>
        public string sortingLayerName
        {
            get { return sortingLayerID < s_sortingLayers.Count ? s_sortingLayers[sortingLayerID] : "Default"; }
            set
            {
                int i = s_sortingLayers.IndexOf(value ?? "Default");
                if (i < 0) { i = s_sortingLayers.Count; s_sortingLayers.Add(value); }
                sortingLayerID = i;
            }
        }

        /// <summary>As in Unity, reading material gives this renderer its own copy of the shared one.</summary>
        public Material material
        {
            get
            {
                if (!m_materialIsOwn) { m_Material = new Material(m_Material); m_materialIsOwn = true; }
                return m_Material;
            }
            set { m_Material = value; m_materialIsOwn = true; }
        }

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        /// <summary>The sprite's box placed by the transform's position and scale (rotation is ignored).</summary>
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Bounds local = sprite.bounds;
                Vector3 s = transform.lossyScale;
                Vector3 abs = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
                return new Bounds(transform.position + Vector3.Scale(local.center, s), Vector3.Scale(local.size, abs));
            }
        }
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] m_Positions = new Vector3[2];
        public float widthMultiplier = 1f;

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { System.Array.Resize(ref m_Positions, Mathf.Max(0, value)); }
        }

        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
    }

    public class TrailRenderer : Renderer
    {
        public Color startColor = Color.white;
    }
}
