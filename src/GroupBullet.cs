using UnityEngine;

public class GroupBullet : BaseBullet
{
    protected override void Start()
    {
        base.Start();

        // get number of bullets for this group
        int numberPolygon = Random.Range(m_numberPolygon.x, m_numberPolygon.y + 1);
        int numberBulletsEdge = Random.Range(m_numberBulletsEdge.x, m_numberBulletsEdge.y + 1);

        // distance from center to furthest bullet, 
        // for example: 3 bullets on each edge, so furthest distance is 2 * bulletsDistance   
        float maxDistance = m_bulletsDistance * (numberBulletsEdge - 1);

        // angle between two vertices of the polygon
        float angle = 2 * Mathf.PI / numberPolygon;
        // Each edge runs from the previous vertex to the next one, so the first edge starts at
        // angle 0 and the last edge ends back at angle 0 (2π).
        Vector3 leftPoint = new Vector3(maxDistance, 0, 0);

        for (int polygon = 1; polygon <= numberPolygon; polygon++)
        {
            float vertexAngle = polygon * angle;
            Vector3 endPoint = new Vector3(Mathf.Cos(vertexAngle) * maxDistance, Mathf.Sin(vertexAngle) * maxDistance, 0);

            // spawn the bullets along this edge
            for (int bullet = 0; bullet < numberBulletsEdge; bullet++)
            {
                GameObject go = Instantiate(m_bullet, transform);
                BaseBullet bl = go.GetComponent<BaseBullet>();

                // With one bullet per edge, t stays 0 so only the edge start points are used and
                // the divide by zero is avoided.
                float t = numberBulletsEdge > 1 ? (float)bullet / (numberBulletsEdge - 1) : 0f;
                go.transform.localPosition = Vector3.Lerp(leftPoint, endPoint, t);

                bl.IsDestroyAfterCollide = true;
                bl.WeaponConfig = WeaponConfig;
                // Zero move direction keeps the children still relative to this group object, so
                // they travel with the parent.
                bl.MoveDir = Vector3.zero;
            }
            leftPoint = endPoint;
        }
    }

    /// <summary>
    /// Children destroy themselves on collision; once none remain the empty group object is removed
    /// too.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        // kill the prefab if no child
        if (transform.childCount == 0)
        {
            Destroy(gameObject);
        }
    }


    public GameObject m_bullet;

    // number polygon for group
    public Vector2Int m_numberPolygon;
    public Vector2Int m_numberBulletsEdge;
    public float m_bulletsDistance;
}
