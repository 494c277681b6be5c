/*
 * Asset listing the available heroes, one HeroConfig each.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "HeroesListConfig", menuName = "Game Configs/Hero/HeroesListConfig", order = 1)]
public class HeroesListConfig : ScriptableObject
{
	public HeroConfig[]	heroList;
}
