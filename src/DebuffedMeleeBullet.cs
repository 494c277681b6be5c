/*
 * On each actor hit, rolls 1–100 against DebuffChance and attaches a debuff to the victim before
 * the regular damage.
 */
using UnityEngine;

public class DebuffedMeleeBullet : MeleeBullet
{
    public int DebuffChance { get; set; }
    public GameObject m_debuffPrefab;

    protected override bool OnHitActor(BaseActorController actor)
    {
        if (Random.Range(1, 101) <= DebuffChance)
        {
            GameObject debuffObj = Instantiate(m_debuffPrefab);
            debuffObj.GetComponent<BaseDebuff>().HostVictim = actor.transform;
        }
        return base.OnHitActor(actor);
    }    
}
