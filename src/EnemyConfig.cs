/*
 * Character asset that adds the max health companions use to initialise their health.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyConfig", menuName = "Game Configs/Character/EnemyConfig", order = 1)]
public class EnemyConfig : CharacterConfig
{
	public int	maxHealth;
}
