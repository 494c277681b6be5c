/*
 * When the obstacle dies, this runs the base death handling, copies m_damage onto the Explosion
 * component of the inherited explosion object, and hands that object to ObjectPoolsManager.Destroy
 * with m_explosionLifetime.
 */
using UnityEngine;

//----------------------------------------------------------------------------------------------
public class ExplosionObstacle : BaseInteractiveObstacle
//----------------------------------------------------------------------------------------------
{
    //--------------
    // Properties
    //--------------
    public int m_damage;
    public float m_explosionLifetime;
    protected override void DoDie(string perpetrator)
    {
        base.DoDie(perpetrator);
        // With no explosion object, dying only runs the base handling.
        if (m_explosionObj)
        {
            Explosion explosion = m_explosionObj.GetComponent<Explosion>();
            explosion.Damage = m_damage;
            ObjectPoolsManager.Destroy(m_explosionPrefab, m_explosionObj, m_explosionLifetime);
        }
    }
}
