/*
 * Enemy that alternates between appearing and hiding. Show sets the Appear trigger, waits a random
 * time within m_showTime and then starts Hide. Hide clears Visible, sets the Disappear trigger and
 * waits within m_hideTime before showing again. Either step stops the loop once the enemy is dead.
 * Every frame the weapon is aimed at the player. PrepareAttack makes the enemy visible, shows the
 * danger sign for 80/60 s and then sets the Attack trigger, and DoAttack fires the weapon.
 */
using System.Collections;
using UnityEngine;

public class EnemyController_Worm : EnemyController
{
    public Vector2 m_showTime;
    public Vector2 m_hideTime;

    protected override void Start()
    {
        base.Start();
        StartCoroutine(Show(true));
    }

    protected override void Update()
    {
        base.Update();
        // Re-aimed every frame, so the weapon tracks the player rather than the behaviour-graph
        // target.
        m_currentWeapon.GetComponent<BaseWeapon>().Target = GameStats.m_playerController.transform;
    }

    public void DoAttack()
    {
        m_currentWeapon.GetComponent<BaseWeapon>().Attack();
    }

    public void PrepareAttack()
    {
        // Dead worms start no new warning.
        if (!IsDie())
        {
            StartCoroutine(PrepareAttack_Coroutine());
        }
    }

    IEnumerator PrepareAttack_Coroutine()
    {
        Visible = true;
        m_dangerSign.SetActive(true);
        yield return (new WaitForSeconds(80 / 60f));
        m_dangerSign.SetActive(false);
        m_animator.SetTrigger("Attack");
    }

    IEnumerator Show(bool first)
    {
        if (!first)
        {
            // The first appearance keeps the placed position. Later appearances jump to a random
            // spot in the player's current room.
            transform.localPosition = GameStats.m_playerController.BelongingRoom.RandomPositionInRoom(1, 1);
        }

        m_animator.SetTrigger("Appear");
       
        yield return (new WaitForSeconds(Random.Range(m_showTime.x, m_showTime.y)));
        if (!IsDie())
        {
            StartCoroutine(Hide());
        }
    }

    IEnumerator Hide()
    {
        Visible = false;
        m_animator.SetTrigger("Disappear");
       
        yield return (new WaitForSeconds(Random.Range(m_hideTime.x, m_hideTime.y)));  
        if (!IsDie())
        {
            StartCoroutine(Show(false));
        }
    }
}
