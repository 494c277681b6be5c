/*
 * Companion that fires in waves. After a one-second initial delay, each wave attacks a random
 * number of times, m_shootRate seconds apart, then waits a random time within m_waveRate and
 * starts the next wave, until it dies.
 */
using System.Collections.Generic;
using UnityEngine;

public class CompanionRobot : CompanionController
{
	public float	m_shootRate;
	public Vector2Int	m_bulletsPerWave;
	public Vector2		m_waveRate;

	protected override void Start()
	{
		base.Start();
		StartCoroutine(Shoot(true));
	}

	System.Collections.IEnumerator Shoot(bool first)
	{
		if (first)
			yield return new WaitForSeconds(1);
		// The +1 is needed because the integer Random.Range excludes its maximum, so (2, 4) yields
		// 2, 3 or 4 shots.
		int n = Random.Range(m_bulletsPerWave.x, m_bulletsPerWave.y+1);
		while (n > 0 && !IsDie())
		{
			m_currentWeapon.GetComponent<BaseWeapon>().Attack();
			n--;
			yield return new WaitForSeconds(m_shootRate);
		}

		if (!IsDie())
		{
			yield return new WaitForSeconds(Random.Range(m_waveRate.x, m_waveRate.y));
			StartCoroutine(Shoot(false));
		}
	}
}
