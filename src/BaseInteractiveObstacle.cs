/*
 * A destructible obstacle built on the actor controller. It takes its health from an enemy config
 * at start. On death it spawns a pooled explosion, rolls separate chances for a health potion and
 * a mana pickup, and returns its cell to the room's free positions.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class BaseInteractiveObstacle : BaseActorController
{
    public GameObject m_explosionPrefab;
    protected GameObject m_explosionObj;

    [Range(0, 100)] public int m_dropManaChance;
    
    protected EnemyConfig _EnemyConfig => m_config as EnemyConfig;
    
    protected override void Start()
    {
        base.Start();
        // m_config must be an EnemyConfig for the health to be read.
        CurrentHealth = _EnemyConfig.maxHealth;
    }

    protected override void DoDie(string perpetrator)
    {
        base.DoDie(perpetrator);
        if (m_explosionPrefab != null)
        {
            m_explosionObj = ObjectPoolsManager.Instantiate(m_explosionPrefab, transform.position, Quaternion.identity, GameStats.m_mapGenerator.transform);
        }
        // Random.Range(1, 101) with ints returns 1..100, so a chance of 30 passes on 30 of the 100
        // rolls.
        if (Random.Range(1, 101) <= GameStats.m_buffsManager.DropHealthPotionChance)
        {
            Instantiate(GameStats.m_mapGenerator._ArtConfig.hpPortionPickup, transform.position, Quaternion.identity, GameStats.m_mapGenerator.transform);
        }
        if (Random.Range(1, 101) <= m_dropManaChance)
        {
            Chest.SpawnPickup(GameStats.m_mapGenerator._ArtConfig.manaPickup, 1, 1, transform.position, m_config.characterName);
        }

        if (BelongingRoom)
        {
            Vector3 pos = transform.localPosition;
            // The local position is truncated toward zero to get the room cell, so (3.7, 2.2)
            // becomes (3, 2).
            BelongingRoom.FreePositions.Add(new Vector2Int((int)pos.x, (int)pos.y));
        }
    }

    /// <summary>
    /// Empty override: obstacles do no animator updates.
    /// </summary>
    protected override void UpdateAnimator()
    {
        
    }
}
