/*
 * Abstract base for loot item assets, holding display data, quantity, use timing, placement on the
 * hero, group, rarity and shop cost. Subclasses implement UseItem and UnuseItem.
 * LootItemRarityColor pairs a rarity with a colour.
 */
using UnityEngine;

[System.Serializable]
public class LootItemRarityColor
{
	public LootItemRarity	rarity;
	public Color			color;
}
public abstract class LootItemConfig : ScriptableObject
{
	public string			itemName;
	public Sprite			avatar;
	public int				quantity;
	public bool				isInfinity;
	public float			useTime;
	public float			useRate;
	public Vector2			positionOnHero;
	public float			rotationOnHero;
	public LootItemGroup	group;
	public LootItemRarity	rarity;
	public int				shopCost;
	
    public abstract void UseItem();

    public abstract void UnuseItem();
}
