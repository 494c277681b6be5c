using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A lingering poison area (left by a dying scorpion or a poison bomb) that needs a trigger
/// collider. Every actor whose tag is in EnemyTags gets m_poisonDebuff while it stands inside, and
/// again whenever the previous debuff runs out. The trap removes itself after m_lifetime seconds.
/// </summary>
public class PoisonTrap : MonoBehaviour
{
    public GameObject m_poisonDebuff;
    public float m_lifetime = 3f;

    public List<string> EnemyTags { get; set; } = new List<string> { "Player" };

    // Actors inside the area and the debuff last given to each.
    private Dictionary<BaseActorController, GameObject> m_victims = new Dictionary<BaseActorController, GameObject>();

    void Start()
    {
        Destroy(gameObject, m_lifetime);
    }

    void Update()
    {
        List<BaseActorController> victims = new List<BaseActorController>(m_victims.Keys);
        foreach (BaseActorController victim in victims)
        {
            if (victim == null || victim.IsDie())
            {
                m_victims.Remove(victim);
            }
            else if (m_victims[victim] == null)
            {
                m_victims[victim] = Poison(victim);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (EnemyTags == null || !EnemyTags.Contains(collider.tag))
        {
            return;
        }

        BaseActorController victim = collider.GetComponent<BaseActorController>();
        if (victim && !m_victims.ContainsKey(victim))
        {
            m_victims.Add(victim, Poison(victim));
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        BaseActorController victim = collider.GetComponent<BaseActorController>();
        if (victim)
        {
            m_victims.Remove(victim);
        }
    }

    /// <summary>
    /// Returns the debuff given, or null for a player immune to poison.
    /// </summary>
    private GameObject Poison(BaseActorController victim)
    {
        if (victim.CompareTag("Player") && GameStats.m_buffsManager && GameStats.m_buffsManager.IsImmunePoison)
        {
            return null;
        }

        GameObject go = Instantiate(m_poisonDebuff);
        go.GetComponent<BaseDebuff>().HostVictim = victim.transform;
        return go;
    }
}
