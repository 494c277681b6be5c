/*
 * Toggles a settings panel on the pause screen by firing animator triggers, and registers itself
 * in GameStats on Awake so other code can reach it. m_settingsBtnStatus records whether TransIn
 * (1) or TransOut (0) was sent last, so each button press sends the other trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PausePanel : MonoBehaviour
{
    int m_settingsBtnStatus = 0; //0 - hidden, 1 - show

    public enum GUIAnimatorType
    {
        SettingsPanel
    }
    [System.Serializable]
    public class GUIAnimator
    {
        public GUIAnimatorType type;
        public Animator go;
    }
    /// <summary>
    /// Assigned in the inspector; SetTriggerAnimator fires the trigger on every entry whose type
    /// matches, so duplicate entries all animate.
    /// </summary>
    public GUIAnimator[] m_animators;


    void Awake()
    {
        GameStats.m_pausePanel = this;
    }

    //Use this for initialization
    void Start()
    {

    }

    //Update is called once per frame
    void Update()
    {

    }

    public void OnBtnSettingsClicked()
    {
        if (m_settingsBtnStatus == 0)
        {
            SetTriggerAnimator(GUIAnimatorType.SettingsPanel, "TransIn");
            m_settingsBtnStatus = 1;
        }
        else
        {
            SetTriggerAnimator(GUIAnimatorType.SettingsPanel, "TransOut");
            m_settingsBtnStatus = 0;
        }
    }

    public void SetTriggerAnimator(GUIAnimatorType type, string triggerName)
    {
        foreach (GUIAnimator animator in m_animators)
        {
            if (animator.type == type)
            {
                animator.go.SetTrigger(triggerName);
            }
        }
    }

    /// <summary>
    /// Acts only when the panel is open, so no second TransOut is sent to a panel that is already
    /// closed.
    /// </summary>
    public void TransOutSettingsPanel()
    {
        if (m_settingsBtnStatus == 1)
        {
            SetTriggerAnimator(GUIAnimatorType.SettingsPanel, "TransOut");
            m_settingsBtnStatus = 0;
        }
    }
}
