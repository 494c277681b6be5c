/*
 * Character asset that adds the player's movement speed.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerConfig", menuName = "Game Configs/Character/PlayerConfig", order = 1)]
public class PlayerConfig : CharacterConfig
{
	public float		moveSpeed;
}
