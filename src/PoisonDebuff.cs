/*
 * Poison debuff: on start it optionally stuns the victim, then deals m_damageAmount every
 * m_damageRate seconds for as long as it exists.
 */
using UnityEngine;

public class PoisonDebuff : BaseDebuff
{
    public int m_damageAmount;
    public float m_damageRate;
    public float m_stunTime;
    public float m_stunAmount;

    BaseActorController m_actorVictim;
    float m_remainedTime = float.MaxValue;

    protected override void Start()
    {
        base.Start();

        m_actorVictim = HostVictim.GetComponent<BaseActorController>();

        // A zero or negative m_stunTime skips the stun.
        if (m_actorVictim && m_stunTime > 0)
        {
            m_actorVictim.Freeze(m_stunTime, m_stunAmount);
        }

        // The first hit comes after one full interval; a rate of 0.5 hits at about 0.5 s, 1.0 s
        // and so on.
        m_remainedTime = m_damageRate;
    }

    protected override void Update()
    {
        base.Update();

        m_remainedTime -= Time.deltaTime;
        if (m_remainedTime <= 0)
        {
            // Unity's null check skips damage once the victim is destroyed.
            if (m_actorVictim)
            {
                m_actorVictim.TakeDamage(m_damageAmount, false, "Poison Debuff");
            }
            
            // Reset rather than carried over, so at most one hit lands per frame.
            m_remainedTime = m_damageRate;
        }
    }
}
