/*
 * Drives a boss's rotating attack pattern. Each DoAttack advances to the next attack type and sets
 * an animator trigger, and the public StompAttack and SwingAttack then carry out the attack stored
 * in m_currAttack. Swing summons a circular-shot tower and six turning waves of bullet fans. Stomp
 * either lines the player's room with line-shot towers or drops a stream of asteroids at the
 * player. Because m_currAttack is shared state, StompAttack acts on whichever attack DoAttack last
 * chose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoblinPriestWeapon : RangingWeapon
{
    public enum AttackType
    {
        CircularShoot,
        LineShoot1,
        LineShoot2,
        Asteroid,
        NType,
        None
    }

    public RangingWeaponConfig m_asteroidsConfig;

    public GameObject m_towerLineShoot;
    public GameObject m_towerCircularShoot;

    private AttackType m_currAttack = AttackType.None;
    private AttackType m_prevAttack = AttackType.None;

    protected override void Start()
    {
        base.Start();
        DontRotateWeapon = true;
    }

    protected override void DoAttack()
    {
        // From None, None+1 passes NType and wraps to CircularShoot. The order then runs
        // CircularShoot, LineShoot1, LineShoot2, Asteroid and repeats.
        m_currAttack = m_prevAttack + 1;
        if (m_currAttack >= AttackType.NType)
        {
            m_currAttack = AttackType.CircularShoot;
        }

        m_prevAttack = m_currAttack;

        switch (m_currAttack)
        {
            case AttackType.CircularShoot:
                m_animator.SetTrigger("AttackSwing");
                break;
            case AttackType.LineShoot1:
                m_animator.SetTrigger("AttackStomp");
                break;
            case AttackType.LineShoot2:
                // Half the time LineShoot2 sets no trigger, so that turn starts no stomp
                // animation.
                if (Random.Range(0, 2) == 0)
                {
                    m_animator.SetTrigger("AttackStomp");
                }
                break;
            case AttackType.Asteroid:
                m_animator.SetTrigger("AttackStomp");
                break;
            default:
                break;
        }
    }

    private IEnumerator ShootWavesOfBullets()
    {
        Vector3 pos = m_tip.position;

        // Each wave turns by half the gap between bullets. With 90 degrees across 7 bullets the
        // gap is 15, so the waves aim at 0, 7.5 and up to 37.5 degrees, half a second apart.
        float angleDelta = RangingConfig.bulletsMoveAngle / (RangingConfig.numberBullets - 1);
        float angle = 0;
        angleDelta /= 2;
        for (int i = 0; i < 6; i++)
        {
            Vector3 dir = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
            ShootCluster(RangingConfig, pos, dir, RangingConfig.numberBullets, RangingConfig.bulletsMoveAngle, 0, m_owner);
            angle += angleDelta;
            yield return new WaitForSeconds(0.5f);
        }

    }

    /// <summary>
    /// Places towers starting half a spacing along dir, one every dist, until room.IsInRoom rejects
    /// the position. Each tower is rotated so its right axis points along (dir.y, -dir.x).
    /// </summary>
    private void SummonTowerOneSide(Vector3 oriPos, Vector3 dir, float dist)
    {
        Vector3 objPos = oriPos + (dist / 2) * dir;
        Quaternion objRot = Quaternion.FromToRotation(Vector3.right, new Vector3(dir.y, -dir.x, 0));

        RoomController room = GameStats.m_playerController.BelongingRoom;

        while (room.IsInRoom(objPos, true))
        {
            GameObject summonedObj = GameObject.Instantiate(m_towerLineShoot, room.transform);
            summonedObj.transform.localPosition = objPos;
            summonedObj.transform.localRotation = objRot;

            objPos += dir * dist;
        }

    }

    private void SummonTowerLineShoot()
    {
        Vector2[] dirs = new Vector2[] { new Vector2(1, 1), new Vector2(1, -1), new Vector2(1, 0), new Vector2(0, 1) };
        Vector3 dir = dirs[Random.Range(0,dirs.Length)].normalized;

        Vector3 position = Vector3.zero;
        // Filling both sides of the origin gives towers at ±2.5, ±7.5 and so on along one line.
        float distBetweenTowers = 5;

        SummonTowerOneSide(position, dir, distBetweenTowers);
        SummonTowerOneSide(position, -dir, distBetweenTowers);

    }

    private IEnumerator SummonAsteroids()
    {
        // Spawns numberBullets asteroids 0.2 seconds apart, each targeting the player and starting
        // with a down-right direction.
        for (int i = 0; i < m_asteroidsConfig.numberBullets; i++)
        {
            AsteroidBullet asteroid = GameObject.Instantiate<GameObject>(m_asteroidsConfig.bulletPrefab, GameStats.m_mapGenerator.transform).GetComponent<AsteroidBullet>();
            
            asteroid.Owner = (m_owner);
            asteroid.Target = (GameStats.m_playerController.transform);
            asteroid.MoveDir = (new Vector3(1, -1)).normalized;
            asteroid.WeaponConfig = (m_asteroidsConfig);

            yield return new WaitForSeconds(0.2f);
        }
    }

    public void StompAttack() 
    {
        switch (m_currAttack)
        {
            case AttackType.LineShoot1:
            case AttackType.LineShoot2:
                SummonTowerLineShoot();
                break;

            case AttackType.Asteroid:
                StartCoroutine( SummonAsteroids() );
                break;
        }
       
    }

    public void SwingAttack() 
    {
        GameObject.Instantiate(m_towerCircularShoot, m_tip.position, Quaternion.identity, GameStats.m_mapGenerator.transform);
        StartCoroutine(ShootWavesOfBullets());
    }

}
