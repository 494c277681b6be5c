/*
 * Ranged weapon asset that adds bouncingCount and stunChance.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShieldWeaponConfig", menuName = "Game Configs/Weapon/ShieldWeaponConfig", order = 1)]
public class ShieldWeaponConfig : RangingWeaponConfig
{
    public int    bouncingCount;
    public int    stunChance;
}
