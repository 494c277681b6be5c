/*
 * Beast that spawns a poison trap under the map m_explodeDelayTime after dying. On each contact
 * push it also creates a poison debuff whose HostVictim is set to the player.
 */
using System.Collections;
using UnityEngine;

public class EnemyController_Scorpion : EnemyController_Beast
{
    public GameObject m_poisonTrap;
    public GameObject m_poisonDebuff;
    public float m_explodeDelayTime;

    protected override void DoDie(string perpetrator)
    {
        base.DoDie(perpetrator);

        // This delay shares the two-second limit before EnemyController destroys the object, which
        // also stops this coroutine.
        StartCoroutine(WaitToExplode());
    }

    IEnumerator WaitToExplode()
    {
        // explode after dying
        yield return new WaitForSeconds(m_explodeDelayTime);
        Instantiate(m_poisonTrap, transform.position, Quaternion.identity, GameStats.m_mapGenerator.transform);
    }

    protected override void DoWhenHitPlayer()
    {
        base.DoWhenHitPlayer();

        // The debuff is created with no parent and is bound to the player only through HostVictim.
        GameObject poison = Instantiate(m_poisonDebuff);
        poison.GetComponent<BaseDebuff>().HostVictim = GameStats.m_playerController.transform;
    } 
}
