/*
 * Beast that splits on death. Generations 0 and 1 clone themselves NChildren times before the base
 * death runs. Each clone sits at the parent's position with 0.7 times its scale, gets private
 * halved copies of the enemy and weapon configs and 1.5 times the blackboard speeds, and is
 * knocked back, made unhurtable and frozen briefly before joining the parent's room. The trigger
 * also damages actors whose tag the weapon config lists, and gives the player two seconds of
 * unhurtability after a hit.
 */
using UnityEngine;

public class EnemyController_Bug : EnemyController_Beast
{
    public int NChildren { get; set; } = 2;
    public int NGeneration { get; set; }

    protected override void DoDie(string perpetrator)
    {
        // With the default NChildren of 2, one bug leads to at most 2 children and 4
        // grandchildren.
        if (NGeneration < 2)
        {
            // Cloning runs before base.DoDie, which hides the weapon and shows the ghost, so the
            // copies are taken from the living state.
            Clone();
        }
        base.DoDie(perpetrator);
    }

    protected virtual void Clone()
    {
        for (int i = 0; i < NChildren; i++)
        {
            // Copies the whole object under the same parent. The lines below then override its
            // generation, transform, room, configs, speeds and weapon config.
            GameObject obj = Instantiate(gameObject, transform.parent);
            EnemyController_Bug child = obj.GetComponent<EnemyController_Bug>();

            // Child properties
            child.NGeneration = NGeneration + 1;
            // Uses the parent's y scale uniformly, so a parent at 1 gives children at 0.7 and
            // grandchildren at 0.49.
            float parentScale = transform.localScale.y;
            obj.transform.localPosition = transform.localPosition;
            obj.transform.localScale = Vector3.one * parentScale * 0.7f;
            child.BelongingRoom = BelongingRoom;

            // Copies the parent's m_config, which is itself already halved for a clone, so health
            // compounds: 30 becomes 15 and then 7 or 7.5 depending on the field's type. This is
            // set before the child's Start reads maxHealth into CurrentHealth.
            EnemyConfig config = Instantiate<CharacterConfig>(m_config) as EnemyConfig;
            config.maxHealth = config.maxHealth / 2;
            config.knockbackAffect = 133;
            child.m_config = config;

            // NodeCanvas variables
            NodeCanvas.Framework.Blackboard blackboard = child.GetComponent<NodeCanvas.Framework.Blackboard>();
            // Scales the clone's own blackboard speeds, so 2 becomes 3.
            NodeCanvas.Framework.Variable<float> moveSpeed = blackboard.variables["moveSpeed"] as NodeCanvas.Framework.Variable<float>;
            NodeCanvas.Framework.Variable<float> attackMoveSpeed = blackboard.variables["attackMoveSpeed"] as NodeCanvas.Framework.Variable<float>;
            moveSpeed.value *= 1.5f;
            attackMoveSpeed.value *= 1.5f;

            MeleeWeapon weapon = child.GetComponentInChildren<MeleeWeapon>();
            MeleeWeaponConfig weaponConfig = Instantiate(weapon.CurrentConfig) as MeleeWeaponConfig;
            // Max(1, …) keeps damage at least 1, so a damage of 1 stays 1 rather than dropping
            // below it.
            weaponConfig.damage = Mathf.Max(1, weaponConfig.damage / 2);
            weaponConfig.criticalDamage = Mathf.Max(1, weaponConfig.criticalDamage / 2);
            weapon.m_config = weaponConfig;

            // Immediately knockback and freeze child after spawning
            float unhurt = 0.5f;
            // Random knockback of up to length 10 for 0.3 s, then 0.5 s unhurt and a 0.375 s
            // freeze, so the freeze ends before the unhurt window. The unhurt coroutine runs on
            // the parent, which stays alive for two more seconds.
            child.KnockBack(Random.insideUnitCircle * 10f, 0.3f);
            StartCoroutine(child.MakeUnhurtable(unhurt));
            child.Freeze(unhurt * 0.75f, 0f);

            // Registers the child with the room that the parent came from.
            BelongingRoom.AddEnemy(obj);
        }   
    }

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        // The base contact push runs first, then the direct weapon damage below.
        base.OnTriggerEnter2D(collision);

        WeaponConfig weaponCfg = m_currentWeapon.GetComponent<BaseWeapon>().CurrentConfig;
        if (weaponCfg.enemiesTags.Contains(collision.tag))
        {
            BaseActorController hitObj = collision.GetComponent<BaseActorController>();
            if (!hitObj)
            {
                // Falls back to the collider's parent object when the actor component sits one
                // level up.
                hitObj = collision.transform.parent.GetComponent<BaseActorController>();
            }
            if(hitObj)
            {
                // damage
                hitObj.TakeDamage(weaponCfg.damage, false, m_config.characterName);
                // stop 2f for player
                if (hitObj.CompareTag("Player"))
                {
                    // A player hit gives two seconds of unhurtability, started as a coroutine on
                    // the bug.
                    StartCoroutine(hitObj.MakeUnhurtable(2f));
                }
                // spawn attack effect
                if (weaponCfg.attackEffect)
                {
                    Instantiate(weaponCfg.attackEffect, transform.position, Quaternion.identity, GameStats.m_mapGenerator.transform);
                }
            }
        }
    }
}
