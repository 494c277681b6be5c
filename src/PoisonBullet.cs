/*
 * A stabbing bullet that, once stuck in a victim, spawns a poison debuff on it. It skips this when
 * the victim already has one, or is the player while poison immunity is active.
 */
using UnityEngine;

public class PoisonBullet : StabbingBullet
{
    protected override void Update()
    {
        base.Update();
    }

    protected override void BeginStabbing()
    {
        base.BeginStabbing();

        if (m_hostVictim.GetComponentInChildren<PoisonDebuff>() == null)
        {
            if (!(m_hostVictim.CompareTag("Player") && GameStats.m_buffsManager.IsImmunePoison))
            {
                GameObject go = Instantiate(m_poisonDebuff);
                go.GetComponent<BaseDebuff>().HostVictim = m_hostVictim.transform;
            }
        }
    }

    public GameObject m_poisonDebuff;
}
