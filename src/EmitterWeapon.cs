/*
 * Fires a scatter of bullets from the tip. Each bullet takes a random direction inside the unit
 * circle, spawns up to 2 units along it, moves that way, and is destroyed on collision or after a
 * random lifetime.
 */
using UnityEngine;

public class EmitterWeapon : RangingWeapon
{
    /// <summary>
    /// x and y bound the random lifetime, in seconds.
    /// </summary>
    public Vector2 m_bulletLifeTime;

    protected override void DoAttack()
    {
        for (int i = 0; i < RangingConfig.numberBullets; i++)
        {
           Vector2 dir = Random.insideUnitCircle;
          Vector3 randomSpawPosition = dir * Random.Range(0,2f);

          GameObject bullet = GameObject.Instantiate(RangingConfig.bulletPrefab, m_tip.position + randomSpawPosition, Quaternion.identity,GameStats.m_mapGenerator.transform);
          
          BaseBullet baseBullet = bullet.GetComponent<BaseBullet>();
          baseBullet.Owner = m_owner;
          baseBullet.MoveDir = dir;
          baseBullet.WeaponConfig = RangingConfig;
          baseBullet.IsDestroyAfterCollide = true;
            
            Destroy(bullet,Random.Range(m_bulletLifeTime.x,m_bulletLifeTime.y));
        }


        GameStats.m_soundManager.PlayOneShot(CurrentConfig.attackSound);

    }

}
