/*
 * Clears the melee target each frame before the base update runs.
 */
using UnityEngine;

public class FakeWeapon : MeleeWeapon
{
    protected override void Update()
    {
        Target = null;
        base.Update();
    }
}
