using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base for shop entries. IsActive is read once in Start to decide whether the click listener is
/// attached at all.
/// </summary>
public abstract class ShopItem : MonoBehaviour
{
    public Button m_buyButton;
    public Text m_rewardText;

    protected abstract bool IsActive { get; }

    protected virtual void Start()
    {
        MainMenu.SetEnabledButton(m_buyButton, IsActive);
        // If IsActive is false at Start, no listener is ever added, even if the button is enabled
        // later.
        if (IsActive) {
            m_buyButton.onClick.AddListener(OnBuyBtnClicked);
        }
    }

    protected virtual void Update()
    {
    }

    public abstract void OnBuyBtnClicked();
}
