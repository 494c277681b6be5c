/*
 * Ranged weapon asset: aim inaccuracy, bullet count and clusters, spread angle, bullet speed and
 * acceleration, and the bullet prefab. Other weapon assets extend it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RangingWeaponConfig", menuName = "Game Configs/Weapon/RangingWeaponConfig", order = 1)]
public class RangingWeaponConfig : WeaponConfig
{
    public float inaccuracy;

    public int numberBullets;

    public int numberBulletClusters;

    public float bulletsMoveAngle;

    public float bulletMoveSpeed;

    public float bulletMoveAcceleration;

    public GameObject bulletPrefab;
}
