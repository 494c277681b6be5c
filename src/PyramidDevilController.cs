/*
 * A boss whose per-state attack and spawn rates come from m_stateInfos. Two coroutines attack and
 * summon children at those rates until it dies. It turns berserk at half health. The first lethal
 * hit instead leaves 1 HP, switches to the Devil state and starts a dying period in which damage
 * and actions are ignored. It then revives at a quarter of max health.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PyramidDevilStateInfo
{
    public PyramidDevilState state;
    public float attackRate;
    public GameObject[] childPrefabs;
    public float childrenSpawnRate;
    public int childrenNumber;
}

public class PyramidDevilController : EnemyController
{
    public float m_dyingTime;

    public Color m_devilColor;
    public Color m_dyingColor;
    public List<PyramidDevilStateInfo> m_stateInfos = new List<PyramidDevilStateInfo>();
    public bool IsDying { get; set; }
    public PyramidDevilState State { get; set; }

    
    public PyramidDevilStateInfo CurrentStateInfo
    {
        get
        {
            // The first matching entry wins; a state with no entry yields null.
            return m_stateInfos.Find(x => x.state == State);
        }
    }
    
    protected override void Awake()
    {
        base.Awake();
        
        IsLookingPlayer = false;
    }

    protected override void Start()
    {
        base.Start();

        StartCoroutine(Attack_Coroutine());
        StartCoroutine(SpawnChildren_Coroutine());
    }

    protected override void Update()
    {
        base.Update();

        // Integer division: a maxHealth of 101 gives a threshold of 50.
        if (State == PyramidDevilState.Normal && CurrentHealth <= _EnemyConfig.maxHealth / 2)
        {
            State = PyramidDevilState.Berserk;
        }
    }

    protected override void DoTakeDamage(int dam, bool isCritical, string perpetrator)
    {
        // All damage is ignored during the dying period.
        if (IsDying)
            return;
        if (State != PyramidDevilState.Devil && dam >= CurrentHealth)
        {
            // Example: health 30 taking 40 damage takes 29 instead, leaving 1.
            dam = CurrentHealth - 1;
            State = PyramidDevilState.Devil;
            IsDying = true;
            m_sprite.color = m_dyingColor;
            StartCoroutine(WaitToRevive());
        }
        base.DoTakeDamage(dam, isCritical, perpetrator);
    }

    IEnumerator WaitToRevive()
    {
        yield return new WaitForSeconds(m_dyingTime);
        m_sprite.color = m_devilColor;
        IsDying = false;
        // Revives at a quarter of max health with integer division, so 200 gives 50.
        CurrentHealth = _EnemyConfig.maxHealth / 4;
    }

    IEnumerator Attack_Coroutine()
    {
        while (!IsDie())
        {
            // The rate is read again on every loop, so a state change takes effect on the next
            // wait.
            yield return new WaitForSeconds(CurrentStateInfo.attackRate);
            if (!IsDying)
            {
                m_currentWeapon.GetComponent<BaseWeapon>().Attack();
            }
        }
    }

    IEnumerator SpawnChildren_Coroutine()
    {
        while (!IsDie())
        {
            yield return new WaitForSeconds(CurrentStateInfo.childrenSpawnRate);
            // Children spawn only while the room counts at most one enemy.
            if (!IsDying && BelongingRoom.NEnemies <= 1)
            {
                List<GameObject> children = new List<GameObject>(CurrentStateInfo.childrenNumber);
                for (int i = 0; i < CurrentStateInfo.childrenNumber; i++)
                {
                    // Each child is a random prefab picked with repetition.
                    int index = UnityEngine.Random.Range(0, CurrentStateInfo.childPrefabs.Length);
                    children.Add(CurrentStateInfo.childPrefabs[index]);
                }

                BelongingRoom.SpawnEnemies(children, true);
            }
        }
    }
}
