/*
 * Beast that explodes after dying. DoDie runs the base death handling and then spawns the
 * explosion prefab under the map, with damage taken from the bomb's weapon config. Touching the
 * player sets health to 0 and kills the bomb at once, and that path removes the m_explodeDelayTime
 * wait.
 */
using System.Collections;
using UnityEngine;

public class EnemyController_Bomb : EnemyController_Beast
{
    public GameObject m_explosionPrefab;
    public float m_explodeDelayTime;

    private bool m_dieWhenHitPlayer;

    protected override void DoDie(string perpetrator)
    {
        base.DoDie(perpetrator);

        // The coroutine runs on this enemy, and EnemyController destroys it two seconds after
        // death, so the delay has to stay below that.
        StartCoroutine(WaitToExplode(!m_dieWhenHitPlayer ? m_explodeDelayTime : 0f));
    }

    protected override void DoWhenHitPlayer()
    {
        CurrentHealth = 0;
        // Flags the contact death so that DoDie explodes with zero delay.
        m_dieWhenHitPlayer = true;
        Die(GameStats.m_playerController.gameObject.name);
    }

    IEnumerator WaitToExplode(float delayTime)
    {
        // explode after dying
        yield return new WaitForSeconds(delayTime);
        Explosion explosion = Instantiate(m_explosionPrefab, transform.position, Quaternion.identity, GameStats.m_mapGenerator.transform).GetComponent<Explosion>();

        // Explosion damage uses the bomb's own weapon config damage.
        WeaponConfig weaponCfg = m_currentWeapon.GetComponent<BaseWeapon>().CurrentConfig;
        explosion.Damage = weaponCfg.damage;
    }
}
