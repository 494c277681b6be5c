/*
 * Fires lightning bolts taken from an object pool. Each attack finds one first target: the shared
 * Target, or else the first visible Destructable object hit by a fan of raycasts around the tip's
 * facing. A bolt runs from the tip to that target, and an Enemy target also sends bolts to nearby
 * enemies. In Emission mode every extra bolt starts at the first target, and in Chain mode each
 * starts at the previous one. The bolts are then shown together or one after another, and finally
 * go back to the pool. While the weapon exists, the player's SightDistance is set to the weapon's
 * range.
 */
using DigitalRuby.LightningBolt;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LightningWeapon : RangingWeapon
{
    //Inspector properties
    public LayerMask m_obstacleMask;

    //Getters/Setters
    private LightningWeaponConfig LightningConfig { get { return RangingConfig as LightningWeaponConfig; } }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        ObjectPoolsManager.DestroyAll(RangingConfig.bulletPrefab);

        // Undoes the limit that Start set from this weapon's range.
        GameStats.m_playerController.SightDistance = float.MaxValue;
    }

    // Start is called before the first frame update
    protected override void Start()
    {
        base.Start();

        GameStats.m_playerController.SightDistance = LightningConfig.range;
    }

    protected override void DoAttack()
    {
        Transform closestTarget = FindTarget();
        // The capacity is the first bolt plus up to attackCount extra bolts.
        List<GameObject> bolts = new List<GameObject>(LightningConfig.attackCount + 1);

        // With no target no bolt is made, no sound plays, and the list stays empty.
        if (closestTarget)
        {
            CreateBolt(m_tip.gameObject, closestTarget.gameObject, m_tip, bolts);

            GameObject prevAttackTarget = closestTarget.gameObject;
            // Only an Enemy-tagged first target spreads; a Destructable found by raycast gets a
            // single bolt.
            if (closestTarget.CompareTag("Enemy"))
            {
                List<Transform> allTargets = GameStats.m_playerController.BelongingRoom.GetNearestEnemiesFrom(closestTarget.gameObject, LightningConfig.attackCount, LightningConfig.range);
                foreach (Transform target in allTargets)
                {
                    GameObject startBolt = null;
                    // Example with first target A and extra targets B, C: Emission makes A→B and
                    // A→C, while Chain makes A→B and B→C.
                    if (LightningConfig.mode == LightningWeaponMode.Emission) startBolt = closestTarget.gameObject;
                    else startBolt = prevAttackTarget;

                    CreateBolt(startBolt, target.gameObject, null, bolts);
                    prevAttackTarget = target.gameObject;
                }
            }
        }

        //Show all bolts
        if (LightningConfig.mode == LightningWeaponMode.Emission || bolts.Count == 1)
        {
            // In Emission mode, or in Chain mode with only one bolt, all bolts appear at once and
            // go back to the pool after lightningLife seconds.
            foreach (GameObject bolt in bolts)
            {
                bolt.SetActive(true);
            }

            StartCoroutine(WaitToDestroyLightning(LightningConfig.lightningLife, bolts));
        }
        // This condition excludes the one above, so only one display coroutine runs; in Chain mode
        // with zero bolts, neither runs.
        if (LightningConfig.mode == LightningWeaponMode.Chain && bolts.Count > 1)
        {
            StartCoroutine(ShowBoltByBolt(bolts));
        }

        //Play sound
        if (closestTarget) GameStats.m_soundManager.PlayOneShot(CurrentConfig.attackSound);
    }

    private void OnDrawGizmos()
    {
        // A cloned weapon draws no gizmos.
        if (m_isClonedWeapon) return;

        //Draw attack range
        MyUtils.DrawGizmos_Circle(m_tip.position, LightningConfig.range, 40, Color.yellow);
        //Draw ray to check if enemy is in view
        Vector3 dir = m_tip.right;
        // A negative x scale means the tip is mirrored to face left, so the ray direction is
        // reversed.
        if (m_tip.lossyScale.x < 0) dir = -dir;
        // Draws 12 lines at ±5° to ±30° in 5° steps, which are the side rays FindTarget casts; the
        // centre ray is not drawn.
        for (int angle = 1; angle < 7; angle++)
        {
            //Draw one line at each side
            Gizmos.DrawLine(m_tip.position, m_tip.position + Quaternion.AngleAxis(angle * 5, Vector3.forward) * dir * LightningConfig.range);
            Gizmos.DrawLine(m_tip.position, m_tip.position + Quaternion.AngleAxis(-angle * 5, Vector3.forward) * dir * LightningConfig.range);
        }
    }

    #region PRIVATE MEMBERS
    /// <summary>
    /// Only prepares the bolt: it stays inactive until DoAttack's display code activates it.
    /// </summary>
    private void CreateBolt(GameObject start, GameObject end, Transform tip, List<GameObject> bolts)
    {
        GameObject bolt = ObjectPoolsManager.Instantiate(RangingConfig.bulletPrefab);
        LightningBolt lightningBolt = bolt.GetComponent<LightningBolt>();

        lightningBolt.Owner = m_owner;
        lightningBolt.WeaponConfig = LightningConfig;
        lightningBolt.SetEndPoints(start, end);

        bolts.Add(bolt);
    }

    private Transform FindTarget()
    {
        // A clone copies the target of the player's current weapon, so both aim at the same
        // object.
        if (m_isClonedWeapon)
        {
            Target = GameStats.m_playerController.m_currentWeapon.GetComponent<BaseWeapon>().Target;
        }

        if (!Target)
        {
            Vector3 dir = m_tip.right;
            Vector3 scale = m_tip.lossyScale;
            if (scale.x < 0) dir = -dir;

            // Casts from transform.position rather than from the tip, limited to range and to
            // m_obstacleMask layers. A hit counts only if it is tagged Destructable and its point
            // is in camera view.
            RaycastHit2D targetHit = Physics2D.Raycast(transform.position, dir, LightningConfig.range, m_obstacleMask);
            if (!targetHit || !targetHit.collider.CompareTag("Destructable") || !MyUtils.IsInCameraView(targetHit.point, Vector2.zero))
            {
                // Search order is centre, +5°, −5°, +10°, −10° and so on up to ±30°, and the first
                // accepted hit wins. For example, iAngle 3 tests +15° and then −15°.
                for (int iAngle = 1; iAngle < 7; iAngle++)
                {
                    //Check one line at each side
                    targetHit = Physics2D.Raycast(transform.position, Quaternion.AngleAxis(iAngle * 5, Vector3.forward) * dir, LightningConfig.range, m_obstacleMask);
                    if (targetHit && targetHit.collider.CompareTag("Destructable") && MyUtils.IsInCameraView(targetHit.point, Vector2.zero)) break;

                    targetHit = Physics2D.Raycast(transform.position, Quaternion.AngleAxis(-iAngle * 5, Vector3.forward) * dir, LightningConfig.range, m_obstacleMask);
                    if (targetHit && targetHit.collider.CompareTag("Destructable") && MyUtils.IsInCameraView(targetHit.point, Vector2.zero)) break;
                }
            }

            // Checked again because the loop can end with a rejected hit at −30°.
            if (targetHit && targetHit.collider.CompareTag("Destructable") && MyUtils.IsInCameraView(targetHit.point, Vector2.zero))
            {
                return targetHit.transform;
            }

            return null;
        }
        else
        {
            return Target;
        }
    }

    /// <summary>
    /// Each bolt shows for lightningLife while the previous one is hidden. With 3 bolts and 0.2 s,
    /// the bolts appear at 0, 0.2 and 0.4 s, and all are released after the last one's 0.2 s.
    /// </summary>
    private IEnumerator ShowBoltByBolt(List<GameObject> bolts)
    {
        GameObject prevBolt = null;
        foreach (GameObject bolt in bolts)
        {
            bolt.SetActive(true);
            if (prevBolt)
            {
                prevBolt.SetActive(false);
            }

            prevBolt = bolt;

            yield return new WaitForSeconds(LightningConfig.lightningLife);
        }

        StartCoroutine(WaitToDestroyLightning(0, bolts));
    }

    private IEnumerator WaitToDestroyLightning(float time, List<GameObject> bolts)
    {
        yield return new WaitForSeconds(time);

        foreach (GameObject bolt in bolts)
        {
            bolt.SetActive(false);
            // The line is reset before the bolt is handed back to the pool.
            bolt.GetComponent<LightningBolt>().ResetBoltLine();

            ObjectPoolsManager.Destroy(RangingConfig.bulletPrefab, bolt, 0);
        }
    }
    #endregion
}
