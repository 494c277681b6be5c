using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Menu of the living room. Each hero stands in the room with its own PlayerController and a
/// ChooseHeroBtn; choosing an owned hero makes it the controlled player, locked heroes cannot be
/// chosen. The door starts the run with the chosen hero, the shopkeeper opens the shop over the
/// room, and the locked chest is unlocked with gems.
/// </summary>
public class ChooseHeroMenu : MonoBehaviour
{
    public const float PANEL_TRANSITION_ANIM_TIME = 0.5f;

    public enum GUIButtonType
    {
        EarnGolds
    }

    public enum GUIPanelType
    {
        TutOverlayChooseHero,
        TutOverlayPlayPress
    }

    [System.Serializable]
    public class GUIButton
    {
        public GUIButtonType type;
        public Button go;
    }

    [System.Serializable]
    public class GUIPanel
    {
        public GUIPanelType type;
        public GameObject go;
    }

    public GameConstantsConfig m_gameConstants;
    public HeroesListConfig m_heroesList;
    public GUIButton[] m_buttons;
    public GUIPanel[] m_panels;

    private PlayerController m_chosenHero;
    private int m_chosenHeroId = 0;
    private bool m_isStartingGame = false;

    void Awake()
    {
        GameStats.m_chooseHeroMenu = this;
        GameConstantsConfig.Instance = m_gameConstants;
    }

    void Start()
    {
        SetActiveButtonObject(GUIButtonType.EarnGolds, false);
        foreach (GUIPanel panel in m_panels)
        {
            panel.go.SetActive(false);
        }

        // The hero played last is chosen again; a locked one falls back to the first hero.
        ChooseHeroBtn[] heroButtons = FindObjectsOfType<ChooseHeroBtn>();
        int heroId = IsHeroUnlocked(HeroesManager.s_heroId) ? HeroesManager.s_heroId : 0;
        foreach (ChooseHeroBtn btn in heroButtons)
        {
            if (btn.m_id == heroId)
            {
                btn.OnChooseHero();
            }
        }

        if (!MainMenu.IsCompletedTutorial())
        {
            SetPanelEnabled(GUIPanelType.TutOverlayChooseHero, true);
        }
    }

    /// <summary>
    /// A hero is owned when its stored level is 0 or more; free heroes count as level 0 until a
    /// level is stored.
    /// </summary>
    public bool IsHeroUnlocked(int heroId)
    {
        if (heroId < 0 || heroId >= m_heroesList.heroList.Length)
        {
            return false;
        }
        HeroConfig config = m_heroesList.heroList[heroId];
        int defaultLevel = config.purchaseType == HeroPurchaseType.Free ? 0 : -1;
        return PlayerPrefs.GetInt(GameStorage.HeroLevelKey(heroId), defaultLevel) >= 0;
    }

    /// <summary>
    /// Makes the hero of the controller the one played. A locked hero is only shown in the info
    /// panel, and the hero chosen before stays chosen.
    /// </summary>
    public void ChooseHero(PlayerController controller)
    {
        int heroId = controller.HeroId;
        HeroConfig config = m_heroesList.heroList[heroId];
        bool unlocked = IsHeroUnlocked(heroId);

        if (GameStats.m_heroInfoPanel)
        {
            string status = unlocked ? "Owned" : (config.purchaseType == HeroPurchaseType.Gems
                ? string.Format("Locked - {0} gems", config.gemsPrice) : "Locked");
            GameStats.m_heroInfoPanel.Show(new string[] { config.heroName, status });
        }

        if (!unlocked)
        {
            PushMessage(controller.transform.position, config.heroName + " is locked", MessageNotifier.COLOR_BLOOD);
            // The hero chosen before stays chosen; a controller shared by all the buttons gets its
            // hero back.
            HeroesManager.s_heroId = m_chosenHeroId;
            if (m_chosenHero == controller)
            {
                controller.HeroId = m_chosenHeroId;
            }
            return;
        }

        m_chosenHero = controller;
        m_chosenHeroId = heroId;
        HeroesManager.s_heroId = heroId;
        GameStats.m_playerController = controller;

        // The camera follows the new hero.
        if (GameStats.m_mainCamera)
        {
            CameraController cameraController = GameStats.m_mainCamera.GetComponent<CameraController>();
            if (cameraController)
            {
                cameraController.ResetNonPlayerTarget();
            }
        }
    }

