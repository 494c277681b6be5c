/*
 * Loot item that attaches a shield instance to the player, slightly above its origin, and destroys
 * it after useTime seconds.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Shield", menuName = "Game Configs/Loot Items/Shield", order = 1)]
public class LootItemConfig_Shield : LootItemConfig
{
	public GameObject m_shieldPrefab;

	public override void UnuseItem()
	{
	}

	public override void UseItem()
	{
		GameObject go = Instantiate(m_shieldPrefab, GameStats.m_playerController.transform);
		go.transform.localPosition = new Vector3(0, 0.69f, 0);
		Destroy(go, useTime);
	}
}
