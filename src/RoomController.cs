using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DynamicMap;

/// <summary>
/// One room of the map. Its origin is the centre cell, so tiles sit at whole local coordinates.
/// When the hero walks in, the room's waves of enemies spawn one after the other while its gates
/// stay closed; the gates open once the last wave is killed.
/// </summary>
public class RoomController : MonoBehaviour
{
    /// <summary>
    /// Tags of the colliders nobody walks through.
    /// </summary>
    public static List<string> WallFilteredTags = new List<string> { "Wall", "InnerWall", "Destructable", "BulletBarrier" };

    /// <summary>
    /// How far past the walls the hero must be to count as inside, so gates never close on it.
    /// </summary>
    public float m_enterMargin = 1.5f;
    public float m_nextWaveDelay = 1f;
    public List<GameObject> m_gates = new List<GameObject>();

    public int RoomID { get; set; }
    public string LayoutID { get; set; }
    public int HeroCageInRoom { get; set; } = -1;
    public List<Vector2Int> FreePositions { get; set; } = new List<Vector2Int>();
    public Vector2Int GridPosition { get; set; }
    public Vector2Int Size { get; set; }
    public MapLayoutStruct.RoomTypes RoomType { get; set; } = MapLayoutStruct.RoomTypes.Normal;
    public MapConfig_GameDesigner.WaveConfig[] Waves { get; set; }
    public bool IsCleared { get; private set; }
    public bool IsFighting { get; private set; }

    public int NEnemies
    {
        get { return m_enemies.Count; }
    }

    private List<GameObject> m_enemies = new List<GameObject>();
    private int m_nextWave;
    private bool m_isWaitingWave;

    void Update()
    {
        PlayerController hero = GameStats.m_playerController;
        if (hero && !hero.IsDie() && hero.BelongingRoom != this && IsInRoom(hero.transform.position, false, m_enterMargin))
        {
            HeroEnter(hero);
        }

        if (IsFighting && !m_isWaitingWave)
        {
            m_enemies.RemoveAll(enemy => enemy == null);
            if (m_enemies.Count == 0)
            {
                if (Waves != null && m_nextWave < Waves.Length)
                {
                    StartCoroutine(SpawnNextWave(m_nextWaveDelay));
                }
                else
                {
                    ClearRoom();
                }
            }
        }
    }

    private void HeroEnter(PlayerController hero)
    {
        hero.BelongingRoom = this;
        if (GameStats.m_mapGenerator)
        {
            GameStats.m_mapGenerator.HeroEnteredRoom(this);
        }

        if (IsCleared || IsFighting)
        {
            return;
        }
        if (Waves == null || Waves.Length == 0)
        {
            IsCleared = true;
            return;
        }

        IsFighting = true;
        SetGatesClosed(true);
        if (RoomType == MapLayoutStruct.RoomTypes.Boss && GameStats.m_inGameMenu)
        {
            GameStats.m_inGameMenu.EnableSlider(InGameMenu.GUISliderType.BossHealth, true);
            GameStats.m_inGameMenu.StartCoroutine(GameStats.m_inGameMenu.ShowPanel(InGameMenu.GUIPanelType.IntroBoss, true));
        }
        StartCoroutine(SpawnNextWave(0));
    }

    IEnumerator SpawnNextWave(float delay)
    {
        m_isWaitingWave = true;
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        MapConfig_GameDesigner.WaveConfig wave = Waves[m_nextWave++];
        int number = Random.Range(wave.min, wave.max + 1);
        List<GameObject> prefabs = new List<GameObject>(number);
        for (int i = 0; i < number; i++)
        {
            GameObject prefab = RandomEnemy(wave);
            if (prefab)
            {
                prefabs.Add(prefab);
            }
        }
        SpawnEnemies(prefabs, false);
        m_isWaitingWave = false;
    }

    /// <summary>
    /// An enemy prefab of the wave picked by weight, or null when none can be.
    /// </summary>
    private static GameObject RandomEnemy(MapConfig_GameDesigner.WaveConfig wave)
    {
        MapConfig_GameDesigner.EnemyConfig enemy = MapGenerator.PickByWeight(wave.enemiesConfig, e => e.prefab ? e.weight : 0);
        return enemy != null ? enemy.prefab : null;
    }