    public void OpenShop()
    {
        // The shop is loaded once, over the living room; ShopMenu unloads it.
        if (GameStats.m_shopMenu)
        {
            return;
        }
        SceneManager.LoadScene(SceneIDsDefine.SCENE_ID_SHOP, LoadSceneMode.Additive);
    }

    public void SetActiveButtonObject(GUIButtonType type, bool active)
    {
        foreach (GUIButton guiBtn in m_buttons)
        {
            if (guiBtn.type == type)
            {
                guiBtn.go.gameObject.SetActive(active);
            }
        }
    }

    /// <summary>
    /// Shows a panel at once; hiding plays its FadeOut (if it has an Animator) and deactivates it
    /// after PANEL_TRANSITION_ANIM_TIME.
    /// </summary>
    public void SetPanelEnabled(GUIPanelType type, bool enabled)
    {
        foreach (GUIPanel panel in m_panels)
        {
            if (panel.type != type)
            {
                continue;
            }

            if (enabled)
            {
                panel.go.SetActive(true);
            }
            else if (panel.go.activeSelf)
            {
                Animator anim = panel.go.GetComponent<Animator>();
                if (anim)
                {
                    anim.SetTrigger("FadeOut");
                    StartCoroutine(WaitToDisablePanel(panel.go));
                }
                else
                {
                    panel.go.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Starts the run with the chosen hero, who takes life slot 0, once the door's transition is
    /// over.
    /// </summary>
    public void StartGame()
    {
        if (m_isStartingGame)
        {
            return;
        }
        m_isStartingGame = true;

        HeroesManager.s_heroId = m_chosenHeroId;
        PlayerPrefs.SetInt(GameStorage.HeroLivesSlotKey(0), HeroesManager.s_heroId);
        // Loot taken in the living room (its chest) goes into the run, as between levels.
        if (GameStats.m_playerController)
        {
            GameStats.m_playerController.SaveLootItems();
        }
        SetPanelEnabled(GUIPanelType.TutOverlayPlayPress, false);
        StartCoroutine(WaitToLoadGameplay());
    }

    /// <summary>
    /// Unlocks the living-room chest for unlockLivingRoomChestCost gems, if there are enough.
    /// </summary>
    public void UnlockChest()
    {
        int cost = m_gameConstants.unlockLivingRoomChestCost;
        Vector3 pos = GameStats.m_playerController ? GameStats.m_playerController.transform.position : transform.position;
        if (ResourceModel.Instance.GetGem() < cost)
        {
            PushMessage(pos, string.Format("Need {0} gems to unlock", cost), MessageNotifier.COLOR_BLOOD);
            return;
        }

        ResourceModel.Instance.AddGem("unlock_living_room_chest", -cost);
        PlayerPrefs.SetInt(GameStorage.KEY_UNLOCKED_LIVING_ROOM_CHEST, 1);
        PlayerPrefs.Save();
        PushMessage(pos, "Chest unlocked", MessageNotifier.COLOR_GOLD);
    }

    /// <summary>
    /// The EarnGolds button shown after a rewarded ad: the reward goes to the golds of the next
    /// run, and time runs again.
    /// </summary>
    public void OnBtnEarnGolds_Clicked()
    {
        SetActiveButtonObject(GUIButtonType.EarnGolds, false);
        Time.timeScale = 1;
        int reward = m_gameConstants.watchAdInLivingRoomReward;
        PlayerPrefs.SetInt(GameStorage.KEY_GOLDS, PlayerPrefs.GetInt(GameStorage.KEY_GOLDS) + reward);
        Vector3 pos = GameStats.m_playerController ? GameStats.m_playerController.transform.position : transform.position;
        PushMessage(pos, string.Format("+{0} golds", reward), MessageNotifier.COLOR_GOLD);
    }

    private void PushMessage(Vector3 pos, string message, Color color)
    {
        if (GameStats.m_messageNotifier)
        {
            GameStats.m_messageNotifier.PushMessage(pos, new Vector2(0, 2), message, color);
        }
    }

    private IEnumerator WaitToDisablePanel(GameObject panel)
    {
        yield return new WaitForSecondsRealtime(PANEL_TRANSITION_ANIM_TIME);
        panel.SetActive(false);
    }

    private IEnumerator WaitToLoadGameplay()
    {
        yield return new WaitForSecondsRealtime(PANEL_TRANSITION_ANIM_TIME);
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneIDsDefine.SCENE_ID_GAMEPLAY);
    }
}
