/*
 * A pickup first scatters 2–3 units in a random direction and only then becomes collectable. After
 * that, once the player comes within distanceToCollect, it homes in on a point offset from the
 * player. It is collected and destroyed within 0.3 units, and subclasses define what collecting
 * does.
 */
using System.Collections;
using UnityEngine;

public abstract class BasePickup : MonoBehaviour
{
    public PickupConfig m_config;
    public string Source { get; set; }
    
    private bool m_isCollectable;
    private bool m_isFollowingPlayer;
    private static readonly float DISTANCE_EPSILON = 0.3f;

    protected abstract void CollectedPickup();
    
    protected virtual void Start()
    {
        StartCoroutine(Scatter());
    }

    IEnumerator Scatter()
    {
        float dist = Random.Range(2, 3f);
        Vector2 dir = Random.insideUnitCircle.normalized;
        // The duration is distance over speed; 2.5 units at 5 per second takes 0.5 s, and the last
        // frame may overshoot slightly.
        float duration = dist / m_config.moveSpeed1;
        float time = 0;
        while (time <= duration)
        {
            transform.Translate(dir * m_config.moveSpeed1 * Time.deltaTime);
            time += Time.deltaTime;
            yield return null;
        }

        m_isCollectable = true;
    }
    
    protected virtual void Update()
    {
        if (!m_isCollectable)
            return;
        // Pickups home in on this fixed offset from the player's position, not on the player's
        // pivot.
        Vector3 playerPos = GameStats.m_playerController.transform.position + new Vector3(0.199f, 0.725f, 0);
        if (MyUtils.SqrDistance2D(transform.position, playerPos) <= DISTANCE_EPSILON * DISTANCE_EPSILON)
        {
            CollectedPickup();
            Destroy(gameObject);
            return;
        }
        
        if (MyUtils.SqrDistance2D(transform.position, playerPos) <= m_config.distanceToCollect * m_config.distanceToCollect)
        {
            // Once following starts it never turns off, even if the player moves away.
            m_isFollowingPlayer = true;
        }
        if (m_isFollowingPlayer)
        {
            transform.position = Vector2.MoveTowards(transform.position, playerPos, (m_config.moveSpeed2 * Time.deltaTime));
        }
    }
}
