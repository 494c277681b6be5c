/*
 * Interacting shows the hero's quote as a floating message at its position and immediately runs
 * the exit handler.
 */
using UnityEngine;

public class HeroInLivingRoom : BaseInteractiveObj
{
	public string m_quote;

	protected override void Interact()
	{
		GameStats.m_messageNotifier.PushMessage(transform.position, new Vector2(0,2), m_quote, Color.white, 20, 1);
		DoWhenExit(null);
	}
}
