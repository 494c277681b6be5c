using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Each attack creates a new beam from beamPrefab and casts it from the tip. The beam aims at
/// Target raised by 0.5 units, or along the tip's facing. A coroutine ends that same beam after
/// m_beamTime seconds.
/// </summary>
public class PlasmaWeapon : BaseWeapon
{
    public Transform m_tip;
    public float m_beamTime;

    /// <summary>
    /// Holds only the latest beam; each timer keeps its own reference instead.
    /// </summary>
    private LaserBeam m_beam;
    public LaserWeaponConfig LaserConfig { get { return CurrentConfig as LaserWeaponConfig; } }

    protected override void DoAttack()
    {
        base.DoAttack();

        // The beam is parented under the map generator when one exists, otherwise it goes to the
        // scene root.
        Transform mapGeneratorTransform = GameStats.m_mapGenerator ? GameStats.m_mapGenerator.transform : null;
        GameObject laserGO = Instantiate(LaserConfig.beamPrefab, mapGeneratorTransform);
        m_beam = laserGO.GetComponent<LaserBeam>();

        //Calculate beam direction      
        Vector3 dirToTarget = m_tip.right;
        Vector3 scale = m_tip.lossyScale;
        // A mirrored tip faces left, so the direction is reversed.
        if (scale.x < 0) dirToTarget = -dirToTarget;
        if (Target)
        {
            // A target replaces the facing direction.
            dirToTarget = (Target.position + new Vector3(0, 0.5f, 0) - m_tip.position);
        }

        m_beam.Owner = m_owner;
        m_beam.LaserConfig = LaserConfig;
        m_beam.MaxLifeTime = 1;
        m_beam.CastLaser(m_tip.position, dirToTarget);

        // Each timer ends its own beam, even if another attack came in meanwhile.
        StartCoroutine(WaitToKillBeam(m_beam));
    }

    private IEnumerator WaitToKillBeam(LaserBeam beam)
    {
        yield return new WaitForSeconds(m_beamTime);

        //Kill beam
        beam.EndLaser();
    }
}
