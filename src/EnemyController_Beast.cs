/*
 * Contact enemy that turns off player-facing every frame. When a trigger touches the Player while
 * the weapon's animator is in the attack state, or the weapon has no animator, it pushes the
 * player sideways relative to its own movement.
 */
using UnityEngine;

public class EnemyController_Beast : EnemyController
{
    protected override void Update()
    {
        base.Update();
        IsLookingPlayer = false;
    }

    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        Animator animator = m_currentWeapon.GetComponent<Animator>();
        bool isAnimationAttack =
            animator != null ? animator.GetCurrentAnimatorStateInfo(0).IsName("attack") : true;
        if (isAnimationAttack && collision.CompareTag("Player"))
        {
            DoWhenHitPlayer();
        }
    }

    protected virtual void DoWhenHitPlayer()
    {
        // Push player to bottom
        Vector2 forceVector = new Vector2(MoveDir.y, - MoveDir.x);
        // (y, -x) rotates MoveDir a quarter turn clockwise, so moving along (1,0) pushes the
        // player along (0,-1) with length 2.
        GameStats.m_playerController.AddImpulseForce(forceVector.normalized * 2f);
    }
}
