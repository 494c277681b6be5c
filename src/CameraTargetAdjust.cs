/*
 * Each frame, while the camera controller follows the player, moves the controller's target
 * transform so the view leads the action. When there is movement input and the player has a
 * target, the target point heads for the midpoint between the player and that target, clamped to a
 * box. Otherwise it shifts along input axes on which the player's velocity is zero, or drifts back
 * to its local origin. Every move goes through MoveTowards, so the point travels at a capped rate
 * instead of snapping.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;


public class CameraTargetAdjust : MonoBehaviour
{
	public CameraController	m_cameraController;

	protected  Vector3		m_targetPosition;

	public float			m_maxDistance = 5;
	public float			m_speed = 1;
	public float			m_farDistance = 5;
	/// <summary>
	/// Width-to-height ratio used to widen the horizontal clamp.
	/// </summary>
	float					m_aspect = 16.0f / 9.0f;

	void Start()
	{
		// The aspect is read from the main camera only when the controller is looked up here; a
		// controller assigned in the inspector keeps the 16:9 default.
		if (!m_cameraController)
		{
			m_cameraController = GetComponent<CameraController>();
			m_aspect = Camera.main.aspect;
		}
	}

	void Update()
	{
		if (m_cameraController.IsTargetPlayer)
			UpdateCameraTarget();
	}

	void UpdateCameraTarget()
	{
		var player = GameStats.m_playerController;
		if (!player)
			return ;
		if (!m_cameraController)
			return ;
		if (!m_cameraController.m_target)
			return ;
			
		Vector2 input = new Vector2(CrossPlatformInputManager.GetAxisRaw("Horizontal"), CrossPlatformInputManager.GetAxisRaw("Vertical"));
		if ((!Mathf.Approximately(input.x, 0.0f) || !Mathf.Approximately(input.y, 0.0f)) && player.Target)
		{
			// Half the vector from player to target, giving the midpoint offset; converting to
			// Vector2 discards z.
			Vector2 dir = (player.Target.transform.position - player.transform.position) / 2;
			
			// With m_maxDistance 5 and aspect 16/9, x is clamped to about 8.89 while y stays
			// within 5.
			float	maxDistance = m_maxDistance * m_aspect;

			if (Mathf.Abs(dir.x) > maxDistance)
				dir.x = Mathf.Sign(dir.x) * maxDistance;
			if (Mathf.Abs(dir.y) > m_maxDistance)
				dir.y = Mathf.Sign(dir.y) * m_maxDistance;
			m_targetPosition = player.transform.position + new Vector3(dir.x, dir.y, 0);
			m_cameraController.m_target.position = Vector3.MoveTowards(m_cameraController.m_target.position, m_targetPosition, Time.deltaTime * m_speed);
		}
		else
		{
			Vector2 dir = new Vector2(0, 0);
			var vel = player.m_rigidbody.velocity;
			vel = player.Velocity;
			if (Mathf.Approximately(vel.x, 0.0f) && !Mathf.Approximately(input.x, 0))
				dir.x = m_farDistance * Mathf.Abs(input.x);
			if (Mathf.Approximately(player.Velocity.y, 0.0f) && !Mathf.Approximately(input.y, 0))
				dir.y = m_farDistance * input.y;
			if (dir.sqrMagnitude > 0)
			{
				m_cameraController.m_target.localPosition = Vector3.MoveTowards(m_cameraController.m_target.localPosition, 
					dir, Time.deltaTime * m_speed);
			}
			else
			{
				// With no lead offset, the target returns to its local origin at twice the normal
				// rate.
				m_cameraController.m_target.localPosition = Vector3.MoveTowards(m_cameraController.m_target.localPosition, 
					Vector3.zero, Time.deltaTime * m_speed * 2);
			}
		}
		// Draws a small cross at the target point in the Scene view for debugging.
		Debug.DrawLine(m_cameraController.m_target.position + Vector3.left, m_cameraController.m_target.position + Vector3.right);
		Debug.DrawLine(m_cameraController.m_target.position + Vector3.up, m_cameraController.m_target.position + Vector3.down);
	}
}
