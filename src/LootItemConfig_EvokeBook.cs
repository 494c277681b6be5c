/*
 * Loot item that spawns a companion from m_skeletonPrefab at the player's position, under the
 * player's parent and with the player's scale. It sets the companion's LifeTime so it kills itself
 * after m_skeletonLifetime seconds.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EvokeBook", menuName = "Game Configs/Loot Items/EvokeBook", order = 1)]
public class LootItemConfig_EvokeBook : LootItemConfig
{
	public GameObject		m_skeletonPrefab;
	public float			m_skeletonLifetime;

	public override void UnuseItem()
	{
	}

	public override void UseItem()
	{
		var player = GameStats.m_playerController;
		GameObject skeletonObj = Instantiate(m_skeletonPrefab, player.transform.position, Quaternion.identity, player.transform.parent);
		skeletonObj.transform.localScale = player.transform.localScale;
		var controller = skeletonObj.GetComponent<CompanionController>();
		controller.LifeTime = m_skeletonLifetime;
	}
}
