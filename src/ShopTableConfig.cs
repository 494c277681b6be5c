/*
 * Serializable shop table data: item prefabs, each with a price and an inspector weight from 1 to
 * 100.
 */
using UnityEngine;

[System.Serializable]
public class ShopTableItemConfig
{
	public GameObject prefab;

	public int price;

	[Range(1, 100)]
	public int weight;
}

[System.Serializable]
public class ShopTableConfig
{
	public ShopTableItemConfig[] itemConfigs;
}
