/*
 * A ranging weapon that calls Attack on every frame after the base update.
 */
using UnityEngine;

public class TowerWeapon : RangingWeapon
{
    protected override void Update()
    {
        base.Update();

        Attack();
    }
}
