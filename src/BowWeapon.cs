/*
 * Implements a charge-and-release bow. Starting an attack shows a power bar and runs a coroutine
 * that raises a charge level over time. Ending the attack stops that coroutine, adds up the
 * matching extra damages in a copy of the bow's config, and fires bullets with that copy. The
 * coroutine, Update (which mirrors the level into the bar) and the release all share m_chargeID.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BowWeapon : RangingWeapon
{
   private BowWeaponConfig BowConfig
   {
        get
        {
            return RangingConfig as BowWeaponConfig;
        }
   }

   public GameObject m_powerBarPrefab;
   BowPowerBar m_powerBar;

   int m_chargeID;
   Coroutine m_chargeCoroutine;

   /// <summary>
   /// Removes a power bar that is still on screen if the bow is destroyed mid-charge.
   /// </summary>
   protected override void OnDestroy()
   {
       base.OnDestroy();
       if (m_powerBar)
       {
           Destroy((m_powerBar.gameObject));
           m_powerBar = null;
       }
   }

   protected override void Start()
   {
       base.Start();
       IsRotateByMoveDir = false;

   }

   /// <summary>
   /// Resets the charge to zero, creates a bar only on a weapon that is not a clone, starts aiming
   /// and launches the charge loop.
   /// </summary>
   protected override bool DoBeforeAttack()
   {
        base.DoBeforeAttack();
        IsRotateByMoveDir = true;
        m_chargeID = 0;
        if (!m_isClonedWeapon)
        {
            m_powerBar = Instantiate(m_powerBarPrefab).GetComponent<BowPowerBar>();
            m_powerBar.m_power = 0;
            m_powerBar.Bower = m_owner.transform;
            m_powerBar.SetMaxPower(BowConfig.extraDamages.Length);

            m_powerBar.UpdateBar();
        }

       
        m_animator.SetTrigger("Aim");
        RotateWeapon();
        m_chargeCoroutine = StartCoroutine(IncreaseExtraDam());

        return false;
   }

   public override bool Attack()
   {
       return false;
   }
   
   protected override bool DoEndAttack()
   {
        base.DoEndAttack();
        // Charging stops with the release, or this loop would count beside the next charge's.
        StopCoroutine(m_chargeCoroutine);

        if (!m_isClonedWeapon)
        {
            Destroy((m_powerBar.gameObject));
            m_powerBar = null;
        }

        // Sums the first m_chargeID entries. With extraDamages {2,3,5} and charge level 2,
        // extraDamage is 5, knockback rises by 2.5 and knockbackTime by 0.05.
        int extraDamage = 0;
        for (int i = 0; i < m_chargeID; i++)
        {
            extraDamage += BowConfig.extraDamages[i];
        }

        // Works on a copy, so the charged values are not written into BowConfig itself.
        BowWeaponConfig clonedConfig = Instantiate(BowConfig);
        clonedConfig.damage = BowConfig.damage + extraDamage;
        clonedConfig.criticalDamage = BowConfig.criticalDamage + extraDamage;
        clonedConfig.knockback = BowConfig.knockback + m_chargeID * 1.25f;
        clonedConfig.knockbackTime = BowConfig.knockbackTime + m_chargeID * 0.025f;

        SpawnBullets(clonedConfig);

        m_animator.SetTrigger("Attack");

        StartCoroutine(WaitToIdle());
        GameStats.m_soundManager.PlayOneShot(CurrentConfig.attackSound);

        return true;
   } 

   /// <summary>
   /// After half a second, turns off move-direction rotation unless a new attack has begun
   /// meanwhile.
   /// </summary>
   IEnumerator WaitToIdle()
   {
       yield return new WaitForSeconds(0.5f);
       if (!IsAttacking)
       {
           IsRotateByMoveDir = false;
       }
   }


   protected override void Update()
   {
        base.Update();

        if (m_powerBar)
        {
            m_powerBar.m_power = m_chargeID;
        }
   }

   /// <summary>
   /// Each step waits chargeTime divided by the number of extra damages, so full charge takes
   /// chargeTime. For example, chargeTime 1.5 with three entries adds a level every 0.5 seconds,
   /// clamped at 3.
   /// </summary>
   IEnumerator IncreaseExtraDam()
   {
        int maxChargeTimes = BowConfig.extraDamages.Length;

        while (IsAttacking)
        {
            yield return new WaitForSeconds(BowConfig.chargeTime / maxChargeTimes);
            m_chargeID++;
            m_chargeID = Mathf.Clamp(m_chargeID, 0, maxChargeTimes);
        }

   }
   
}
