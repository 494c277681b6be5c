using UnityEngine;

public class ShieldBullet : BaseBullet
{
    // Properties
    public Transform ShieldTarget { get; set; }
    public bool IsGoingBackToHero { get; set; }
    public int BouncingCount { get; set; }
    private ShieldWeaponConfig ShieldConfig { get { return WeaponConfig as ShieldWeaponConfig; } }

    protected override void Start()
    {
        base.Start();
        // The shield is set to survive collisions so it can bounce and come back to the owner.
        IsDestroyAfterCollide = false;
    }

    protected override void Update()
    {
        // go back to player
        if (IsGoingBackToHero)
        {
            // Owner must exist while returning, because its transform is read every frame.
            ShieldTarget = Owner.transform; // set target to player
        }

        // follow the enemy
        if (ShieldTarget)
        {
            // The direction is not normalised here; it is used as it comes.
            MoveDir = ShieldTarget.position - transform.position;
        }

        base.Update();
    }

    protected override void OnTriggerEnter2D(Collider2D collider)
    {
        base.OnTriggerEnter2D(collider);

        // stun enemy
        if (Random.Range(1, 101) <= ShieldConfig.stunChance
        && collider.CompareTag("Enemy")
        )
        {
            BaseActorController ba = collider.GetComponent<BaseActorController>();
            if (ba)
            {
                ba.Stun(2, 0);
            }
        }

        // If go into walls, go back to Hero
        if (s_wallTags.Contains(collider.tag))
        {
            IsGoingBackToHero = true;
        }

        // bouncing mode
        if (!IsGoingBackToHero
        && collider.CompareTag("Enemy")
        && BouncingCount > 0
        )
        {
            // find new target for this bullet
            Transform newTarget = GameStats.m_playerController.BelongingRoom.GetNearestEnemyFrom(collider.gameObject);
            // have another target for this ricochet bullet
            if (newTarget)
            {
                Vector3 enemyPos = newTarget.position;
                MoveDir = enemyPos - transform.position;

                ShieldTarget = newTarget;
                // decrease count
                BouncingCount--;

                // go back to player when no bounce is left
                if (BouncingCount == 0)
                {
                    IsGoingBackToHero = true;
                }
            }
            // no enemy left in the room
            else
            {
                // turn it to going back mode
                IsGoingBackToHero = true;
            }
        }
    }
}
