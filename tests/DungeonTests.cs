/*
 * Checks map generation and chests. For ten fixed seeds, a breadth-first walk through the gates
 * must reach the portal room and every generated room, and each gate must meet the opposite gate
 * of its neighbour. Each room type must also be read back in the expected count. A chest must give
 * its loot and golds only once.
 */
using System.Collections.Generic;
using System.Linq;
using DynamicMap;
using UnityEngine;
using Xunit;
using RoomTypes = DynamicMap.MapLayoutStruct.RoomTypes;

public class DungeonTests : GameTest
{
    /// <summary>
    /// The order is left, right, up, down, so dir ^ 1 is the opposite direction: 0 and 1 swap, and
    /// so do 2 and 3. HasGate uses the same order.
    /// </summary>
    static readonly Vector2Int[] s_dirs = { Vector2Int.left, Vector2Int.right, Vector2Int.up, Vector2Int.down };

    static bool HasGate(MapLayoutStruct layout, Vector2Int pos, int dir)
    {
        switch (dir)
        {
            case 0: return layout.HasLeftGate(pos);
            case 1: return layout.HasRightGate(pos);
            case 2: return layout.HasTopGate(pos);
            default: return layout.HasBottomGate(pos);
        }
    }

    [Fact]
    public void AGeneratedLevelLeadsFromStartToThePortalThroughMatchingGates()
    {
        MapConfig_GameDesigner.MapLevelConfig map = GameContent.MapDesigner.mapsConfig[0];
        // Four fighting rooms, a shop and a loot room, and the boss.
        RoomConfig[] rooms = map.levelsConfig[0].roomsConfig.Concat(map.levelsConfig[1].roomsConfig).ToArray();
        for (int seed = 1; seed <= 10; seed++)
        {
            // Seeding Unity's random generator makes each of the ten layouts repeatable, so a
            // failing seed can be run again.
            Random.InitState(seed);
            MapLayoutStruct layout = MapGenerator.GenerateLayout(rooms, map.bossRoomConfig);

            // Walk through the gates from the start; every gate must meet the opposite one.
            HashSet<Vector2Int> seen = new HashSet<Vector2Int> { layout.start };
            Queue<Vector2Int> todo = new Queue<Vector2Int>(seen);
            while (todo.Count > 0)
            {
                Vector2Int pos = todo.Dequeue();
                for (int dir = 0; dir < 4; dir++)
                {
                    if (HasGate(layout, pos, dir))
                    {
                        Vector2Int next = pos + s_dirs[dir];
                        Assert.True(HasGate(layout, next, dir ^ 1), $"seed {seed}: gate of {pos} meets no gate at {next}");
                        if (seen.Add(next))
                        {
                            todo.Enqueue(next);
                        }
                    }
                }
            }
            Assert.Contains(layout.end, seen);
            // Six configs (four fighting rooms, a shop and a loot room) give 9 positions. Five of
            // them are Normal (the four fighting rooms and the start), plus one each of Portal,
            // Boss, Shop and Loot: rooms.Length + 3.
            Assert.Equal(rooms.Length + 3, layout.generatedPositions.Count);
            Assert.True(layout.generatedPositions.All(seen.Contains));

            // GetRoomType reads every type back, gate bits and all.
            List<RoomTypes> types = layout.generatedPositions.Select(p => layout.GetRoomType(p.x, p.y)).ToList();
            Assert.Equal(RoomTypes.Portal, layout.GetRoomType(layout.end.x, layout.end.y));
            Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { RoomTypes.Portal, RoomTypes.Boss, RoomTypes.Shop, RoomTypes.Loot }.Select(t => types.Count(x => x == t)));
            Assert.Equal(rooms.Length - 2 + 1, types.Count(t => t == RoomTypes.Normal)); // fighting rooms and the start
        }
    }

    [Fact]
    public void AChestOpensOnce()
    {
        PlayerController hero = StartGameplay();
        Chest chest = Object.Instantiate(GameContent.WorldObjects["StoneChest"], hero.transform.position + Vector3.right * 3, Quaternion.identity).GetComponent<Chest>();
        Frames(1);
        int loot = Object.FindObjectsOfType<LootItem>().Length, golds = Object.FindObjectsOfType<GoldPickup>().Length;

        // The first TryInteract opens the chest. It adds one LootItem and a number of GoldPickups
        // that lies within m_goldsRange, both ends included.
        Assert.True(chest.TryInteract());
        Assert.True(chest.IsOpened);
        Assert.Equal(loot + 1, Object.FindObjectsOfType<LootItem>().Length);
        int spawned = Object.FindObjectsOfType<GoldPickup>().Length - golds;
        Assert.InRange(spawned, chest.m_goldsRange.x, chest.m_goldsRange.y);

        // Once the chest is open, TryInteract refuses, and even a direct OpenChest call spawns
        // nothing more.
        Assert.False(chest.TryInteract());
        chest.OpenChest();
        Assert.Equal(loot + 1, Object.FindObjectsOfType<LootItem>().Length);
        Assert.Equal(golds + spawned, Object.FindObjectsOfType<GoldPickup>().Length);
    }
}
