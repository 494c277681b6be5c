/*
 * Shows an end-of-level overlay. On enable it hides the HUD graphics, moves the background to the
 * camera and freezes time. It then either offers randomly drawn powers, one of which is picked by
 * double tap, or counts down m_showTime seconds. Leaving restores the time scale and then either
 * loads the living room scene when the tutorial is not completed, or restores the HUD and moves on
 * to the next level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndLevelPanel : MonoBehaviour
{
    public GameObject[] m_huds;
    public float m_showTime;
    public Transform m_background;
    public GameObject m_selectPowerPanel;
    public GameObject m_noSelectPowerPanel;
    public Text m_textPowerDesc;
    public DoubleTapButton[] m_powerButtons;
    private bool m_hasToSelectPower = false;
    /// <summary>
    /// Starts at float.MaxValue so the countdown cannot expire before OnEnable sets it from
    /// m_showTime.
    /// </summary>
    private float m_remainTime = float.MaxValue;
    private BuffConfig[] m_buffsList;

    // Start is called before the first frame update
    void Start()
    {

    }

    void OnEnable()
    {
        ShowPanel();
        if(m_hasToSelectPower)
        {
            m_selectPowerPanel.SetActive(true);
            m_noSelectPowerPanel.SetActive(false);
            m_buffsList = GameStats.m_buffsManager.m_buffsConfig.buffs;
            // Must come after m_buffsList is assigned, since RandomPower reads it.
            RandomPower();
            foreach (DoubleTapButton button in m_powerButtons) button.SetSelected(false);
            m_textPowerDesc.text = "Please select a power";
        }
        else
        {
            m_selectPowerPanel.SetActive(false);
            m_noSelectPowerPanel.SetActive(true);
        }
        m_remainTime = m_showTime;
    }

    // Update is called once per frame
    void Update()
    {
        if(!m_hasToSelectPower)
        {
            // Unscaled time is used because ShowPanel sets Time.timeScale to 0, which stops scaled
            // delta time; with m_showTime 3 the panel hides after about 3 real seconds.
            m_remainTime -= Time.unscaledDeltaTime;
            if (m_remainTime < 0)
                HidePanel();
        }
    }

    public void PowerButtonClicked(int id)
    {
        foreach (DoubleTapButton button in m_powerButtons) button.SetSelected(false);
        // id is used directly as an index into m_buffsList.
        m_textPowerDesc.text = m_buffsList[id].desc;
    }

    public void PowerButtonDoubleClicked(int id)
    {
        GameStats.m_buffsManager.ActiveBuff(id);
        HidePanel();
    }

    private void SetHUDVisible(GameObject hud, bool visible)
    {
        // Only Image and Text components are disabled, so the HUD objects stay active; by default
        // GetComponentsInChildren skips inactive children.
        Image[] images = hud.GetComponentsInChildren<Image>();
        foreach (Image image in images)
            image.enabled = visible;

        Text[] texts = hud.GetComponentsInChildren<Text>();
        foreach (Text text in texts)
            text.enabled = visible;
    }

    private void ShowPanel()
    {
        foreach (GameObject hud in m_huds)
            SetHUDVisible(hud, false);

        // Copies the camera's x and y and forces z to 0 so the background sits in the current
        // view.
        Vector3 p = GameStats.m_mainCamera.position;
        p.z = 0;
        m_background.position = p;

        // Pauses gameplay while the panel is up; HidePanel sets it back to 1 before either exit
        // path.
        Time.timeScale = 0.0f;
    }

    private void HidePanel()
    {
        Time.timeScale = 1.0f;

        if(!MainMenu.IsCompletedTutorial())
        {
            SceneManager.LoadScene(SceneIDsDefine.SCENE_ID_LIVING_ROOM);
        }
        else
        {
            foreach (GameObject hud in m_huds)
                SetHUDVisible(hud, true);

            GameStats.m_inGameMenu.OnBtnNextLvlClicked();
        }
    }

    private void RandomPower()
    {
        List<int> randomedList = new List<int>();
        // Pool of every buff index, so each button draws a distinct one.
        for(int i = 0; i < m_buffsList.Length; i ++)
        {
            randomedList.Add(i);
        }

        foreach (DoubleTapButton button in m_powerButtons)
        {
            // The int overload of Random.Range excludes the upper bound; with 5 buffs and 3
            // buttons, draws come from 5, then 4, then 3 remaining indices. Requires at least as
            // many buffs as buttons.
            int randomID = Random.Range(0, randomedList.Count);
            button.PowerID = randomedList[randomID];
            button.SetImage(m_buffsList[randomedList[randomID]].avatar);
            randomedList.RemoveAt(randomID);
        }
    }
}
