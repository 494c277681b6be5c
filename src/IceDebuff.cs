/*
 * Freezes the victim for m_freezedTime, then counts that time down and fires the animator's End
 * trigger.
 */
using UnityEngine;

public class IceDebuff : BaseDebuff
{
    public float m_freezedTime;
    public Animator m_animator;

    /// <summary>
    /// Starts huge so no End fires before Start sets the real countdown.
    /// </summary>
    float m_remainTime = float.MaxValue;

    protected override void Start()
    {
        base.Start();
        var actorVictim = HostVictim.GetComponent<BaseActorController>();
        if (actorVictim)
        {
            actorVictim.Freeze(m_freezedTime, 0f);
        }
        m_remainTime = m_freezedTime;
    }

    protected override void Update()
    {
        base.Update();
        m_remainTime -= Time.deltaTime;
        // Once time runs out the trigger is set again on every later frame.
        if (m_remainTime <= 0)
        {
            m_animator.SetTrigger("End");
        }
    }
}
