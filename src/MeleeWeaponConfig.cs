/*
 * Melee weapon asset that adds a fakeBullet prefab.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MeleeWeaponConfig", menuName = "Game Configs/Weapon/MeleeWeaponConfig", order = 1)]
public class MeleeWeaponConfig : WeaponConfig
{
    public GameObject fakeBullet;
}
