/*
 * Bow asset data: ranged weapon settings plus extraDamages and chargeTime.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BowWeaponConfig", menuName = "Game Configs/Weapon/BowWeaponConfig", order = 1)]
public class BowWeaponConfig : RangingWeaponConfig
{
    public int[] extraDamages;
    public float chargeTime;
}
