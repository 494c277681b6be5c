using System.Collections;
using UnityEngine;

/// <summary>
/// Base of every character (hero, enemies, companions, breakable obstacles): health and armor,
/// damage and death, knockback, speed effectors (freeze, stun, shock), movement from Velocity,
/// facing and the animator's parameters.
/// </summary>
public class BaseActorController : MonoBehaviour
{
    public CharacterConfig m_config;
    public GameObject m_currentWeapon;
    public Animator m_animator;
    public SpriteRenderer m_sprite;
    public Rigidbody2D m_rigidbody;

    public Transform Target { get; set; }
    public Vector2 Velocity { get; set; }
    /// <summary>
    /// Setting a non-zero direction also remembers it in PrevMoveDir.
    /// </summary>
    public Vector2 MoveDir
    {
        get { return m_moveDir; }
        set
        {
            m_moveDir = value;
            if (value != Vector2.zero)
            {
                PrevMoveDir = value.normalized;
            }
        }
    }
    public Vector2 PrevMoveDir { get; protected set; } = Vector2.right;
    /// <summary>
    /// Towards the target when there is one, otherwise the last move direction.
    /// </summary>
    public Vector2 AimDir { get; protected set; } = Vector2.right;
    public int CurrentHealth { get; set; }
    public int CurrentArmor { get; set; }
    public float LastAttackTime { get; set; } = float.MinValue;
    public bool Visible { get; set; } = true;
    public RoomController BelongingRoom { get; set; }

    /// <summary>
    /// Speed factors, one per SpeedEffectorType; the actor moves at their product (0 stops it).
    /// </summary>
    public float[] SpeedEffectorFlags { get; private set; }

    /// <summary>
    /// Set by items (e.g. the shadow); MakeUnhurtable adds a timed protection on top of it.
    /// </summary>
    public bool IsUnhurtable
    {
        get { return m_isUnhurtable || Time.time < m_unhurtableEndTime; }
        set { m_isUnhurtable = value; }
    }

    private float SpeedFactor
    {
        get
        {
            float factor = 1f;
            foreach (float flag in SpeedEffectorFlags)
            {
                factor *= flag;
            }
            return factor;
        }
    }

    private Vector2 m_moveDir;
    [System.NonSerialized] private bool m_isDie;
    private bool m_isUnhurtable;
    private float m_unhurtableEndTime;
    private float m_knockBackEndTime;
    private float[] m_effectorEndTimes;
    private bool m_animHasSpeed;
    private bool m_animHasHurt;
    private bool m_animHasDie;

    protected virtual void Awake()
    {
        SpeedEffectorFlags = new float[(int)SpeedEffectorType.NTypes];
        m_effectorEndTimes = new float[(int)SpeedEffectorType.NTypes];
        for (int i = 0; i < SpeedEffectorFlags.Length; i++)
        {
            SpeedEffectorFlags[i] = 1f;
        }

        if (!m_animator)
        {
            m_animator = GetComponent<Animator>();
        }
        if (!m_sprite)
        {
            m_sprite = GetComponent<SpriteRenderer>();
        }
        if (!m_rigidbody)
        {
            m_rigidbody = GetComponent<Rigidbody2D>();
        }
    }

    protected virtual void Start()
    {
        if (m_animator)
        {
            m_animHasSpeed = MyUtils.AnimatorHasParam(m_animator, "Speed");
            m_animHasHurt = MyUtils.AnimatorHasParam(m_animator, "Hurt");
            m_animHasDie = MyUtils.AnimatorHasParam(m_animator, "Die");
        }
    }

    protected virtual void Update()
    {
        UpdateSpeedEffectors();

        if (Target)
        {
            Vector2 toTarget = Target.position - transform.position;
            if (toTarget != Vector2.zero)
            {
                AimDir = toTarget.normalized;
            }
        }
        else
        {
            AimDir = PrevMoveDir;
        }

        if (!IsDie())
        {
            UpdateFaceDirection();
        }
        UpdateAnimator();
    }

    protected virtual void FixedUpdate()
    {
        // A dead or knocked back body keeps the velocity forces gave it.
        if (!m_rigidbody || IsDie() || Time.time < m_knockBackEndTime)
        {
            return;
        }
        m_rigidbody.velocity = Velocity * SpeedFactor;
    }

    /// <summary>
    /// Timed effectors go back to neutral (1) when their time is up.
    /// </summary>
    void UpdateSpeedEffectors()
    {
        for (int i = 0; i < m_effectorEndTimes.Length; i++)
        {
            if (m_effectorEndTimes[i] > 0 && Time.time >= m_effectorEndTimes[i])
            {
                m_effectorEndTimes[i] = 0;
                SpeedEffectorFlags[i] = 1f;
            }
        }
    }

    void SetSpeedEffector(SpeedEffectorType type, float time, float amount)
    {
        int i = (int)type;
        SpeedEffectorFlags[i] = Mathf.Min(SpeedEffectorFlags[i], amount);
        m_effectorEndTimes[i] = Mathf.Max(m_effectorEndTimes[i], Time.time + time);
    }

