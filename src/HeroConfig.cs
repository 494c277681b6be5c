/*
 * Hero asset data: display name, prefab, avatars, purchase type and gem price, plus per-level
 * stats and upgrade costs in HeroLevelConfig entries, where the inspector limits strength to
 * 0–100.
 */
using UnityEngine;

[System.Serializable]
public class HeroLevelConfig
{
	[Range(0, 100)]
	public int	strength;
	public int	health;
	public int	armor;
	public int	mana;
	public int	upgradeCost;
}

[CreateAssetMenu(fileName = "HeroConfig", menuName = "Game Configs/Hero/HeroConfig", order = 1)]
public class HeroConfig : ScriptableObject
{
	public string		heroName;
	public GameObject	prefab;
	public Sprite		avatar;
	public Sprite		avatarHead;
	public HeroPurchaseType	purchaseType;
	public int			gemsPrice = 0;
	public HeroLevelConfig[]	levelsConfig;
}
