/*
 * Each frame, centres this camera on the sprite's bounds while keeping its own z. It sets the
 * orthographic size to the larger half-extent so the whole sprite fits.
 */
using UnityEngine;

public class CaptureSpriteCamera : MonoBehaviour
{
	public SpriteRenderer	m_sprite;
	public Camera			m_camera;

	void Start()
	{
	}

	void Update()
	{
		var pos = m_sprite.bounds.center;
		pos.z = transform.position.z;
		transform.position = pos;
		m_camera.orthographicSize = Mathf.Max(m_sprite.bounds.extents.x, m_sprite.bounds.extents.y);
	}
}
