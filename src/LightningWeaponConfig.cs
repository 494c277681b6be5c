/*
 * Ranged weapon asset that adds range, lightningLife, attackCount and a LightningWeaponMode.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LightningWeaponConfig", menuName = "Game Configs/Weapon/LightningWeaponConfig", order = 1)]
public class LightningWeaponConfig : RangingWeaponConfig
{
    public float range;
    public float lightningLife;
    public int attackCount;
    public LightningWeaponMode mode;
}
