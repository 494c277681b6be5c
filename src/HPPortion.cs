/*
 * Potion pickup that logs its use, adds m_hpAmount to the player's health and destroys itself.
 */
using UnityEngine;

public class HPPortion : BaseInteractiveObj
{
	public int m_hpAmount;

	protected override void Interact()
	{
		base.Interact();

        TrackingManager.TrackUseItem("Health Potion", "GOLD", "Health Potion", m_hpAmount);

		GameStats.m_playerController.ChangeHealth(m_hpAmount);
        Destroy(gameObject);
	}
}
