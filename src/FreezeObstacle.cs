/*
 * When the obstacle dies, this runs the base handling, then shoots a cluster from m_weaponConfig
 * at its own position, passing its own game object.
 */
using UnityEngine;

public class FreezeObstacle : BaseInteractiveObstacle
{
    public RangingWeaponConfig m_weaponConfig;
    protected override void DoDie(string perpetrator)
    {
        base.DoDie(perpetrator);
        RangingWeapon.ShootCluster(m_weaponConfig, transform.position, Vector2.right, 9, 360, 0, gameObject);
    }
}
