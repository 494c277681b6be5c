/*
 * Builds a level from the map and level indexes saved in PlayerPrefs: it clamps them, lays the
 * rooms on a grid, paints floors and walls on shared tilemaps, fills each room and spawns the hero
 * in the start room. LoadNewLevel drives the whole build: GenerateLayout fixes each room's grid
 * cell, type and config, BuildRooms turns that into tiles, gates and RoomController children, then
 * the hero cage or tutorial obstacles, the hero, the minimap and the background decorations
 * follow. Rooms is indexed by room ID, with 0 always the start room. Wall tiles come from a
 * reusable pool that ClearLevel rewinds before the next level is built.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using DynamicMap;

/// <summary>
/// Builds the level GameStorage points at (map and level) from the designer config and the map's
/// art theme: a grid of rooms joined by corridors and gates (start, fighting rooms, boss room on a
/// map's last level, portal room at the end, shop and loot rooms beside the path), the hero in
/// the start room, the minimap, and clouds and islands around. Everything it spawns is its child.
/// </summary>
public class MapGenerator : MonoBehaviour
{
    public MapConfig_GameDesigner m_configGameDesigner;
    public MapObjectTypeToColorMaping m_colorMapping;
    public Minimap m_minimap;
    public GameObject m_portalPrefab;
    /// <summary>
    /// Placed in the first fighting room (local positions) while the tutorial is not done.
    /// </summary>
    public List<TutRoomObstacle> m_tutRoomObstacles = new List<TutRoomObstacle>();
    /// <summary>
    /// Percent chance, from 0 to 99 rolled against it, that a cleared non-boss room drops a stone
    /// chest.
    /// </summary>
    [Range(0, 100)] public int m_chestChance = 30;
    /// <summary>
    /// Percent chance per level that PlaceHeroCage puts a caged hero in a fighting room.
    /// </summary>
    [Range(0, 100)] public int m_heroCageChance = 50;
    /// <summary>
    /// Fallback size used whenever the layout texture or art config gives a size under 3 in either
    /// dimension.
    /// </summary>
    public Vector2Int m_defaultRoomSize = new Vector2Int(11, 9);

    /// <summary>
    /// Replaced on each LoadNewLevel by the theme of the map being built; every tile, chest and
    /// effect below reads it.
    /// </summary>
    public MapConfig_Art _ArtConfig { get; private set; }
    /// <summary>
    /// Time.timeSinceLevelLoad at the end of the last LoadNewLevel.
    /// </summary>
    public float StartLevelTime { get; private set; }
    public MapLayoutStruct Layout { get; private set; }
    /// <summary>
    /// Indexed by room ID, the same ID as Layout.generatedPositions, so Rooms[0] is the start room
    /// and Rooms[1] the first fighting room when one exists.
    /// </summary>
    public List<RoomController> Rooms { get; private set; } = new List<RoomController>();

    private Transform m_tilemapsRoot;
    private Tilemap m_floorTilemap, m_wallHeadTilemap, m_wallFootTilemap, m_wallShadowTilemap, m_innerWallFootTilemap;
    /// <summary>
    /// Pool of wall tiles kept across levels; only the first m_usedWallTiles entries belong to the
    /// current level.
    /// </summary>
    private List<WallTile> m_wallTiles = new List<WallTile>();
    private int m_usedWallTiles;
    /// <summary>
    /// Cell bounds of every room including its wall ring, recomputed in BuildRooms and used to size
    /// the background decorations.
    /// </summary>
    private Vector2Int m_mapMin, m_mapMax;

    void Awake()
    {
        GameStats.m_mapGenerator = this;
        // The tilemaps live under their own root so ClearLevel can destroy every other child and
        // keep them.
        m_tilemapsRoot = new GameObject("Tilemaps").transform;
        m_tilemapsRoot.SetParent(transform, false);
        m_floorTilemap = CreateTilemap("Floor", null);
        m_wallShadowTilemap = CreateTilemap("WallShadow", null);
        // Only the two wall-foot tilemaps get colliders, tagged so other code can tell outer walls
        // from walls inside rooms.
        m_wallFootTilemap = CreateTilemap("WallFoot", "Wall");
        m_innerWallFootTilemap = CreateTilemap("InnerWallFoot", "InnerWall");
        m_wallHeadTilemap = CreateTilemap("WallHead", null);
    }

    void Start()
    {
        // Built in Start rather than Awake so the other managers registered in GameStats during
        // their Awake are available.
        LoadNewLevel(true);
    }

    private Tilemap CreateTilemap(string name, string colliderTag)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(m_tilemapsRoot, false);
        Tilemap tilemap = go.AddComponent<Tilemap>();
        if (colliderTag != null)
        {
            go.tag = colliderTag;
            go.AddComponent<TilemapCollider2D>();
        }
        return tilemap;
    }

    #region Level
    /// <summary>
    /// Clears the current level and builds the one GameStorage points at, with the hero (read back
    /// from the saved run values) in its start room.
    /// </summary>
    public void LoadNewLevel(bool isFirstLoad)
    {
        // On the first load nothing but the tilemaps exists yet, so there is nothing to clear.
        if (!isFirstLoad)
        {
            ClearLevel();
        }

        MapConfig_GameDesigner.MapLevelConfig[] maps = m_configGameDesigner.mapsConfig;
        // Out-of-range saved indexes are clamped and written back, so later readers of these keys
        // see the level actually built; for example a saved level of 7 on a map with 5 levels
        // becomes 4.
        int mapIdx = Mathf.Clamp(PlayerPrefs.GetInt(GameStorage.KEY_CURRENT_MAP), 0, maps.Length - 1);
        MapConfig_GameDesigner.MapLevelConfig mapConfig = maps[mapIdx];
        int levelIdx = Mathf.Clamp(PlayerPrefs.GetInt(GameStorage.KEY_CURRENT_LEVEL), 0, mapConfig.levelsConfig.Length - 1);
        PlayerPrefs.SetInt(GameStorage.KEY_CURRENT_MAP, mapIdx);
        PlayerPrefs.SetInt(GameStorage.KEY_CURRENT_LEVEL, levelIdx);

        _ArtConfig = mapConfig.themeConfig;
        bool isTutorial = !MainMenu.IsCompletedTutorial();
        // The boss room is added only on the map's last level, outside the tutorial, and when the
        // map has a boss config.
        bool hasBoss = !isTutorial && levelIdx == mapConfig.levelsConfig.Length - 1 && mapConfig.bossRoomConfig != null;
        // A level without rooms config still yields a start room and a portal room.
        RoomConfig[] roomsConfig = mapConfig.levelsConfig[levelIdx].roomsConfig ?? new RoomConfig[0];

        Layout = GenerateLayout(roomsConfig, hasBoss ? mapConfig.bossRoomConfig : null);
        BuildRooms(roomsConfig, hasBoss ? mapConfig.bossRoomConfig : null);
        if (isTutorial)
        {
            PlaceTutorialObstacles();
        }
        else
        {
            PlaceHeroCage();
        }

        RoomController startRoom = Rooms[0];
        // isReplacing is false, so the hero reads its health, gold and items from the saved run
        // values; ClearLevel has already nulled the current hero, which is why the belonging room
        // is set explicitly below.
        PlayerController hero = GameStats.m_heroManager.SpawnAHero(startRoom.CentrePosition(), true, false,
            PlayerPrefs.GetInt(GameStorage.KEY_WEAPON_LEVEL, 0), true);
        hero.BelongingRoom = startRoom;
        HeroEnteredRoom(startRoom);
        StartCoroutine(FeedMinimap());

        // Background decorations around the whole map.
        Vector3 min = new Vector3(m_mapMin.x, m_mapMin.y, 0), max = new Vector3(m_mapMax.x + 1, m_mapMax.y + 1, 0);
        foreach (BackgroundDecoSpawner decos in new BackgroundDecoSpawner[] { GameStats.m_cloudsManager, GameStats.m_islandsManager })
        {
            if (decos)
            {
                decos.Clear();
                decos.Spawn((min + max) / 2, max - min);
            }
        }

        if (GameStats.m_musicManager && _ArtConfig.themeMusic)
        {
            GameStats.m_musicManager.PlayOneShot(_ArtConfig.themeMusic);
        }
        if (GameStats.m_inGameMenu)
        {
            GameStats.m_inGameMenu.SetText(InGameMenu.GUITextType.MapLevelID, string.Format("{0}-{1}", mapIdx + 1, levelIdx + 1));
            GameStats.m_inGameMenu.EnableSlider(InGameMenu.GUISliderType.BossHealth, false);
        }
        // Taken last, so the level's timer starts after all building and spawning.
        StartLevelTime = Time.timeSinceLevelLoad;
    }

    private void ClearLevel()
    {
        // Children are deactivated before Destroy because Destroy only takes effect at the end of
        // the frame; this keeps rooms, hero and loot of the old level out of play while the new
        // one is built in the same frame.
        foreach (Transform child in transform)
        {
            if (child != m_tilemapsRoot)
            {
                child.gameObject.SetActive(false);
                Destroy(child.gameObject);
            }
        }
        // Wall tiles are taken off their tilemaps and the pool rewound, so SetWall reuses the same
        // objects for the next level.
        for (int i = 0; i < m_usedWallTiles; i++)
        {
            m_wallTiles[i].Remove();
        }
        m_usedWallTiles = 0;
        m_floorTilemap.ClearAllTiles();
        Rooms.Clear();
        // Cleared so SpawnAHero sees no old hero to copy from or destroy.
        GameStats.m_playerController = null;
    }

    /// <summary>
    /// Waits one frame so the minimap has run its Start before GenerateMap is called.
    /// </summary>
    IEnumerator FeedMinimap()
    {
        // The minimap caches its images in its Start.
        yield return null;
        if (m_minimap)
        {
            MapLayoutStruct.RoomLayoutStruct[,] data = Layout.GetData();
            // Rows are indexed by height and columns by width, matching Layout.GetData.
            int[,] map = new int[Layout.Height, Layout.Width];
            for (int iH = 0; iH < Layout.Height; iH++)
            {
                for (int iW = 0; iW < Layout.Width; iW++)
                {
                    map[iH, iW] = data[iH, iW].roomType;
                }
            }
            m_minimap.GenerateMap(map);
        }
    }

    public void HeroEnteredRoom(RoomController room)
    {
        if (m_minimap)
        {
            m_minimap.activeRoom = room.GridPosition;
        }
    }

    /// <summary>
    /// A cleared boss room leaves its chest; other fighting rooms may leave a stone chest. In the
    /// tutorial, clearing the first fighting room shows the way to the portal.
    /// </summary>
    public void RoomCleared(RoomController room)
    {
        // Rooms[1] is the first fighting room on the path, so this hint fires once the tutorial's
        // first fight is over.
        if (!MainMenu.IsCompletedTutorial() && room == Rooms[1] && room.RoomType == MapLayoutStruct.RoomTypes.Normal)
        {
            StartCoroutine(ShowPortalIntro());
        }

        // Any cleared room reaches this point; a boss room always drops the gold chest, other
        // rooms roll against m_chestChance.
        if (room.RoomType == MapLayoutStruct.RoomTypes.Boss)
        {
            SpawnChest(_ArtConfig.goldChestPrefab, room, LootItemSource.Unknown);
        }
        else if (Random.Range(0, 100) < m_chestChance)
        {
            SpawnChest(_ArtConfig.stoneChestPrefab, room, LootItemSource.Unknown);
        }
    }

    /// <summary>
    /// Turns the camera to the portal, then shows the Intro hint, which pauses the game (and the
    /// camera) until its button turns the camera back.
    /// </summary>
    IEnumerator ShowPortalIntro()
    {
        // Assumes a portal exists, which the portal room of every layout provides.
        GameStats.m_mainCamera.GetComponent<CameraController>().SetNonPlayerTarget(FindObjectOfType<Portal>().transform);
        yield return new WaitForSeconds(1f);
        GameStats.m_inGameMenu.SetTutPanelEnabled(InGameMenu.GUITutPanelType.Intro, true);
    }

    /// <summary>
    /// Brings the hero back, with full health, where it fell.
    /// </summary>
    public void RevivePlayer()
    {
        PlayerController hero = GameStats.m_playerController;
        // Falls back to the saved weapon level when the dead hero holds no weapon.
        int weaponLevel = hero.m_currentWeapon ? hero.m_currentWeapon.GetComponent<BaseWeapon>().WeaponLevel : PlayerPrefs.GetInt(GameStorage.KEY_WEAPON_LEVEL, 0);
        // isReplacing is true, so the new hero takes over the fallen one's gold, mana and items,
        // and the fallen one is destroyed.
        GameStats.m_heroManager.SpawnAHero(hero.transform.position, true, true, weaponLevel, true);
    }
    #endregion

    #region Layout
    /// <summary>
    /// Lays the rooms on a grid: a path from the start room through one fighting room per plain
    /// RoomConfig (then the boss room when given) to the portal room, and each shop or loot
    /// RoomConfig as a room branching off the path. Room IDs index generatedPositions; roomConfigId
    /// is the RoomConfig index (-1 for start, portal and boss rooms).
    /// </summary>
    public static MapLayoutStruct GenerateLayout(RoomConfig[] roomsConfig, RoomConfig bossRoomConfig)
    {
        // Configs with no shop type become fighting rooms on the main path; shop and loot configs
        // become side rooms.
        List<int> fightRooms = new List<int>(), sideRooms = new List<int>();
        for (int i = 0; i < roomsConfig.Length; i++)
        {
            (roomsConfig[i].shopType == RoomConfig.ShopType.None ? fightRooms : sideRooms).Add(i);
        }

        // Start and portal rooms add two cells; for example 3 fighting configs plus a boss give a
        // path of 6: ID 0 start, 1 to 3 fights, 4 boss and 5 portal.
        int pathLength = fightRooms.Count + (bossRoomConfig != null ? 1 : 0) + 2;
        List<Vector2Int> positions = RandomPath(pathLength);
        List<int> branchFrom = new List<int>();
        Vector2Int[] dirs = { Vector2Int.left, Vector2Int.right, Vector2Int.up, Vector2Int.down };
        foreach (int cfg in sideRooms)
        {
            // Hang it on a random room of the path that still has a free side (not the portal room).
            for (int tries = 0; tries < 100; tries++)
            {
                // The upper bound is exclusive, so the branch point ranges over IDs 0 to
                // pathLength - 2 and never the portal room.
                int from = Random.Range(0, pathLength - 1);
                Vector2Int pos = positions[from] + dirs[Random.Range(0, 4)];
                // A side room is only placed if a free cell turns up within 100 tries; it may sit
                // next to other rooms but only gets a gate to its branch point.
                if (!positions.Contains(pos))
                {
                    positions.Add(pos);
                    branchFrom.Add(from);
                    break;
                }
            }
        }

        Vector2Int min = positions[0], max = positions[0];
        foreach (Vector2Int pos in positions)
        {
            min = Vector2Int.Min(min, pos);
            max = Vector2Int.Max(max, pos);
        }

        // Grid positions are shifted by the minimum so all cells lie in 0..Width-1 and
        // 0..Height-1.
        MapLayoutStruct layout = new MapLayoutStruct(max.x - min.x + 1, max.y - min.y + 1);
        layout.generatedPositions = new List<Vector2Int>();
        foreach (Vector2Int pos in positions)
        {
            layout.generatedPositions.Add(pos - min);
        }
        layout.start = layout.generatedPositions[0];
        layout.end = layout.generatedPositions[pathLength - 1];

        layout.mapPaths = new List<MapLayoutPath>();
        // The main path chains IDs 0, 1, 2 and on up to the portal room in path order; each side
        // room is a two-room path from its branch point.
        MapLayoutPath mainPath = new MapLayoutPath(0, 1);
        for (int id = 2; id < pathLength; id++)
        {
            mainPath.Add(id);
        }
        layout.mapPaths.Add(mainPath);
        for (int i = 0; i < branchFrom.Count; i++)
        {
            layout.mapPaths.Add(new MapLayoutPath(branchFrom[i], pathLength + i));
        }

        // Gates first: adding a gate ORs Normal into the type bits, which SetRoomType then replaces.
        foreach (MapLayoutPath path in layout.mapPaths)
        {
            for (int i = 1; i < path.Count; i++)
            {
                // Only consecutive rooms of a path get gates, so two rooms that merely touch on
                // the grid stay walled off from each other.
                Connect(layout, layout.generatedPositions[path.roomIDs[i - 1]], layout.generatedPositions[path.roomIDs[i]]);
            }
        }

        for (int id = 0; id < layout.generatedPositions.Count; id++)
        {
            Vector2Int pos = layout.generatedPositions[id];
            MapLayoutStruct.RoomLayoutStruct room = layout.GetRoom(id);
            room.position = pos;
            room.roomConfigId = -1;
            MapLayoutStruct.RoomTypes type = MapLayoutStruct.RoomTypes.Normal;
            Texture2D texture = null;
            // Side room IDs follow the path, so ID pathLength + k maps to the k-th placed side
            // config.
            if (id >= pathLength)
            {
                room.roomConfigId = sideRooms[id - pathLength];
                room.ShopType = roomsConfig[room.roomConfigId].shopType;
                // A side config of any shop type other than Shop becomes a loot room.
                type = room.ShopType == RoomConfig.ShopType.Shop ? MapLayoutStruct.RoomTypes.Shop : MapLayoutStruct.RoomTypes.Loot;
            }
            else if (id == pathLength - 1)
            {
                type = MapLayoutStruct.RoomTypes.Portal;
            }
            else if (bossRoomConfig != null && id == pathLength - 2)
            {
                type = MapLayoutStruct.RoomTypes.Boss;
                texture = bossRoomConfig.RandomLayout();
            }
            else if (id > 0)
            {
                room.roomConfigId = fightRooms[id - 1];
                texture = roomsConfig[room.roomConfigId].RandomLayout();
            }
            if (texture)
            {
                room.SetLayout(texture);
            }
            // Set after all gates, so the type chosen here is the one that stays.
            layout.SetRoomType(pos.x, pos.y, type);
        }
        return layout;
    }

    /// <summary>
    /// A self-avoiding walk of the given number of cells, found by randomized depth-first search.
    /// </summary>
    private static List<Vector2Int> RandomPath(int length)
    {
        // The walk starts at the origin; GenerateLayout later shifts every position.
        List<Vector2Int> path = new List<Vector2Int> { Vector2Int.zero };
        HashSet<Vector2Int> visited = new HashSet<Vector2Int> { Vector2Int.zero };
        ExtendPath(path, visited, length);
        return path;
    }

    private static bool ExtendPath(List<Vector2Int> path, HashSet<Vector2Int> visited, int length)
    {
        // Depth-first: each call tries the four neighbours of the last cell in random order,
        // recursing into unvisited ones and undoing the step when the recursion fails.
        if (path.Count >= length)
        {
            return true;
        }
        List<Vector2Int> dirs = new List<Vector2Int> { Vector2Int.left, Vector2Int.right, Vector2Int.up, Vector2Int.down };
        while (dirs.Count > 0)
        {
            int i = Random.Range(0, dirs.Count);
            Vector2Int next = path[path.Count - 1] + dirs[i];
            dirs.RemoveAt(i);
            if (visited.Contains(next))
            {
                continue;
            }
            path.Add(next);
            visited.Add(next);
            if (ExtendPath(path, visited, length))
            {
                return true;
            }
            path.RemoveAt(path.Count - 1);
            visited.Remove(next);
        }
        return false;
    }

    private static void Connect(MapLayoutStruct layout, Vector2Int a, Vector2Int b)
    {
        // Grid cells on a path are neighbours, so only one coordinate differs; low is the cell
        // with the smaller x or y.
        Vector2Int low = (a.x < b.x || a.y < b.y) ? a : b, high = low == a ? b : a;
        if (a.x != b.x)
        {
            // Side by side: the left cell gets a right gate and the right cell a left gate;
            // otherwise the lower cell gets a top gate and the upper one a bottom gate.
            layout.SetRightGate(low.x, low.y);
            layout.SetLeftGate(high.x, high.y);
        }
        else
        {
            layout.SetTopGate(low.x, low.y);
            layout.SetBottomGate(high.x, high.y);
        }
    }
    #endregion

    #region Building
    /// <summary>
    /// A room's floor cells: x..xMax-1 by y..yMax-1.
    /// </summary>
    private struct CellRect
    {
        public int x, y, width, height;
        public int xMax { get { return x + width; } }
        public int yMax { get { return y + height; } }
    }

    /// <summary>
    /// Places each room of Layout on its grid cell (cells are as far apart as the biggest room plus
    /// a corridor), paints floors and walls, cuts gates where corridors join and fills the rooms.
    /// </summary>
    private void BuildRooms(RoomConfig[] roomsConfig, RoomConfig bossRoomConfig)
    {
        int nRooms = Layout.generatedPositions.Count;
        Vector2Int[] sizes = new Vector2Int[nRooms];
        int maxDim = 0, minDim = int.MaxValue;
        for (int id = 0; id < nRooms; id++)
        {
            sizes[id] = RoomSize(Layout.GetRoom(id), Layout.GetRoomType(Layout.generatedPositions[id].x, Layout.generatedPositions[id].y));
            maxDim = Mathf.Max(maxDim, Mathf.Max(sizes[id].x, sizes[id].y));
            minDim = Mathf.Min(minDim, Mathf.Min(sizes[id].x, sizes[id].y));
        }
        // The opening is clamped so it fits inside the side of the smallest room, leaving at least
        // one wall cell either way.
        int corridorWidth = Mathf.Clamp(_ArtConfig.corridorSize.x, 1, Mathf.Max(1, minDim - 2));
        // Grid cells are spaced so the biggest rooms, with their wall rings, keep a corridor of
        // corridorSize.y cells, at least 2, between them; for example rooms of 11 cells and
        // corridorSize.y 3 give a spacing of 16, walls at c+6 and c+10 and corridor cells c+7 to
        // c+9.
        int spacing = maxDim + 2 + Mathf.Max(_ArtConfig.corridorSize.y, 2);

        CellRect[] rects = new CellRect[nRooms];
        m_mapMin = new Vector2Int(int.MaxValue, int.MaxValue);
        m_mapMax = new Vector2Int(int.MinValue, int.MinValue);
        for (int id = 0; id < nRooms; id++)
        {
            Vector2Int centre = Layout.generatedPositions[id] * spacing;
            // Integer halving puts the centre cell in the middle of odd sizes; a room 11 wide
            // centred at c spans cells c-5 to c+5.
            rects[id] = new CellRect { x = centre.x - sizes[id].x / 2, y = centre.y - sizes[id].y / 2, width = sizes[id].x, height = sizes[id].y };
            // Bounds take in the wall ring one cell around the floor.
            m_mapMin = Vector2Int.Min(m_mapMin, new Vector2Int(rects[id].x - 1, rects[id].y - 1));
            m_mapMax = Vector2Int.Max(m_mapMax, new Vector2Int(rects[id].xMax, rects[id].yMax));
            Rooms.Add(BuildRoom(id, centre, rects[id], corridorWidth, roomsConfig, bossRoomConfig));
        }

        foreach (MapLayoutPath path in Layout.mapPaths)
        {
            for (int i = 1; i < path.Count; i++)
            {
                int a = path.roomIDs[i - 1], b = path.roomIDs[i];
                // Rooms on the same grid row are joined by a horizontal corridor, rooms on the
                // same column by a vertical one.
                bool isHorizontal = Layout.generatedPositions[a].y == Layout.generatedPositions[b].y;
                BuildCorridor(rects[a], rects[b], isHorizontal, corridorWidth);
            }
        }
    }

    private Vector2Int RoomSize(MapLayoutStruct.RoomLayoutStruct room, MapLayoutStruct.RoomTypes type)
    {
        Vector2Int size = Vector2Int.zero;
        // A layout texture fixes the size; otherwise the art config gives sizes for portal, shop,
        // loot and start rooms, and any other room falls back to the default.
        if (room.GetLayout())
        {
            size = room.GetLayoutSize();
        }
        else if (type == MapLayoutStruct.RoomTypes.Portal)
        {
            size = _ArtConfig.portalRoomSize;
        }
        else if (type == MapLayoutStruct.RoomTypes.Shop)
        {
            size = _ArtConfig.shopRoomSize;
        }
        else if (type == MapLayoutStruct.RoomTypes.Loot)
        {
            size = _ArtConfig.lootRoomSize;
        }
        else if (room.position == Layout.start)
        {
            size = _ArtConfig.startRoomSize;
        }
        return (size.x >= 3 && size.y >= 3) ? size : m_defaultRoomSize;
    }

    private RoomController BuildRoom(int id, Vector2Int centre, CellRect rect, int corridorWidth,
        RoomConfig[] roomsConfig, RoomConfig bossRoomConfig)
    {
        MapLayoutStruct.RoomLayoutStruct layoutRoom = Layout.GetRoom(id);
        Vector2Int grid = Layout.generatedPositions[id];
        MapLayoutStruct.RoomTypes type = Layout.GetRoomType(grid.x, grid.y);

        GameObject roomObj = new GameObject("Room" + id);
        roomObj.transform.SetParent(transform, false);
        // Offset by half a cell so the room's position is the centre of its centre cell, with
        // local cell offsets adding straight onto it.
        roomObj.transform.position = new Vector3(centre.x + 0.5f, centre.y + 0.5f, 0);
        RoomController room = roomObj.AddComponent<RoomController>();
        room.RoomID = id;
        room.GridPosition = grid;
        room.Size = new Vector2Int(rect.width, rect.height);
        room.RoomType = type;
        // Rooms without a layout texture are named by their type.
        room.LayoutID = layoutRoom.GetLayout() ? layoutRoom.LayoutName : type.ToString();
        // Only boss and fighting rooms get waves; start, portal, shop and loot rooms have none.
        if (type == MapLayoutStruct.RoomTypes.Boss)
        {
            room.Waves = bossRoomConfig.wavesConfig;
        }
        else if (type == MapLayoutStruct.RoomTypes.Normal && layoutRoom.roomConfigId >= 0)
        {
            room.Waves = roomsConfig[layoutRoom.roomConfigId].wavesConfig;
        }

        // Floor and what the layout's pixels put on it.
        for (int i = 0; i < rect.width; i++)
        {
            for (int j = 0; j < rect.height; j++)
            {
                Vector2Int cell = new Vector2Int(rect.x + i, rect.y + j);
                // Local is the offset from the centre cell, while the layout pixel is read from
                // the rect's bottom-left corner by i and j.
                Vector2Int local = cell - centre;
                m_floorTilemap.SetTile(new Vector3Int(cell.x, cell.y, 0), PickTile(_ArtConfig.floorTiles, false).tileCache);
                MapObjectType objType = (layoutRoom.GetLayout() && m_colorMapping) ?
                    m_colorMapping.GetMapObjectType(layoutRoom.GetPixel(i, j)) : MapObjectType.None;
                if (objType == MapObjectType.Wall1 || objType == MapObjectType.Wall2)
                {
                    MapConfig_Art.MapTile[] walls = _ArtConfig.wallTiles;
                    // Wall1 takes the first wall tile and Wall2 the second, wrapping around when
                    // the art config has only one; these walls go on the inner-wall tilemap.
                    SetWall(cell, walls[(objType == MapObjectType.Wall1 ? 0 : 1) % walls.Length], m_innerWallFootTilemap);
                    continue;
                }
                MapConfig_Art.MapObstacle obstacle = (objType == MapObjectType.None || _ArtConfig.obstacleTiles == null) ?
                    null : System.Array.Find(_ArtConfig.obstacleTiles, o => o.type == objType && o.prefab);
                if (obstacle == null)
                {
                    // Cells without a wall or obstacle are recorded as free spots for later spawns
                    // in the room.
                    room.FreePositions.Add(local);
                    continue;
                }
                room.Spawn(obstacle.prefab, room.transform.position + new Vector3(local.x, local.y, 0));
            }
        }

        // Walls around, with an opening and a gate on each side that has a neighbour.
        bool[] gates =
        {
            Layout.HasLeftGate(grid), Layout.HasRightGate(grid), Layout.HasTopGate(grid), Layout.HasBottomGate(grid)
        };
        // The opening runs corridorWidth cells upwards from centre - corridorWidth / 2; for
        // example a centre of 20 and a width of 3 open cells 19 to 21.
        int openStartX = centre.x - corridorWidth / 2, openStartY = centre.y - corridorWidth / 2;
        for (int x = rect.x - 1; x <= rect.xMax; x++)
        {
            for (int y = rect.y - 1; y <= rect.yMax; y++)
            {
                // The loop covers the rect grown by one cell, and only cells on that outer ring
                // are handled.
                bool isLeft = x == rect.x - 1, isRight = x == rect.xMax;
                bool isBottom = y == rect.y - 1, isTop = y == rect.yMax;
                if (!isLeft && !isRight && !isBottom && !isTop)
                {
                    continue;
                }
                bool inOpenY = y >= openStartY && y < openStartY + corridorWidth;
                bool inOpenX = x >= openStartX && x < openStartX + corridorWidth;
                // Ring cells inside the opening on a side with a gate become floor instead of
                // wall.
                if ((isLeft && gates[0] && inOpenY) || (isRight && gates[1] && inOpenY)
                    || (isTop && gates[2] && inOpenX) || (isBottom && gates[3] && inOpenX))
                {
                    m_floorTilemap.SetTile(new Vector3Int(x, y, 0), PickTile(_ArtConfig.floorTiles, false).tileCache);
                    continue;
                }
                SetWall(new Vector2Int(x, y), PickTile(_ArtConfig.wallTiles, true), m_wallFootTilemap);
            }
        }
        // The gate sits at the middle of the opening, half a cell outside the floor, in the middle
        // of the wall ring.
        float openMidX = openStartX + corridorWidth / 2f, openMidY = openStartY + corridorWidth / 2f;
        if (gates[0]) room.m_gates.Add(CreateGate(room, new Vector3(rect.x - 0.5f, openMidY, 0), corridorWidth, true));
        if (gates[1]) room.m_gates.Add(CreateGate(room, new Vector3(rect.xMax + 0.5f, openMidY, 0), corridorWidth, true));
        if (gates[2]) room.m_gates.Add(CreateGate(room, new Vector3(openMidX, rect.yMax + 0.5f, 0), corridorWidth, false));
        if (gates[3]) room.m_gates.Add(CreateGate(room, new Vector3(openMidX, rect.y - 0.5f, 0), corridorWidth, false));

        // Filled after walls and gates so the room's children are in place before its contents are
        // spawned.
        FillRoom(room, type);
        return room;
    }

    /// <summary>
    /// Gates start open (inactive); a fighting room activates them to shut its doors.
    /// </summary>
    private GameObject CreateGate(RoomController room, Vector3 position, int width, bool isVertical)
    {
        GameObject gate;
        if (_ArtConfig.gatePrefab)
        {
            // Vertical gates, on left and right sides, are the prefab turned 90 degrees.
            gate = Instantiate(_ArtConfig.gatePrefab, position, isVertical ? Quaternion.Euler(0, 0, 90) : Quaternion.identity, room.transform);
        }
        else
        {
            // Without a prefab the gate is a bare Wall-tagged collider spanning the opening.
            gate = new GameObject("Gate");
            gate.transform.SetParent(room.transform, false);
            gate.transform.position = position;
            gate.tag = "Wall";
            BoxCollider2D box = gate.AddComponent<BoxCollider2D>();
            box.size = isVertical ? new Vector2(1, width) : new Vector2(width, 1);
        }
        gate.SetActive(false);
        return gate;
    }

    private void BuildCorridor(CellRect a, CellRect b, bool isHorizontal, int width)
    {
        CellRect first = (isHorizontal ? a.x < b.x : a.y < b.y) ? a : b;
        // First is the room with the smaller x or y along the corridor, so cells run upwards from
        // it.
        CellRect second = (first.Equals(a)) ? b : a;
        // The corridor fills the cells between the two wall rings: from one past first's ring to
        // one before second's ring.
        int from = isHorizontal ? first.xMax + 1 : first.yMax + 1;
        int to = isHorizontal ? second.x - 2 : second.y - 2;
        // The same opening cells as BuildRoom cuts: centre - width / 2 upwards.
        int crossStart = (isHorizontal ? first.y + first.height / 2 : first.x + first.width / 2) - width / 2;
        for (int along = from; along <= to; along++)
        {
            // Each corridor slice is floor across the opening, flanked by a wall cell on each
            // side.
            for (int across = crossStart - 1; across <= crossStart + width; across++)
            {
                Vector2Int cell = isHorizontal ? new Vector2Int(along, across) : new Vector2Int(across, along);
                if (across == crossStart - 1 || across == crossStart + width)
                {
                    SetWall(cell, PickTile(_ArtConfig.wallTiles, true), m_wallFootTilemap);
                }
                else
                {
                    m_floorTilemap.SetTile(new Vector3Int(cell.x, cell.y, 0), PickTile(_ArtConfig.floorTiles, false).tileCache);
                }
            }
        }
    }

    private void SetWall(Vector2Int cell, MapConfig_Art.MapTile tile, Tilemap footTilemap)
    {
        // Tiles are cached here too because inner walls are picked directly from the array rather
        // than through PickTile.
        CacheTiles(tile, true);
        if (m_usedWallTiles == m_wallTiles.Count)
        {
            m_wallTiles.Add(new WallTile());
        }
        WallTile wall = m_wallTiles[m_usedWallTiles++];
        wall.Initialize(cell, tile.tileCache, tile.tileFootCache, tile.tileShadowCache,
            m_wallHeadTilemap, footTilemap, m_wallShadowTilemap);
        wall.Set();
    }

    /// <summary>
    /// A tile picked by weight, its tiles made from the prefab's sprites on first use.
    /// </summary>
    private static MapConfig_Art.MapTile PickTile(MapConfig_Art.MapTile[] tiles, bool isWall)
    {
        MapConfig_Art.MapTile tile = PickByWeight(tiles, t => t.weight);
        CacheTiles(tile, isWall);
        return tile;
    }

    /// <summary>
    /// A wall's head and foot come from its first sprite, its shadow from the second one if any.
    /// </summary>
    private static void CacheTiles(MapConfig_Art.MapTile tile, bool isWall)
    {
        // The first call for a tile builds its cache; later calls reuse it.
        if (tile.tileCache)
        {
            return;
        }
        SpriteRenderer[] renderers = tile.prefab.GetComponentsInChildren<SpriteRenderer>(true);
        // The sprites come from the tile's prefab, including inactive children.
        Sprite sprite = renderers[0].sprite;
        if (!isWall)
        {
            tile.tileCache = WallTile.CreateTile(sprite);
            return;
        }
        tile.tileCache = WallTile.CreateHeadTile(sprite);
        tile.tileFootCache = WallTile.CreateFootTile(sprite);
        tile.tileShadowCache = renderers.Length > 1 ? WallTile.CreateTile(renderers[1].sprite) : null;
    }

    /// <summary>
    /// An item picked with a chance proportional to its weight, or the default when none weighs anything.
    /// </summary>
    public static T PickByWeight<T>(IList<T> items, System.Func<T, int> weight)
    {
        int total = 0;
        foreach (T item in items)
        {
            total += weight(item);
        }
        // Walks the items subtracting weights until the roll goes negative; for example weights 1
        // and 3 give a total of 4, a roll of 0 picks the first item and rolls 1 to 3 pick the
        // second. With a total of 0 the roll is 0, nothing goes negative and the default is
        // returned.
        int roll = Random.Range(0, total);
        foreach (T item in items)
        {
            roll -= weight(item);
            if (roll < 0)
            {
                return item;
            }
        }
        return default(T);
    }
    #endregion

    #region Room contents
    private void FillRoom(RoomController room, MapLayoutStruct.RoomTypes type)
    {
        if (type == MapLayoutStruct.RoomTypes.Portal)
        {
            room.Spawn(m_portalPrefab, room.CentrePosition());
            room.Spawn(_ArtConfig.portalEffect, room.CentrePosition());
        }
        else if (type == MapLayoutStruct.RoomTypes.Loot)
        {
            // A loot room's chest is tagged so its loot counts as coming from the loot room.
            SpawnChest(_ArtConfig.silverChestPrefab, room, LootItemSource.LootRoom);
        }
        else if (type == MapLayoutStruct.RoomTypes.Shop)
        {
            // The shopkeeper stands 2 cells above the centre, with the items one row below it.
            room.Spawn(_ArtConfig.shopPrefab, room.transform.position + Vector3.up * 2);
            ShopTableConfig[] tables = GameConstantsConfig.Instance ? GameConstantsConfig.Instance.ingameShopTables : null;
            for (int i = 0; tables != null && i < tables.Length; i++)
            {
                // One weighted item per shop table, skipped when the pick has no prefab.
                ShopTableItemConfig item = PickByWeight(tables[i].itemConfigs, t => t.weight);
                if (item == null || !item.prefab)
                {
                    continue;
                }
                // Items are spaced 2 cells apart and centred; three tables put them at x offsets
                // -2, 0 and 2.
                GameObject itemObj = room.Spawn(item.prefab, room.transform.position + new Vector3((i - (tables.Length - 1) / 2f) * 2, -1, 0));
                BaseInteractiveObj interactive = itemObj.GetComponent<BaseInteractiveObj>();
                if (interactive)
                {
                    // The item's price becomes the gold needed to take it.
                    interactive.m_requiredGolds = item.price;
                }
                LootItem lootItem = itemObj.GetComponent<LootItem>();
                if (lootItem)
                {
                    lootItem.Source = LootItemSource.Shop;
                }
            }
        }
    }

    private void SpawnChest(GameObject prefab, RoomController room, LootItemSource source)
    {
        if (!prefab)
        {
            return;
        }
        // The spawn effect is played at the room centre before the chest appears there.
        room.Spawn(_ArtConfig.chestSpawnEffect, room.CentrePosition());
        Chest chest = room.Spawn(prefab, room.CentrePosition()).GetComponent<Chest>();
        if (chest)
        {
            chest.LootSource = source;
        }
    }

    /// <summary>
    /// Sometimes a hero not yet in the run waits in a cage in one of the fighting rooms.
    /// </summary>
    private void PlaceHeroCage()
    {
        HeroesManager heroes = GameStats.m_heroManager;
        if (!_ArtConfig.heroCagePrefab || !heroes || Random.Range(0, 100) >= m_heroCageChance)
        {
            return;
        }
        List<int> heroIds = new List<int>();
        for (int i = 0; i < heroes.m_heroesList.heroList.Length; i++)
        {
            // Candidates are heroes neither played nor held as spare lives.
            if (!heroes.IsInLives(i) && i != HeroesManager.s_heroId)
            {
                heroIds.Add(i);
            }
        }
        // Only fighting rooms with waves can hold the cage.
        List<RoomController> fightRooms = Rooms.FindAll(r => r.RoomType == MapLayoutStruct.RoomTypes.Normal && r.Waves != null && r.Waves.Length > 0);
        if (heroIds.Count == 0 || fightRooms.Count == 0)
        {
            return;
        }

        int heroId = heroIds[Random.Range(0, heroIds.Count)];
        RoomController room = fightRooms[Random.Range(0, fightRooms.Count)];
        HeroCage cage = room.Spawn(_ArtConfig.heroCagePrefab, room.transform.position + room.RandomPositionInRoom(2, 2)).GetComponent<HeroCage>();
        if (cage)
        {
            cage.HeroId = heroId;
            if (cage.m_heroAvatar)
            {
                cage.m_heroAvatar.sprite = heroes.m_heroesList.heroList[heroId].avatar;
            }
        }
        // The room records which hero its cage holds.
        room.HeroCageInRoom = heroId;
    }

    private void PlaceTutorialObstacles()
    {
        // With more than two rooms, Rooms[1] is the first fighting room; a level of only start and
        // portal rooms gets the obstacles in the start room.
        RoomController room = Rooms.Count > 2 ? Rooms[1] : Rooms[0];
        foreach (TutRoomObstacle obstacle in m_tutRoomObstacles)
        {
            room.Spawn(obstacle.prefab, room.transform.position + obstacle.position);
        }
    }
    #endregion
}
