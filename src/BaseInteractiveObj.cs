using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Something the hero uses by standing in its trigger area and pressing the interact button. While
/// the hero is inside, its name (and gold cost when m_requiredGolds > 0) is shown above it and the
/// interact button replaces the attack button. Interacting charges the cost and calls Interact; a
/// cost of -1 blocks the interaction.
/// </summary>
public class BaseInteractiveObj : MonoBehaviour
{
    /// <summary>
    /// Name of the virtual button the on-screen interact button drives.
    /// </summary>
    public const string INTERACT_BUTTON = "Interact";

    public string m_name;
    public int m_requiredGolds;
    public Vector2 m_messageOffset = new Vector2(0, 1.5f);

    /// <summary>
    /// False once the object has been used; subclasses set it again to make it usable anew.
    /// </summary>
    public bool Enabled { get; set; } = true;

    protected bool m_isHeroInside;

    protected virtual Color MessageColor
    {
        get { return Color.white; }
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
        if (m_isHeroInside && Enabled && CrossPlatformInputManager.GetButtonDown(INTERACT_BUTTON))
        {
            TryInteract();
        }
    }

    /// <summary>
    /// Charges the gold and interacts. Refused (with a message) when the object is blocked, used,
    /// or the hero is short of gold; returns whether the interaction happened.
    /// </summary>
    public bool TryInteract()
    {
        PlayerController hero = GameStats.m_playerController;
        if (!Enabled || m_requiredGolds < 0)
        {
            return false;
        }

        if (m_requiredGolds > 0)
        {
            if (!hero || hero.Golds < m_requiredGolds)
            {
                if (GameStats.m_messageNotifier)
                {
                    GameStats.m_messageNotifier.PushMessage(transform.position, m_messageOffset + Vector2.up * 0.5f,
                        "Not enough gold", MessageNotifier.COLOR_BLOOD);
                }
                return false;
            }
            hero.ChangeGolds(-m_requiredGolds);
        }

        Interact();
        return true;
    }

    /// <summary>
    /// Base interaction ends the object's use: it turns unusable and hides its message and button.
    /// </summary>
    protected virtual void Interact()
    {
        Enabled = false;
        HideInteraction();
        Collider2D area = GetComponent<Collider2D>();
        if (area)
        {
            area.enabled = false;
        }
    }

    protected virtual void DoWhenEnter(Collider2D collision)
    {
        m_isHeroInside = true;
        string message = m_requiredGolds > 0 ? string.Format("{0}\n{1} G", m_name, m_requiredGolds) : m_name;
        if (GameStats.m_messageNotifier)
        {
            GameStats.m_messageNotifier.PushFixedMessage(transform.position, m_messageOffset, message, MessageColor);
        }
        if (GameStats.m_mobileUserInput)
        {
            GameStats.m_mobileUserInput.EnableInteractBtn();
        }
    }

    /// <summary>
    /// The collision may be null when a subclass ends the interaction itself.
    /// </summary>
    protected virtual void DoWhenExit(Collider2D collision)
    {
        HideInteraction();
    }

    private void HideInteraction()
    {
        bool wasInside = m_isHeroInside;
        m_isHeroInside = false;
        if (GameStats.m_messageNotifier)
        {
            GameStats.m_messageNotifier.PopFixedMessage();
        }
        if (wasInside && GameStats.m_mobileUserInput)
        {
            GameStats.m_mobileUserInput.EnableAttackBtn();
        }
    }

    private static bool IsHero(Collider2D collision)
    {
        return collision && GameStats.m_playerController && collision.gameObject == GameStats.m_playerController.gameObject;
    }

    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if (Enabled && IsHero(collision))
        {
            DoWhenEnter(collision);
        }
    }

    protected virtual void OnTriggerExit2D(Collider2D collision)
    {
        if (IsHero(collision))
        {
            DoWhenExit(collision);
        }
    }
}
