/*
 * Fills the death screen each time it is enabled. It shows the stored gem count and the configured
 * revival cost, and it enables one revive option: the card button when the revival doll is
 * unlocked, otherwise the gems button. Texts and buttons are looked up by enum type in arrays
 * assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerDiePanel : MonoBehaviour
{
    public enum GUITextType
    {
        Gems, RevivalCost,
    }
    [System.Serializable]
    public class GUIText
    {
        public GUITextType type;
        public Text go;
    }
    public GUIText[] m_HUDTexts;

    public enum GUIButtonType
    {
        GemsRevive, CardRevive
    }
    [System.Serializable]
    public class GUIButton
    {
        public GUIButtonType type;
        public Button go;
    }
    public GUIButton[] m_HUDButtons;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        int gems = PlayerPrefs.GetInt(GameStorage.KEY_GEMS, 0);
        // Missing keys read as 0, so a new player sees 0 gems and the doll counts as locked.
        int unlockedRevivalDoll = PlayerPrefs.GetInt(GameStorage.KEY_UNLOCKED_REVIVAL_DOLL);

        SetText(GUITextType.Gems, gems.ToString());
        SetText(GUITextType.RevivalCost, GameConstantsConfig.Instance.reviveCost.ToString());

        // Only the stored value 1 means unlocked; any other value shows the gems revive button.
        if (unlockedRevivalDoll == 1)
        {
            SetEnabledButton(GUIButtonType.CardRevive, true);
            SetEnabledButton(GUIButtonType.GemsRevive, false);
        }
        else
        {
            SetEnabledButton(GUIButtonType.CardRevive, false);
            SetEnabledButton(GUIButtonType.GemsRevive, true);
        }
    }

    public void SetText(GUITextType type, string text)
    {
        foreach (GUIText guiText in m_HUDTexts)
        {
            if (guiText.type == type)
            {
                guiText.go.text = text;
            }
        }
    }

    public void SetEnabledButton(GUIButtonType type, bool enabled)
    {

        foreach (GUIButton guiButton in m_HUDButtons)
        {
            if (guiButton.type == type)
            {
                // Hides the whole button object rather than making it non-interactable; every
                // entry matching the type is affected.
                guiButton.go.gameObject.SetActive(enabled);
            }
        }
    }
}
