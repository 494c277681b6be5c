/*
 * Loot item that clones the player's current weapon and attaches a fire effect just above the
 * player. Unusing it undoes the clone through the weapon manager and destroys that effect.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PowerDrink", menuName = "Game Configs/Loot Items/PowerDrink", order = 1)]
public class LootItemConfig_PowerDrink : LootItemConfig
{
	public GameObject		m_fireEffectPrefab;
	/// <summary>
	/// Holds only the most recently spawned effect, so UnuseItem destroys the one from the latest
	/// UseItem.
	/// </summary>
	private GameObject		m_fireEffect;

	public override void UnuseItem()
	{
		GameStats.m_weaponManager.UnCloneWeapon();
		Destroy(m_fireEffect);
	}

	public override void UseItem()
	{
		var player = GameStats.m_playerController;
		var weapon = player.m_currentWeapon.GetComponent<BaseWeapon>();
		weapon.CloneWeapon();
		m_fireEffect = Instantiate(m_fireEffectPrefab, player.transform);
		m_fireEffect.transform.localPosition = new Vector3(0, 0.2f, 0);
	}
}
