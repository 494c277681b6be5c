using NodeCanvas.Framework;
using UnityEngine;

public class EnemyStateAttack_Beast : EnemyStateAttack
{
    public BBParameter<float> m_chargeTime;

    protected float m_chargeRemainTime = float.MaxValue; // beast cần thời gian charge

    /// <summary>
    /// After the dash, the beast waits m_chargeTime, or range over speed when that is zero or less.
    /// </summary>
    protected override bool AfterChargePlayer()
    {
        m_chargeRemainTime = m_chargeTime.value > 0f ? m_chargeTime.value : m_attackRange.value / m_attackMoveSpeed.value; ;

        return false;
    }

    protected override void OnUpdate()
    {
        // m_chargeRemainTime stays at MaxValue until the dash ends, so this countdown only starts
        // afterwards.
        base.OnUpdate();

        // countdown to charging
        m_chargeRemainTime -= Time.deltaTime;
        if (m_chargeRemainTime <= 0f)
        {
            m_chargeRemainTime = float.MaxValue;
            agent.EndAttack();
            EndAction();
        }
    }
}
