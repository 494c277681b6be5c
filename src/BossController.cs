/*
 * Each frame, pushes the enemy's health to the boss health slider and, once only, drops a mana
 * pickup when health goes from at or above half to at or below half between frames. m_prevHealth
 * holds the last frame's health for that check.
 */
using UnityEngine;

public class BossController : MonoBehaviour
{
    EnemyController m_enemy;
    int m_prevHealth;
    bool m_spawnedMana;

    void Start()
    {
        m_enemy = GetComponent<EnemyController>();
        transform.localPosition = Vector3.zero;

        m_prevHealth = m_enemy.CurrentHealth;
    }

    void Update()
    {
        // Integer division: a maxHealth of 25 gives a midpoint of 12.
        int mid = m_enemy._EnemyConfig.maxHealth / 2;

        if (!m_spawnedMana && m_prevHealth >= mid && m_enemy.CurrentHealth <= mid)
        {
            Chest.SpawnPickup(GameStats.m_mapGenerator._ArtConfig.manaPickup, 13, 13, transform.position, m_enemy.m_config.characterName);
            m_spawnedMana = true;
        }

        if (m_prevHealth != m_enemy.CurrentHealth)
        {
            m_prevHealth = m_enemy.CurrentHealth;
        }

        GameStats.m_inGameMenu.SetSliderValue(InGameMenu.GUISliderType.BossHealth, 
                                                    m_enemy.CurrentHealth, m_enemy._EnemyConfig.maxHealth);
    }
}
