/*
 * Enemy that turns off player-facing in Awake and, from Start until death, attacks on a timer.
 * Each cycle shows the danger sign and, 80/60 s later, hides it and sets the Attack trigger.
 * Cycles are spaced by a random time within m_emitRate. DoAttack fires the weapon.
 */
using System.Collections;
using UnityEngine;


public class EnemyController_Flower : EnemyController
{
    public Vector2 m_emitRate;

    protected override void Awake()
    {
        base.Awake();

        IsLookingPlayer = false;
    }

    protected override void Start()
    {
        base.Start();
        StartCoroutine(FlowerAttack());
    }

    IEnumerator FlowerAttack()
    {
        while (!IsDie())
        {
            m_dangerSign.SetActive(true);
            // Warnings run as separate coroutines, so an emit interval shorter than 80/60 s (about
            // 1.33 s) lets warnings overlap.
            StartCoroutine(WaitToAttack());
            yield return new WaitForSeconds(Random.Range(m_emitRate.x, m_emitRate.y));
        }
    }

    IEnumerator WaitToAttack()
    {
        yield return (new WaitForSeconds(80 / 60f));
        m_dangerSign.SetActive(false);
        m_animator.SetTrigger("Attack");
    }

    /// <summary>
    /// Fires the weapon directly and is not called from within this class.
    /// </summary>
    public void DoAttack()
    {
        m_currentWeapon.GetComponent<BaseWeapon>().Attack();
    }
}
