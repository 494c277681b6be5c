/*
 * Base character asset with a name, hurt and death sounds, a height, and a knockback value that
 * defaults to 100; EnemyConfig and PlayerConfig extend it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CharacterConfig", menuName = "Game Configs/Character/CharacterConfig", order = 1)]
public class CharacterConfig : ScriptableObject
{
	public string		characterName;
	public AudioClip	getHurtSound;
	public AudioClip	dieSound;
	public float		height;

	public int			knockbackAffect = 100;
}
