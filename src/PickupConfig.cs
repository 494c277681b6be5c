/*
 * Pickup asset: value, collect distance and two move speeds.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PickupConfig", menuName = "Game Configs/PickupConfig", order = 1)]
public class PickupConfig : ScriptableObject
{
    public int value;
    public float distanceToCollect;
    public float moveSpeed1, moveSpeed2;
}