    /// <summary>
    /// Spawns the prefabs at free spots of the room, away from the hero. Summoned enemies (a
    /// boss's children) come without the spawn effect.
    /// </summary>
    public void SpawnEnemies(List<GameObject> prefabs, bool isSummoned)
    {
        GameObject spawnEffect = GameStats.m_mapGenerator && GameStats.m_mapGenerator._ArtConfig ?
            GameStats.m_mapGenerator._ArtConfig.enemySpawnEffect : null;
        foreach (GameObject prefab in prefabs)
        {
            GameObject enemy = Spawn(prefab, transform.position + RandomPositionInRoom(1, 1, 3f));
            AddEnemy(enemy);
            if (!isSummoned)
            {
                Spawn(spawnEffect, enemy.transform.position);
            }
        }
    }

    /// <summary>
    /// A copy of prefab at a world position, as a child of the room; an actor belongs to the room.
    /// A null prefab spawns nothing.
    /// </summary>
    public GameObject Spawn(GameObject prefab, Vector3 position)
    {
        if (!prefab)
        {
            return null;
        }
        GameObject obj = Instantiate(prefab, position, Quaternion.identity, transform);
        obj.SetActive(true);
        BaseActorController actor = obj.GetComponent<BaseActorController>();
        if (actor)
        {
            actor.BelongingRoom = this;
        }
        return obj;
    }

    public void AddEnemy(GameObject enemy)
    {
        if (!m_enemies.Contains(enemy))
        {
            m_enemies.Add(enemy);
        }
    }

    public void KilledEnemy(GameObject enemy)
    {
        m_enemies.Remove(enemy);
    }

    private void ClearRoom()
    {
        IsFighting = false;
        IsCleared = true;
        SetGatesClosed(false);
        if (GameStats.m_inGameMenu)
        {
            if (RoomType == MapLayoutStruct.RoomTypes.Boss)
            {
                GameStats.m_inGameMenu.EnableSlider(InGameMenu.GUISliderType.BossHealth, false);
            }
            GameStats.m_inGameMenu.StartCoroutine(GameStats.m_inGameMenu.ShowPanel(InGameMenu.GUIPanelType.ClearedRoom));
        }
        if (GameStats.m_mapGenerator)
        {
            GameStats.m_mapGenerator.RoomCleared(this);
        }
    }

    private void SetGatesClosed(bool isClosed)
    {
        foreach (GameObject gate in m_gates)
        {
            if (gate)
            {
                gate.SetActive(isClosed);
            }
        }
    }

    /// <summary>
    /// Whether pos (local to the room when isLocal) lies on the room's floor, at least margin from its walls.
    /// </summary>
    public bool IsInRoom(Vector3 pos, bool isLocal, float margin = 0)
    {
        Vector3 local = isLocal ? pos : pos - transform.position;
        float minX = -(Size.x / 2) - 0.5f + margin;
        float minY = -(Size.y / 2) - 0.5f + margin;
        float maxX = minX + Size.x - 2 * margin;
        float maxY = minY + Size.y - 2 * margin;
        return local.x >= minX && local.x <= maxX && local.y >= minY && local.y <= maxY;
    }

    /// <summary>
    /// A random free local position at least marginX / marginY cells from the walls, and
    /// heroDistance from the hero when the room has such a spot.
    /// </summary>
    public Vector3 RandomPositionInRoom(int marginX, int marginY, float heroDistance = 0)
    {
        int minX = -(Size.x / 2) + marginX, maxX = Size.x - 1 - Size.x / 2 - marginX;
        int minY = -(Size.y / 2) + marginY, maxY = Size.y - 1 - Size.y / 2 - marginY;
        Vector2 heroPos = GameStats.m_playerController ? (Vector2)(GameStats.m_playerController.transform.position - transform.position) : Vector2.one * 1e6f;
        List<Vector2Int> candidates = FreePositions.FindAll(p => p.x >= minX && p.x <= maxX && p.y >= minY && p.y <= maxY);
        List<Vector2Int> awayFromHero = candidates.FindAll(p => (p - heroPos).sqrMagnitude >= heroDistance * heroDistance);
        if (awayFromHero.Count > 0)
        {
            candidates = awayFromHero;
        }
        if (candidates.Count == 0)
        {
            return new Vector3(Random.Range(minX, maxX + 1), Random.Range(minY, maxY + 1), 0);
        }
        Vector2Int pick = candidates[Random.Range(0, candidates.Count)];
        return new Vector3(pick.x, pick.y, 0);
    }

