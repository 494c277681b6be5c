/*
 * Keeps one wall cell's head, foot and shadow tiles together with their tilemaps, so the cell can
 * be painted or cleared as a unit, and Initialize can be called again to reuse an instance. Set
 * paints each assigned tile at the stored position, and Remove clears all three tilemaps there.
 * The static helpers cut a tall wall sprite into square head and foot tiles.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class WallTile
{
    public TileBase m_headTile, m_footTile, m_shadowTile;
    public Tilemap m_headTilemap, m_footTilemap, m_shadowTilemap;
    public Vector2Int m_position;

    #region Oject pool begin
    public void Initialize(Vector2Int pos, TileBase headTile, TileBase footTile, TileBase shadowTile, 
        Tilemap headTilemap, Tilemap footTilemap, Tilemap shadowTilemap)
    {
        m_position = pos;
        m_headTile = headTile;
        m_footTile = footTile;
        m_shadowTile = shadowTile;
        m_headTilemap = headTilemap;
        m_footTilemap = footTilemap;
        m_shadowTilemap = shadowTilemap;
    }

    public void Set()
    {
        // Set and Remove both use layer z = 1, so Remove clears exactly the cells Set painted.
        Vector3Int pos = new Vector3Int(m_position.x, m_position.y, 1);
        if (m_headTile)
        {
            m_headTilemap.SetTile(pos, m_headTile);
        }
        if (m_footTile)
        {
            m_footTilemap.SetTile(pos, m_footTile);
        }
        if (m_shadowTile)
        {
            m_shadowTilemap.SetTile(pos, m_shadowTile);
        }
    }

    public void Remove()
    {
        Vector3Int pos = new Vector3Int(m_position.x, m_position.y, 1);
        // Unlike Set, this clears every tilemap, so all three tilemaps must be assigned even when
        // a tile is absent.
        m_headTilemap.SetTile(pos, null);
        m_footTilemap.SetTile(pos, null);
        m_shadowTilemap.SetTile(pos, null);
    }
    #endregion Oject pool end

    #region Static API
    public static Tile CreateTile(Sprite sprite, Tile.ColliderType colliderType = Tile.ColliderType.None)
    {
        Tile tile = new Tile();
        tile.sprite = sprite;
        tile.name = sprite.name;
        tile.colliderType = colliderType;
        return tile;
    }

    public static Tile CreateHeadTile(Sprite wallSprite)
    {
        // The square is as wide as the sprite and taken from its top: a 16 by 32 rect at y 0 gives
        // a 16 by 16 rect at y 16, pivoted at its centre.
        float side = wallSprite.textureRect.width;
        Rect rect = new Rect(wallSprite.textureRect.x,
            wallSprite.textureRect.y + wallSprite.textureRect.height - side,
            side, side);

        Sprite sprite = Sprite.Create(wallSprite.texture, rect, Vector2.one / 2, wallSprite.pixelsPerUnit);
        sprite.name = $"{wallSprite.name}_head";

        return CreateTile(sprite);
    }

    public static Tile CreateFootTile(Sprite wallSprite)
    {
        // The foot is the bottom square of the same sprite and gets a Grid collider; the head tile
        // has none.
        float side = wallSprite.textureRect.width;
        Rect rect = new Rect(wallSprite.textureRect.x,
            wallSprite.textureRect.y,
            side, side);

        Sprite sprite = Sprite.Create(wallSprite.texture, rect, Vector2.one / 2, wallSprite.pixelsPerUnit);
        sprite.name = $"{wallSprite.name}_foot";

        return CreateTile(sprite, Tile.ColliderType.Grid);
    }
    #endregion Static API
}
