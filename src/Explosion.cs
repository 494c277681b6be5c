/*
 * Deals staggered area damage. Enabling the object arms it, and the next Update starts a coroutine
 * that damages actors in the circle ring by ring, nearest first, while the camera shakes and the
 * sound plays once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Explosion : MonoBehaviour
{
	public int Damage { get; set; }

	public float m_explosiveRadius;

	public LayerMask m_victimsMask;

	public List<string> EnemyTags { get; set; }

	public AudioClip m_explodeSound;

	private bool m_needExplode = false;

	public float m_cameraShakeAmount = 0.2f;

	public float m_cameraShakeDuration = 0.0015f;

	// Use this for initialization
	void OnEnable()
	{
		m_needExplode = true;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (m_needExplode)
		{
			StartCoroutine(CauseDamageAround());
			GameStats.m_cameraShake.ShakeCamera(m_cameraShakeAmount, m_cameraShakeDuration);
			GameStats.m_soundManager.PlayOneShot(m_explodeSound);
			m_needExplode = false;
		}

	}

	IEnumerator CauseDamageAround()
	{
		Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position, m_explosiveRadius, m_victimsMask);

		//Assume 1 cell = 1 Meter
		List<BaseActorController>[] sortedActors = new List<BaseActorController>[Mathf.CeilToInt(m_explosiveRadius) + 3];
		// One bucket per whole metre of distance. The three spare slots cover actors whose
		// transform lies outside the radius while their collider overlaps; for example, radius 2.5
		// gives six buckets.
		for (int i = 0; i < sortedActors.Length; i++)
		{
			sortedActors[i] = new List<BaseActorController>();
		}

		Vector3 explodePos = transform.position;

		foreach (Collider2D hit in hits)
		{
			// A null EnemyTags list lets every collider in the mask through.
			if (EnemyTags == null || EnemyTags.Contains(hit.tag))
			{
				BaseActorController actor = hit.GetComponent<BaseActorController>();
				if (actor != null)
				{
					Vector2 monsterPos = actor.transform.position;

					float dst = Vector2.Distance(explodePos, monsterPos);

					List<BaseActorController> actors = sortedActors[Mathf.FloorToInt(dst)];
					actors.Add(actor);
				}
			}
		}

		for (int i = 0; i < sortedActors.Length; i++)
		{
			// Each bucket waits 0.05 s first, so bucket i is hit after (i+1)×0.05 s, and the check
			// below skips actors destroyed in the meantime.
			yield return new WaitForSeconds(0.05f);

			foreach(BaseActorController actor in sortedActors[i])
			{
				if (actor)
				{
					actor.TakeDamage(Damage, false, "Explosion");
				}
			} 
		}
	}

	void OnDrawGizmosSelected()
	{
		MyUtils.DrawGizmos_Circle(transform.position, m_explosiveRadius, 40, Color.yellow);
	}
}
