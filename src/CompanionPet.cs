/*
 * Companion that damage never takes below one point. Once it is at one health it drops its target,
 * and after m_restoreHealthTime seconds it is restored to full health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CompanionPet : CompanionController
{
	public float 	m_restoreHealthTime;

	private bool	m_isRestoringHealth;

	public bool		IsDying => CurrentHealth <= 1;

	protected override void DoTakeDamage(int dam, bool isCritical, string perpetrator)
	{
		// A hit of 10 against armor 2 plus health 5 is cut to 6, one less than their sum.
		if (dam >= CurrentArmor + CurrentHealth)
			dam = CurrentArmor + CurrentHealth - 1;
		if (dam > 0)
			base.DoTakeDamage(dam, isCritical, perpetrator);
		if (IsDying && !m_isRestoringHealth)
			StartCoroutine(RestoreHealth());
	}

	protected override void FindTarget()
	{
		if (IsDying)
			Target = null;
		else
			base.FindTarget();
	}

	IEnumerator		RestoreHealth()
	{
		// The flag stops a second restore coroutine from starting while one is waiting.
		m_isRestoringHealth = true;
		yield return new WaitForSeconds(m_restoreHealthTime);
		InitHealth();
		m_isRestoringHealth = false;
	}
}
