// Stand-in for UnityEngine's Texture, Texture2D, Sprite and Material: textures hold real pixels in memory
// (blank until set; coordinates wrap as with Unity's default Repeat mode), sprites cut a rect of a texture,
// materials keep their named int properties; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        private readonly Color[] m_pixels;

        /// <summary>A blank (clear) texture of the given size.</summary>
        public Texture2D(int width, int height)
        {
            this.width = Mathf.Max(1, width);
            this.height = Mathf.Max(1, height);
            m_pixels = new Color[this.width * this.height];
        }

        private int Index(int x, int y) => ((y % height) + height) % height * width + ((x % width) + width) % width;

        public Color GetPixel(int x, int y) { return m_pixels[Index(x, y)]; }
        public void SetPixel(int x, int y, Color color) { m_pixels[Index(x, y)] = color; }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        private Vector2 m_pivot;
        public Texture2D texture { get; private set; }
        public Rect textureRect { get; private set; }
        public float pixelsPerUnit { get; private set; }

        /// <summary>Local bounds in units around the pivot.</summary>
        public Bounds bounds
        {
            get
            {
                Rect r = textureRect;
                Vector3 center = new Vector3((r.width * 0.5f - m_pivot.x) / pixelsPerUnit, (r.height * 0.5f - m_pivot.y) / pixelsPerUnit, 0);
                return new Bounds(center, new Vector3(r.width / pixelsPerUnit, r.height / pixelsPerUnit, 0));
            }
        }

        /// <summary>pivot is normalized (0..1) over rect, as in Unity.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite
            {
                texture = texture,
                textureRect = rect,
                m_pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                pixelsPerUnit = pixelsPerUnit > 0 ? pixelsPerUnit : 100f,
                name = texture != null ? texture.name : "Sprite",
            };
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, int> m_props = new Dictionary<string, int>();

        /// <summary>A copy of source's properties (a blank material when source is null).</summary>
        public Material(Material source)
        {
            name = source != null ? source.name : "Material";
            if (source != null) m_props = new Dictionary<string, int>(source.m_props);
        }

        public void SetInt(string name, int value) { m_props[name] = value; }
        public int GetInt(string name) { return m_props.TryGetValue(name, out int v) ? v : 0; }
    }
}
