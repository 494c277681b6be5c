/*
 * On start, sizes the shock effect to the victim's height and puts the victim into an electric
 * shock for the debuff's lifetime.
 */
using UnityEngine;

public class ElectricDebuff : BaseDebuff
{
    public float m_baseVictimHeight;

    protected override void Start()
    {
        base.Start();
        var actorVictim = HostVictim.GetComponent<BaseActorController>();
        if (actorVictim)
        {
            if (actorVictim.m_config)
            {
                // Never shrinks below scale 1: height 3 over a base of 1.5 gives 2, height 1 gives
                // 1.
                float scaleH = Mathf.Max(1f, actorVictim.m_config.height / m_baseVictimHeight);
                transform.localScale = new Vector3(scaleH, scaleH, 1f);
            }
            actorVictim.ElectricShock(m_lifetime, 0f);
        }
    }
}
