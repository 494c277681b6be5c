/*
 * Companion that each frame moves its m_sprite transform to the centre of this object's own
 * SpriteRenderer bounds and copies this object's scale onto it.
 */
using UnityEngine;

public class CompanionHeroIllusion : CompanionController
{
	private SpriteRenderer			m_fakeSprite;

	protected override void Start()
	{
		base.Start();
		m_fakeSprite = GetComponent<SpriteRenderer>();
	}

	protected override void Update()
	{
		base.Update();
		m_sprite.transform.position = m_fakeSprite.bounds.center;
		m_sprite.transform.localScale = transform.localScale;
	}
}