    /// <summary>
    /// Faces right for a positive x and left for a negative one by the sign of the x scale;
    /// weapons and bullets read the facing from lossyScale.x.
    /// </summary>
    public void SetFaceDirection(float dirX)
    {
        if (dirX == 0)
        {
            return;
        }
        Vector3 scale = transform.localScale;
        scale.x = Mathf.Abs(scale.x) * (dirX > 0 ? 1 : -1);
        transform.localScale = scale;
    }

    protected virtual void UpdateFaceDirection()
    {
        if (Target)
        {
            SetFaceDirection(Target.position.x - transform.position.x);
        }
        else
        {
            SetFaceDirection(MoveDir.x);
        }
    }

    protected virtual void UpdateAnimator()
    {
        if (m_animator && m_animHasSpeed)
        {
            m_animator.SetFloat("Speed", IsDie() ? 0 : Velocity.magnitude * SpeedFactor);
        }
    }

    public bool IsDie()
    {
        return m_isDie;
    }

    public void TakeDamage(int dam, bool isCritical, string perpetrator)
    {
        if (IsDie() || IsUnhurtable || dam <= 0)
        {
            return;
        }
        DoTakeDamage(dam, isCritical, perpetrator);
        if (CurrentHealth <= 0)
        {
            Die(perpetrator);
        }
    }

    /// <summary>
    /// Armor takes the damage first, the rest comes off health.
    /// </summary>
    protected virtual void DoTakeDamage(int dam, bool isCritical, string perpetrator)
    {
        int absorbed = Mathf.Min(CurrentArmor, dam);
        CurrentArmor -= absorbed;
        CurrentHealth = Mathf.Max(0, CurrentHealth - (dam - absorbed));

        if (m_config && m_config.getHurtSound && GameStats.m_soundManager)
        {
            GameStats.m_soundManager.PlayOneShot(m_config.getHurtSound);
        }
        if (m_animHasHurt)
        {
            m_animator.SetTrigger("Hurt");
        }
        if (GameStats.m_messageNotifier)
        {
            float height = m_config ? m_config.height : 1f;
            GameStats.m_messageNotifier.PushMessage(transform.position, new Vector2(0, height), dam.ToString(),
                isCritical ? MessageNotifier.COLOR_CRITICAL : MessageNotifier.COLOR_BLOOD);
        }
    }

    /// <summary>
    /// Runs DoDie once, whatever calls come after.
    /// </summary>
    public void Die(string perpetrator)
    {
        if (m_isDie)
        {
            return;
        }
        m_isDie = true;
        Velocity = Vector2.zero;

        if (m_config && m_config.dieSound && GameStats.m_soundManager)
        {
            GameStats.m_soundManager.PlayOneShot(m_config.dieSound);
        }
        if (m_animHasDie)
        {
            m_animator.SetTrigger("Die");
        }
        DoDie(perpetrator);
    }

    /// <summary>
    /// A breakable object stops blocking; without a "Die" animation it is removed.
    /// </summary>
    protected virtual void DoDie(string perpetrator)
    {
        foreach (Collider2D col in GetComponents<Collider2D>())
        {
            col.enabled = false;
        }
        if (!m_animHasDie)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Pushes the body; the config's knockbackAffect is a percentage (100 = as given, 0 = immune).
    /// Velocity is not applied until the time is over.
    /// </summary>
    public void KnockBack(Vector2 force, float time)
    {
        if (!m_rigidbody || IsDie())
        {
            return;
        }
        float affect = m_config ? m_config.knockbackAffect / 100f : 1f;
        if (affect <= 0)
        {
            return;
        }
        m_rigidbody.velocity = Vector2.zero;
        m_rigidbody.AddForce(force * affect, ForceMode2D.Impulse);
        m_knockBackEndTime = Mathf.Max(m_knockBackEndTime, Time.time + time * affect);
    }

    /// <summary>
    /// amount is the speed left while frozen: 0 stops the actor, 0.5 halves its speed.
    /// </summary>
    public void Freeze(float time, float amount)
    {
        SetSpeedEffector(SpeedEffectorType.Freeze, time, amount);
    }

    public void Stun(float time, float amount)
    {
        SetSpeedEffector(SpeedEffectorType.Stun, time, amount);
    }

    public void ElectricShock(float time, float amount)
    {
        SetSpeedEffector(SpeedEffectorType.ElectricShock, time, amount);
    }

    public IEnumerator MakeUnhurtable(float time)
    {
        m_unhurtableEndTime = Mathf.Max(m_unhurtableEndTime, Time.time + time);
        yield return new WaitForSeconds(time);
    }

    public virtual void Attack()
    {
        LastAttackTime = Time.timeSinceLevelLoad;
    }

    public virtual void EndAttack()
    {
    }
}
