/*
 * Moves a cloud sideways only while it is inside the camera view. On each re-entry into view it
 * rolls a new speed and heads toward the player's x position.
 */
using UnityEngine;

public class CloudController : MonoBehaviour
{
    public Vector2 m_speedLimit;

    private float m_speed;
    private Vector2 m_spriteSz;
    private float m_dir;
    private bool m_prevInCam = true;

    void Start()
    {
        var spriteRdr = GetComponent<SpriteRenderer>();
        // Read before the random scale below is applied, so the visibility check uses the unscaled
        // size.
        m_spriteSz = spriteRdr.bounds.size;

        float scale = Random.Range(0.5f, 1f);
        transform.localScale = new Vector3(scale, scale, 1f);

        m_speed = Random.Range(m_speedLimit.x, m_speedLimit.y);
        // Random.Range(0, 2) yields 0 or 1, mapped to -1 or +1.
        m_dir = Random.Range(0, 2) * 2 - 1;
    }

    void Update()
    {
        bool inCam = MyUtils.IsInCameraView(transform.position, m_spriteSz);
        if(inCam)
        {
            // m_prevInCam starts true, so a cloud visible on its first frame keeps the direction
            // rolled in Start.
            if (!m_prevInCam)
            {
                var pos = transform.position;
                // A cloud left of the player drifts right, otherwise left.
                if(pos.x < GameStats.m_playerController.transform.position.x)
                {
                    m_speed = Random.Range(m_speedLimit.x, m_speedLimit.y);
                    m_dir = 1f;
                }
                else
                {
                    m_speed = Random.Range(m_speedLimit.x, m_speedLimit.y);
                    m_dir = -1f;
                }
            }
        
            transform.Translate(new Vector3(m_speed * m_dir * Time.deltaTime, 0,0));
        }

        m_prevInCam = inCam;
    }
}
