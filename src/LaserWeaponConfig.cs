/*
 * Weapon asset that adds a beam prefab and a beam width.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LaserWeaponConfig", menuName = "Game Configs/Weapon/LaserWeaponConfig", order = 1)]
public class LaserWeaponConfig : WeaponConfig
{
    public GameObject beamPrefab;
    public float beamWidth;
}
