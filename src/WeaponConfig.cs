/*
 * Base weapon asset with damage, critical, mana, rate, knockback, effect, target tag and sound
 * settings. CalculateCritical rolls each attack's damage.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "WeaponConfig", menuName = "Game Configs/Weapon/WeaponConfig", order = 1)]
public class WeaponConfig : ScriptableObject
{
    public int   criticalChance;
    public int   damage;
    public int   criticalDamage;
    
    public int   manaCost;

    public float attackRate;

    public float knockback;
    public float knockbackTime;

    public GameObject attackEffect;
    public float attackEffectOffset;
    public bool dontScaleAttackEffect;
    
    public List<string> enemiesTags;

    public AudioClip attackSound;

    public void CalculateCritical(out bool isCrit, out int dam)
    {
        // The integer maximum is exclusive, so rng runs 1..100.
        int rng = Random.Range(1, 101);
        // criticalChance is a percentage: 25 crits on a quarter of rolls, 0 never, 100 or more
        // always.
        if (rng <= criticalChance)
        {
            isCrit = true;
            // A critical replaces the base damage instead of adding to it.
            dam   = criticalDamage;
        }
        else
        {
            isCrit = false;
            dam   = damage;
        }
    }
}
