// Stand-in for UnityEngine.Tilemaps (TileBase, Tile with Tile.ColliderType, Tilemap, TilemapCollider2D): tiles
// kept per cell on unit square cells placed from the tilemap's transform; the collider turns every tile whose
// colliderType is Grid or Sprite into a solid unit box.
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    public abstract class TileBase : ScriptableObject { }

    public class Tile : TileBase
    {
        public enum ColliderType { None = 0, Sprite = 1, Grid = 2 }

        public Sprite sprite;
        public ColliderType colliderType = ColliderType.Sprite;
    }

    public class Tilemap : Behaviour
    {
        readonly Dictionary<(int, int, int), TileBase> m_tiles = new Dictionary<(int, int, int), TileBase>();
        readonly List<int> m_zs = new List<int>();
        /// <summary>The cell bounds (max exclusive); they grow with SetTile.</summary>
        internal Vector3Int CellMin, CellMax;

        public void SetTile(Vector3Int position, TileBase tile)
        {
            var key = (position.x, position.y, position.z);
            if (tile == null)
            {
                m_tiles.Remove(key);
                return;
            }
            if (m_tiles.Count == 0) { CellMin = position; CellMax = position + Vector3Int.one; }
            CellMin = new Vector3Int(Mathf.Min(CellMin.x, position.x), Mathf.Min(CellMin.y, position.y), Mathf.Min(CellMin.z, position.z));
            CellMax = new Vector3Int(Mathf.Max(CellMax.x, position.x + 1), Mathf.Max(CellMax.y, position.y + 1), Mathf.Max(CellMax.z, position.z + 1));
            if (!m_zs.Contains(position.z)) m_zs.Add(position.z);
            m_tiles[key] = tile;
        }

        public void ClearAllTiles()
        {
            m_tiles.Clear();
            m_zs.Clear();
            CellMin = CellMax = Vector3Int.zero;
        }

        /// <summary>True when any layer (z) holds a tile with a collider at cell (x, y).</summary>
        internal bool IsSolid(int x, int y)
        {
            foreach (int z in m_zs)
            {
                // Here a Sprite-type tile counts as a full solid cell, the same as Grid; Unity's
                // TilemapCollider2D shapes Sprite-type tiles from the sprite's physics shape
                // instead.
                if (m_tiles.TryGetValue((x, y, z), out TileBase tile) && tile is Tile t && t != null
                    && t.colliderType != Tile.ColliderType.None) return true;
            }
            return false;
        }

        internal int TileCount => m_tiles.Count;
    }

    public class TilemapCollider2D : Collider2D
    {
        Tilemap m_tilemap;

        Tilemap Map => m_tilemap != null ? m_tilemap : (m_tilemap = GetComponent<Tilemap>());

        /// <summary>
        /// Here cells are unit squares counted from the tilemap's position plus offset, with
        /// rotation and scale ignored; Unity places cells by the parent Grid's cell size and the
        /// full transform.
        /// </summary>
        Vector2 Origin => (Vector2)Map.transform.position + offset;

        internal override bool GetAabb(out Vector2 min, out Vector2 max)
        {
            Tilemap map = Map;
            if (map == null || map.TileCount == 0) { min = max = transform.position; return false; }
            min = Origin + new Vector2(map.CellMin.x, map.CellMin.y);
            max = Origin + new Vector2(map.CellMax.x, map.CellMax.y);
            return true;
        }

        internal override void GetShapes(Vector2 min, Vector2 max, List<Physics2D.Shape> into)
        {
            Tilemap map = Map;
            if (map == null || map.TileCount == 0) return;
            Vector2 o = Origin;
            int x0 = Mathf.Max(map.CellMin.x, Mathf.FloorToInt(min.x - o.x)), x1 = Mathf.Min(map.CellMax.x - 1, Mathf.FloorToInt(max.x - o.x));
            int y0 = Mathf.Max(map.CellMin.y, Mathf.FloorToInt(min.y - o.y)), y1 = Mathf.Min(map.CellMax.y - 1, Mathf.FloorToInt(max.y - o.y));
            Vector2 half = new Vector2(0.5f, 0.5f);
            for (int x = x0; x <= x1; x++)
                for (int y = y0; y <= y1; y++)
                    if (map.IsSolid(x, y)) into.Add(Physics2D.Shape.Box(o + new Vector2(x + 0.5f, y + 0.5f), half));
        }
    }
}
