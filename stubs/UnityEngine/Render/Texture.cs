// Stand-in for UnityEngine's Texture, Texture2D, Sprite, Material, Shader, Font and the enums they use:
// textures hold real pixels in memory (blank until set), sprites cut a rect of a texture, materials keep
// their named properties; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
    }

    public class Texture2D : Texture
    {
        private Color[] m_pixels;
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>A blank (clear) texture of the given size.</summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            base.width = Mathf.Max(1, width);
            base.height = Mathf.Max(1, height);
            format = textureFormat;
            m_pixels = new Color[base.width * base.height];
        }

        public override int width { get { return base.width; } set { } }
        public override int height { get { return base.height; } set { } }

        private int Index(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Repeat)
            {
                x = ((x % width) + width) % width;
                y = ((y % height) + height) % height;
            }
            else
            {
                x = Mathf.Clamp(x, 0, width - 1);
                y = Mathf.Clamp(y, 0, height - 1);
            }
            return y * width + x;
        }

        public Color GetPixel(int x, int y) { return m_pixels[Index(x, y)]; }
        public void SetPixel(int x, int y, Color color) { m_pixels[Index(x, y)] = color; }
        public Color[] GetPixels() { return (Color[])m_pixels.Clone(); }
        public void SetPixels(Color[] colors) { System.Array.Copy(colors, m_pixels, Mathf.Min(colors.Length, m_pixels.Length)); }

        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect { get { return rect; } }
        /// <summary>Pivot in pixels from the rect's bottom-left corner, as in Unity.</summary>
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        /// <summary>Local bounds in units around the pivot.</summary>
        public Bounds bounds
        {
            get
            {
                Vector2 size = new Vector2(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit);
                Vector2 center = new Vector2((rect.width * 0.5f - pivot.x) / pixelsPerUnit, (rect.height * 0.5f - pivot.y) / pixelsPerUnit);
                return new Bounds(new Vector3(center.x, center.y, 0), new Vector3(size.x, size.y, 0));
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        /// <summary>pivot is normalized (0..1) over rect, as in Unity.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite
            {
                texture = texture,
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                pixelsPerUnit = pixelsPerUnit > 0 ? pixelsPerUnit : 100f,
                name = texture != null ? texture.name : "Sprite",
            };
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        private Dictionary<string, object> m_props = new Dictionary<string, object>();
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : "Material"; }

        public Material(Material source)
        {
            if (source == null) return;
            shader = source.shader;
            name = source.name;
            m_props = new Dictionary<string, object>(source.m_props);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public bool HasProperty(string name) { return m_props.ContainsKey(name); }

        private T Get<T>(string name, T fallback)
        {
            return m_props.TryGetValue(name, out object v) && v is T t ? t : fallback;
        }

        public void SetColor(string name, Color value) { m_props[name] = value; }
        public Color GetColor(string name) { return Get(name, name == "_Color" ? Color.white : default(Color)); }
        public void SetFloat(string name, float value) { m_props[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetInt(string name, int value) { m_props[name] = (float)value; }
        public int GetInt(string name) { return (int)Get(name, 0f); }
        public void SetTexture(string name, Texture value) { m_props[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }
}
