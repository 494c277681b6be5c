/*
 * Loot item that spawns m_meleeConfig's fake bullet at the player's weapon. The bullet is rotated
 * toward the aim direction, mirrored by the weapon's world x scale and linked to the config and
 * the player, and the attack sound plays.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MeleeWeapon", menuName = "Game Configs/Loot Items/MeleeWeapon", order = 1)]
public class LootItemConfig_MeleeWeapon : LootItemConfig
{
	public MeleeWeaponConfig	m_meleeConfig;
	public int			m_debuffChance;

	public override void UnuseItem()
	{
	}

	public override void UseItem()
	{
		var player = GameStats.m_playerController;
		var weapon = player.m_currentWeapon.transform;
		GameObject go = Instantiate(
				m_meleeConfig.fakeBullet,
				weapon.position,
				Quaternion.FromToRotation(Vector3.right, player.AimDir * weapon.lossyScale.x),
				GameStats.m_mapGenerator?.transform);
		var bullet = go.GetComponent<MeleeBullet>();
		var debuffBullet = bullet as DebuffedMeleeBullet;
		var scale = go.transform.localScale;
		scale.x *= weapon.lossyScale.x;
		go.transform.localScale = scale;
		bullet.WeaponConfig = m_meleeConfig;
		bullet.Owner = player.gameObject;
		// The bullet stays alive after it hits something.
		bullet.IsDestroyAfterCollide = false;
		// DebuffChance is set only when the prefab's bullet is a DebuffedMeleeBullet.
		if (debuffBullet)
			debuffBullet.DebuffChance = m_debuffChance;
		GameStats.m_soundManager.PlayOneShot(m_meleeConfig.attackSound);
	}
}