    /// <summary>
    /// The free world position nearest to the room centre (where heroes appear).
    /// </summary>
    public Vector3 CentrePosition()
    {
        Vector2Int best = Vector2Int.zero;
        int bestSqr = int.MaxValue;
        foreach (Vector2Int pos in FreePositions)
        {
            if (pos.sqrMagnitude < bestSqr)
            {
                bestSqr = pos.sqrMagnitude;
                best = pos;
            }
        }
        return transform.position + new Vector3(best.x, best.y, 0);
    }

    private List<BaseActorController> LiveEnemies(GameObject exclude, bool includeInvisible)
    {
        List<BaseActorController> enemies = new List<BaseActorController>();
        foreach (GameObject enemy in m_enemies)
        {
            if (!enemy || enemy == exclude || !enemy.activeInHierarchy)
            {
                continue;
            }
            BaseActorController actor = enemy.GetComponent<BaseActorController>();
            if (actor && !actor.IsDie() && (includeInvisible || actor.Visible))
            {
                enemies.Add(actor);
            }
        }
        return enemies;
    }

    /// <summary>
    /// Up to count live enemies within range of from (itself left out), nearest first.
    /// </summary>
    public List<Transform> GetNearestEnemiesFrom(GameObject from, int count, float range)
    {
        Vector3 origin = from.transform.position;
        List<BaseActorController> enemies = LiveEnemies(from, false);
        enemies.RemoveAll(e => MyUtils.SqrDistance2D(e.transform.position, origin) > range * range);
        enemies.Sort((a, b) => MyUtils.SqrDistance2D(a.transform.position, origin).CompareTo(MyUtils.SqrDistance2D(b.transform.position, origin)));
        List<Transform> result = new List<Transform>();
        for (int i = 0; i < enemies.Count && i < count; i++)
        {
            result.Add(enemies[i].transform);
        }
        return result;
    }

    /// <summary>
    /// The live enemy nearest to from, other than from itself.
    /// </summary>
    public Transform GetNearestEnemyFrom(GameObject from)
    {
        return GetNearestEnemy(from.transform, false);
    }

    public Transform GetNearestEnemy(Transform from, bool includeInvisible)
    {
        return Nearest(LiveEnemies(from.gameObject, includeInvisible), from.position);
    }

    private static Transform Nearest(List<BaseActorController> enemies, Vector3 origin)
    {
        Transform nearest = null;
        float best = float.MaxValue;
        foreach (BaseActorController enemy in enemies)
        {
            float sqr = MyUtils.SqrDistance2D(enemy.transform.position, origin);
            if (sqr < best)
            {
                best = sqr;
                nearest = enemy.transform;
            }
        }
        return nearest;
    }

    /// <summary>
    /// Whether a body of the given radius can go straight from one point to the other without
    /// meeting a wall or obstacle.
    /// </summary>
    public static bool CanWalkThrough(Vector2 from, Vector2 to, float radius = 0)
    {
        Vector2 dir = to - from;
        float distance = dir.magnitude;
        if (distance <= 0)
        {
            return true;
        }

        RaycastHit2D[] hits = Physics2D.CircleCastAll(from, radius, dir / distance, distance);
        foreach (RaycastHit2D hit in hits)
        {
            if (hit.collider && !hit.collider.isTrigger && WallFilteredTags.Contains(hit.collider.tag))
            {
                return false;
            }
        }
        return true;
    }
}
