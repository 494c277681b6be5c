using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// After the base shot, fires numberSecondBullets extra clusters with secondBulletConfig. Each
/// cluster aims at one of the enemies nearest the current Target, falls back to Target itself, or
/// goes straight ahead when there is no target.
/// </summary>
public class MultiTargetWeapon : RangingWeapon
{
    public MultiTargetWeaponConfig MultiTargetConfig { get { return RangingConfig as MultiTargetWeaponConfig; } }

    protected override void DoAttack()
    {
        base.DoAttack();

        List<Transform> targetList = new List<Transform>();
        if (Target)
        {
            // The search radius is a fixed 7, separate from any config range. The list stays empty
            // when there is no Target.
            targetList = GameStats.m_playerController.BelongingRoom.GetNearestEnemiesFrom(Target.gameObject, MultiTargetConfig.numberSecondBullets, 7);
        }

        for (int iBullet = 0; iBullet < MultiTargetConfig.numberSecondBullets; iBullet++)
        {
            //First try to target nearby enemy
            Transform renewTarget = Target;
            // Example: with 3 second bullets and 2 nearby enemies, bullets 0 and 1 go to those
            // enemies and bullet 2 goes to Target.
            if (iBullet < targetList.Count)
            {
                renewTarget = targetList[iBullet];
            }

            Vector3 dirToTarget = Vector3.zero;
            if (renewTarget)
            {
                // Aims 0.4 units above the target. The vector is not normalized here, unlike in
                // SpawnBullets.
                dirToTarget = (renewTarget.position - m_tip.position) + Vector3.up * 0.4f;
            }
            else
            {
                dirToTarget = m_tip.right;
                if (m_tip.lossyScale.x < 0) dirToTarget = -dirToTarget;
            }

            //Shoot second bullet
            RangingWeaponConfig secondBulletConfig = MultiTargetConfig.secondBulletConfig;
            // Uses no random spread and no output list, and the chosen target is passed on to the
            // bullets.
            RangingWeapon.ShootCluster(secondBulletConfig, m_tip.position, dirToTarget,
                secondBulletConfig.numberBullets, secondBulletConfig.bulletsMoveAngle, 0, m_owner, null, renewTarget);
        }
    }
}
