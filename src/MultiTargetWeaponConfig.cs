/*
 * Ranged weapon asset that adds a second bullet config and how many second bullets to use.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MultiTargetWeaponConfig", menuName = "Game Configs/Weapon/MultiTargetWeaponConfig", order = 1)]
public class MultiTargetWeaponConfig : RangingWeaponConfig
{
    public RangingWeaponConfig secondBulletConfig;
    public int numberSecondBullets;
}
