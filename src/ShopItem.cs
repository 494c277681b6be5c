using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base for shop entries. IsActive is read in Start to enable the buy button; the click listener is
/// always attached, so a button enabled later works.
/// </summary>
public abstract class ShopItem : MonoBehaviour
{
    public Button m_buyButton;
    public Text m_rewardText;

    protected abstract bool IsActive { get; }

    protected virtual void Start()
    {
        MainMenu.SetEnabledButton(m_buyButton, IsActive);
        m_buyButton.onClick.AddListener(OnBuyBtnClicked);
    }

    protected virtual void Update()
    {
    }

    public abstract void OnBuyBtnClicked();
}
