/*
 * Loot item that spawns a companion from m_robotPrefab at the player's position, under the map
 * generator's transform, and sets its LifeTime to m_robotLifeTime seconds.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Robot", menuName = "Game Configs/Loot Items/Robot", order = 1)]
public class LootItemConfig_Robot : LootItemConfig
{
	public GameObject		m_robotPrefab;
	public float			m_robotLifeTime;

	public override void UnuseItem()
	{
	}

	public override void UseItem()
	{
		GameObject robotObj = Instantiate(m_robotPrefab, GameStats.m_playerController.transform.position, Quaternion.identity, GameStats.m_mapGenerator.transform);
		var controller = robotObj.GetComponent<CompanionController>();
		controller.LifeTime = m_robotLifeTime;
	}
}
