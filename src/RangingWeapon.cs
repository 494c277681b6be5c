using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base weapon for projectiles. DoAttack either spawns bullets at once or, when m_attackByAnimation
/// is set, raises a flag that LateUpdate uses once. SpawnBullets fires numberBulletClusters
/// clusters spread evenly around the circle. ShootCluster fans the bullets of one cluster across an
/// angle.
/// </summary>
public class RangingWeapon : BaseWeapon
{
    public Transform m_tip;

    /// <summary>
    /// Set by DoAttack for animation-driven attacks and cleared by LateUpdate when it spawns.
    /// </summary>
    private bool m_shouldAttack = false;
    /// <summary>
    /// Cleared for every cluster, so after SpawnBullets it holds only the last cluster's bullets;
    /// ShieldThrowingWeapon reads it.
    /// </summary>
    protected List<BaseBullet> m_shotBullets = new List<BaseBullet>();

    public RangingWeaponConfig RangingConfig { get { return CurrentConfig as RangingWeaponConfig; } }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(m_tip.position, 0.1f);
    }

    protected override void DoAttack()
    {
        base.DoAttack();

        if (m_attackByAnimation)
        {
            m_shouldAttack = true;
        }
        else
        {
            SpawnBullets(RangingConfig);
        }
    }

    protected void SpawnBullets(RangingWeaponConfig config)
    {
        int numberBullets = config.numberBullets;
        // A count of zero or less is treated as 1.
        if (numberBullets <= 0) numberBullets = 1;
        int numberClusters = config.numberBulletClusters;
        if (numberClusters <= 0) numberClusters = 1;

        Vector3 dirToTarget = Vector3.zero;
        // Aims 0.4 units above the target unless the direction is locked.
        if (Target && !IsLockDirection)
        {
            dirToTarget = (Target.position - m_tip.position) + Vector3.up * 0.4f;
        }
        else
        {
            dirToTarget = m_tip.right;
            if (m_tip.lossyScale.x < 0) dirToTarget = -dirToTarget;
        }
        // z is flattened before normalizing, so rotating around the forward axis stays in the 2D
        // plane.
        dirToTarget.z = 0;
        dirToTarget.Normalize();

        float angle = 0;
        for (int iCluster = 0; iCluster < numberClusters; iCluster++)
        {
            // Gives each cluster its own random offset in the range [−inaccuracy, inaccuracy]
            // degrees.
            float randomAngle = Random.Range(-1f, 1f) * config.inaccuracy;
            Vector3 baseDir = Quaternion.AngleAxis(angle, Vector3.forward) * dirToTarget;

            m_shotBullets.Clear();
            ShootCluster(config, m_tip.position, baseDir, numberBullets, config.bulletsMoveAngle, randomAngle, m_owner, m_shotBullets, Target);

            // Example: 4 clusters are aimed at 0°, 90°, 180° and 270°.
            angle += 360f / numberClusters;
        }
    }

    private void LateUpdate()
    {
        if (!m_shouldAttack) return;

        m_shouldAttack = false;

        SpawnBullets(RangingConfig);
    }

    #region STATIC METHODS
    //Spawn a cluster of bullet in ponit and dir
    public static void ShootCluster(RangingWeaponConfig config, Vector3 pos, Vector3 baseDir, int nBullets, float angle, float variantAngle,
        GameObject owner, List<BaseBullet> outBullets = null, Transform target = null)
    {
        // Example: 5 bullets and an angle of 40 give yaw 10 and startYaw 20, so the bullets go at
        // 20°, 10°, 0°, −10° and −20°, plus variantAngle. A single bullet gets yaw 0 and goes
        // straight.
        float yaw = (nBullets <= 1) ? 0 : (angle / (nBullets - 1));
        float startYaw = ((nBullets - 1) / 2f) * yaw;

        for (int i = 0; i < nBullets; i++)
        {
            Vector3 dir = Quaternion.AngleAxis(startYaw - (i * yaw) + variantAngle, Vector3.forward) * baseDir;

            //Spawn bullet
            Transform mapGeneratorTransform = GameStats.m_mapGenerator ? GameStats.m_mapGenerator.transform : null;
            GameObject bulletGO = Instantiate(config.bulletPrefab, pos, Quaternion.identity, mapGeneratorTransform);

            //Setup bullet
            BaseBullet bullet = bulletGO.GetComponent<BaseBullet>();
            bullet.Owner = owner;
            bullet.Target = target;
            bullet.MoveDir = dir;
            bullet.WeaponConfig = config;
            bullet.IsDestroyAfterCollide = true;

            if (outBullets != null)
            {
                outBullets.Add(bullet);
            }
        }
    }
    #endregion
}
