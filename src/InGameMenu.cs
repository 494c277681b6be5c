/*
 * Drives the in-game HUD, popups and tutorial prompts. Inspector-filled arrays pair enum keys with
 * UI objects; the setters walk an array and update every entry whose key matches, and they do
 * nothing when none match. Awake registers the menu in GameStats, and Start hides the untagged
 * panels and, for players without a completed tutorial, begins the Move-then-Attack prompt chain.
 * Button handlers manage Time.timeScale, write level progress and revive status to PlayerPrefs,
 * and open or close one popup at a time through m_popup, which EnablePanel sets and DisablePanel
 * clears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InGameMenu : MonoBehaviour
{
    public InGameMenu()
    {
    }

    /// <summary>
    /// Unity serializes enum fields as integers, so inserting or reordering members here shifts the
    /// types already assigned in the inspector arrays.
    /// </summary>
    public enum GUIPanelType
    {
        EndLevel,
        PlayerDie,
        GameOver,
        Pause,
        ClearedRoom,
        IntroBoss
    }

    public enum GUITutPanelType
    {
        Move,
        Attack,
        Intro,
        Use
    }

    /// <summary>
    /// Inspector entry binding a popup panel type to its GameObject; GetIGMPanel uses the first
    /// entry with a matching type.
    /// </summary>
    [System.Serializable]
    public class GUIPanel
    {
        public GUIPanelType type;
        public GameObject go;
    }

    [System.Serializable]
    public class GUITutPanel
    {
        public GUITutPanelType type;
        public GameObject go;
    }

    public enum GUIAnimatorType
    {
        HUD
    }

    [System.Serializable]
    public class GUIAnimator
    {
        public GUIAnimatorType type;
        public Animator go;
    }

    public enum GUIPropertyBarType
    {
        Health,
        Mana
    }
    [System.Serializable]
    public class GUIPropertyBar
    {
        public GUIPropertyBarType type;
        public PropertyBar go;
    }

    public enum GUIButtonType
    {
        EarnGolds
    }

    [System.Serializable]
    public class GUIButton
    {
        public GUIButtonType type;
        public Button go;
    }

    public enum GUITextType
    {
        WeaponMana,
        Golds,
        MapLevelID,
        Lives,
        WeaponLevel,
        InformMessage,
        WatchAdsReward
    }
    [System.Serializable]
    public class GUIText
    {
        public GUITextType type;
        public Text go;
    }

    public enum GUIImageType
    {
        WeaponAvatar,
        BossIntroBanner,
        BossIntroName,
        BossIntroAvatar,
        HeroAvatar
    }
    [System.Serializable]
    public class GUIImage
    {
        public GUIImageType type;
        public Image go;
    }

    public enum GUISliderType
    {
        BossHealth,
        Armor,
        ArmorBackground,
        ComboBar
    }
    [System.Serializable]
    public class GUISlider
    {
        public GUISliderType type;
        public Slider go;
    }

    [System.Serializable]
    public class IntroBossAssets
    {
        public Sprite banner;
        public Sprite name;
        public Sprite avatar;
    }


    public GUIPanel[] m_IGMPanels;
    public GUITutPanel[] m_tutPanels;
    public GUIAnimator[] m_animators;
    public GUIPropertyBar[] m_HUDProperties;
    public GUIButton[] m_buttons;
    public GUIText[] m_HUDTexts;
    public GUIImage[] m_HUDImages;
    public GUISlider[] m_HUDSliders;
    public IntroBossAssets[] m_introBossAssets;
    /// <summary>
    /// x is the narrowest and y the widest bar width that SetPropertyBarWidth maps onto.
    /// </summary>
    public Vector2 m_propBarWidthLimit;
    public GameConstantsConfig m_gameConstants;

    /// <summary>
    /// The popup that EnablePanel opened last; opening another replaces it, so DisablePanel closes
    /// only the most recent one.
    /// </summary>
    private GameObject m_popup;
    private void Awake()
    {
        // Done in Awake so the menu and constants are registered before any Start method runs and
        // looks them up.
        GameStats.m_inGameMenu = this;
        GameConstantsConfig.Instance = m_gameConstants;
    }

    // Use this for initialization
    void Start()
    {
        foreach (var panel in m_IGMPanels)
        {
            // Tagged panels stay active and are left to their Animator; every other panel starts
            // hidden.
            if (panel.go.CompareTag("AnimatedUIPanel"))
            {
                panel.go.SetActive(true);
            }
            else
            {
                panel.go.SetActive(false);
            }
        }
        if (!MainMenu.IsCompletedTutorial())
        {
            StartCoroutine(WaitToShowMoveTut());
        }

        // Shows the watch-ad reward as the configured gold amount with a G suffix, for example
        // "50G".
        SetText(GUITextType.WatchAdsReward, string.Format("{0}G", GameConstantsConfig.Instance.watchAdInIngameShopReward));
    }

    IEnumerator WaitToShowMoveTut()
    {
        // WaitForSeconds counts scaled time, so this delay only passes while the game is not
        // paused.
        yield return new WaitForSeconds(1.0f);
        SetTutPanelEnabled(GUITutPanelType.Move, true);
    }

    IEnumerator WaitToShowAttackTut()
    {
        yield return new WaitForSeconds(1.5f);
        SetTutPanelEnabled(GUITutPanelType.Attack, true);
    }

    void Revive()
    {
        // The popup is closed before the map generator revives the player.
        DisablePanel();
        GameStats.m_mapGenerator.RevivePlayer();
    }

    //Buttons handle
    public void OnBtnNextLvlClicked()
    {
        DisablePanel();
        // Both indices come from PlayerPrefs and default to 0 when unset.
        int mapIndex = PlayerPrefs.GetInt(GameStorage.KEY_CURRENT_MAP);
        int numMaps = GameStats.m_mapGenerator.m_configGameDesigner.mapsConfig.Length;
        int numLvlSum = GameStats.m_mapGenerator.m_configGameDesigner.mapsConfig[mapIndex].levelsConfig.Length;
        int levelIdx = PlayerPrefs.GetInt(GameStorage.KEY_CURRENT_LEVEL);

        // Past the last level of a map, play moves to level 0 of the next map. For example, with 5
        // levels, index 4 goes to map+1, level 0. Past the last map the game is won, as Portal
        // shows it.
        if (levelIdx == numLvlSum - 1)
        {
            if (mapIndex == numMaps - 1)
            {
                GameOverPanel.s_isWinGame = true;
                EnablePanel(GUIPanelType.GameOver);
                return;
            }
            mapIndex++;
            levelIdx = 0;
        }
        else
        {
            levelIdx++;
        }

        // Position, hero stats, loot, weapon level and lives are all written before LoadNewLevel
        // runs; the game-won branch returns before any of these writes.
        PlayerPrefs.SetInt(GameStorage.KEY_CURRENT_MAP, mapIndex);
        PlayerPrefs.SetInt(GameStorage.KEY_CURRENT_LEVEL, levelIdx);

        PlayerPrefs.SetInt(GameStorage.KEY_HERO_HEALTH, GameStats.m_playerController.CurrentHealth);
        PlayerPrefs.SetInt(GameStorage.KEY_HERO_ARMOR, GameStats.m_playerController.CurrentArmor);
        PlayerPrefs.SetInt(GameStorage.KEY_HERO_MANA, GameStats.m_playerController.CurrentMana);
        PlayerPrefs.SetInt(GameStorage.KEY_GOLDS, GameStats.m_playerController.Golds);
        GameStats.m_playerController.SaveLootItems();

        PlayerPrefs.SetInt(GameStorage.KEY_WEAPON_LEVEL, GameStats.m_playerController.m_currentWeapon.GetComponent<BaseWeapon>().WeaponLevel);

        GameStats.m_heroManager.SaveLives();

        GameStats.m_mapGenerator.LoadNewLevel(false);
    }

    public void OnBtnExitClicked() {
        EnablePanel(GUIPanelType.GameOver);
    }

    public void OnBtnUseCardToReviveClicked()
    {
        Revive();

        // Revive status 1 is shared by card and gem revives, and 2 marks an ad revive.
        PlayerPrefs.SetInt(GameStorage.KEY_SESSION_REVIVE_STATUS, 1);
    }

    public void OnBtnWatchAdsToReviveClicked()
    {
        PlayerPrefs.SetInt(GameStorage.KEY_SESSION_REVIVE_STATUS, 2);
        Revive();
    }

    public void OnBtnPayToReviveClicked()
    {
        var gems = PlayerPrefs.GetInt(GameStorage.KEY_GEMS, 0);
        var reviveCost = GameConstantsConfig.Instance.reviveCost;
        // With too few gems nothing happens; for example 3 gems against a cost of 5 leaves the
        // popup open and the balance unchanged.
        if (gems >= reviveCost)
        {
            TrackingManager.TrackRevive("Use Gems.");

            Revive();

            gems -= reviveCost;

            PlayerPrefs.SetInt(GameStorage.KEY_GEMS, gems);
            PlayerPrefs.SetInt(GameStorage.KEY_SESSION_REVIVE_STATUS, 1);
        }
    }

    public void OnBtnMenuClicked()
    {
        // Time.timeScale is global and survives scene loads, so it is reset before leaving a
        // possibly paused game.
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneIDsDefine.SCENE_ID_SPLASH_SCREEN);
    }

    public void OnBtnResumeClicked()
    {
        Time.timeScale = 1;
        DisablePanel();
        GameStats.m_pausePanel.TransOutSettingsPanel();
    }
    public void OnBtnPauseClicked()
    {
        // Pausing stops scaled time only; coroutines that wait in real time still advance.
        Time.timeScale = 0;
        EnablePanel(GUIPanelType.Pause);
    }

    public void OnTutBtnClicked_Move()
    {
        SetTutPanelEnabled(GUITutPanelType.Move, false);
        StartCoroutine(WaitToShowAttackTut());
    }

    public void OnTutBtnClicked_Attack()
    {
        SetTutPanelEnabled(GUITutPanelType.Attack, false);
    }

    public void OnTutBtnClicked_Intro()
    {
        SetTutPanelEnabled(GUITutPanelType.Intro, false);
        // Closing the intro prompt hands the camera back to its normal target.
        GameStats.m_mainCamera.GetComponent<CameraController>().ResetNonPlayerTarget();
    }

    public void OnTutBtnClicked_Use()
    {
        SetTutPanelEnabled(GUITutPanelType.Use, false);
    }

    public void OnBtnEarnGolds_Clicked() {
        SetActiveButtonObject(GUIButtonType.EarnGolds, false);
        // Unpauses as well, since the shop popup offering this reward may have stopped time.
        Time.timeScale = 1;
        GameStats.m_playerController.ChangeGolds(GameConstantsConfig.Instance.watchAdInIngameShopReward);
    }

    /// <summary>
    /// Returns the first matching image, or null when none has that type.
    /// </summary>
    public Image GetImage(GUIImageType type)
    {
        foreach (var image in m_HUDImages)
        {
            if (image.type == type)
            {
                return image.go;
            }
        }
        return null;
    }

    GameObject GetIGMPanel(GUIPanelType type)
    {
        foreach (var panel in m_IGMPanels)
        {
            if (panel.type == type)
            {
                return panel.go;
            }
        }

        return null;
    }

    /// <summary>
    /// Shows a panel for the length of its Animator's current state, or 2 seconds without an
    /// Animator, counting in real time so it also ends while paused. With isPauseTime, time is
    /// stopped while the panel shows and set back to 1 afterwards, not to its earlier value.
    /// </summary>
    public IEnumerator ShowPanel(GUIPanelType type, bool isPauseTime = false)
    {
        GameObject panel = GetIGMPanel(type);
        panel.SetActive(true);
        
        if (isPauseTime)
            Time.timeScale = 0;

        var anim = panel.GetComponent<Animator>();
        var time = 2.0f;
        if (anim)
        {
            time = anim.GetCurrentAnimatorStateInfo(0).length;
        }

        yield return new WaitForSecondsRealtime(time);

        panel.SetActive(false);

        if (isPauseTime)
            Time.timeScale = 1;

    }

    public void EnablePanel(GUIPanelType type)
    {
        // Expects a panel of this type in m_IGMPanels. Animated panels receive TransIn together
        // with the HUD animator; others are simply activated.
        m_popup = GetIGMPanel(type);
        var anim = m_popup.GetComponent<Animator>();
        if (anim)
        {
            anim.SetTrigger("TransIn");
            SetTriggerAnimator(GUIAnimatorType.HUD, "TransIn");
        }
        else
        {
            m_popup.SetActive(true);
        }
    }

   /// <summary>
   /// Does nothing when no popup is open; animated popups receive TransOut and the HUD animator the
   /// same trigger, other popups are deactivated.
   /// </summary>
   public void DisablePanel()
    {
        if (m_popup)
        {
            var anim = m_popup.GetComponent<Animator>();
            if (anim)
            {
                SetTriggerAnimator(GUIAnimatorType.HUD, "TransOut");
                anim.SetTrigger("TransOut");
            }
            else
            {
                m_popup.SetActive(false);
            }

            // Cleared so that a second call, or a later Revive, does not act on the same popup
            // again.
            m_popup = null;
        }
    }

    /// <summary>
    /// Showing a prompt stops time and, when a hint is given, replaces the text of its first child
    /// Text; hiding fades it out and resumes time.
    /// </summary>
    public void SetTutPanelEnabled(GUITutPanelType type, bool enabled, string hint = null)
    {
        foreach (var panel in m_tutPanels)
        {
            if (panel.type == type)
            {
                var anim = panel.go.GetComponent<Animator>();
                // Time only changes when the type has an entry; an unknown type leaves the scale
                // untouched.
                Time.timeScale = enabled ? 0 : 1;
                if (enabled)
                {
                    panel.go.SetActive(true);
                    if(hint != null)
                        panel.go.GetComponentInChildren<Text>().text = hint;
                }
                else
                {
                    anim.SetTrigger("FadeOut");
                    StartCoroutine(WaitToDisableTutPanel(panel.go));
                }
            }
        }
    }

    IEnumerator WaitToDisableTutPanel(GameObject panel)
    {
        // Waits in scaled time, which runs because hiding set the scale back to 1 just before;
        // this gives the FadeOut animation half a second.
        yield return new WaitForSeconds(0.5f);
        panel.SetActive(false);
    }

    /// <summary>
    /// Fires the trigger on every animator entry of that type.
    /// </summary>
    public void SetTriggerAnimator(GUIAnimatorType type, string triggerName)
    {
        foreach (var anim in m_animators)
        {
            if (anim.type == type)
            {
                anim.go.SetTrigger(triggerName);
            }
        }
    }

    public void SetPropertyBarValue(GUIPropertyBarType type, int val, int maxVal, string text = null)
    {
        foreach (var bar in m_HUDProperties)
        {
            if (bar.type == type)
            {
                bar.go.SetProperty(val, maxVal, text);
            }
        }
    }

    public void SetText(GUITextType type, string text)
    {
        foreach (var textUI in m_HUDTexts)
        {
            if (textUI.type == type)
            {
                textUI.go.text = text;
            }
        }
    }

    public void SetImage(GUIImageType type, Sprite sprite)
    {
        foreach (var image in m_HUDImages)
        {
            if (image.type == type)
            {
                image.go.sprite = sprite;
            }
        }
    }

    /// <summary>
    /// The int overload turns the pair into a fraction, for example 30 of 120 gives 0.25; a maxVal
    /// of 0 divides floats by zero and yields NaN or infinity instead of throwing.
    /// </summary>
    public void SetSliderValue(GUISliderType type, int val, int maxVal)
    {
        SetSliderValue(type, (float)val / (float)maxVal);
    }

    public void SetSliderValue(GUISliderType type, float val)
    {
        foreach (var slider in m_HUDSliders)
        {
            if (slider.type == type)
            {
                slider.go.value = val;
            }
        }
    }

    /// <summary>
    /// Toggles the slider's whole GameObject, not only its value.
    /// </summary>
    public void EnableSlider(GUISliderType type, bool isActive)
    {
        foreach (var slider in m_HUDSliders)
        {
            if (slider.type == type)
            {
                slider.go.gameObject.SetActive(isActive);
            }
        }
    }

    public void SetPropertyBarWidth(GUIPropertyBarType type, int maxVal, Vector2Int maxLimit)
    {
        foreach (var bar in m_HUDProperties)
        {
            if (bar.type == type)
            {
                var propBarRect = bar.go.GetComponent<RectTransform>();
                Vector2 rectSize = propBarRect.sizeDelta;
                // This maps maxVal from the range maxLimit.x to maxLimit.y onto the bar widths.
                // For example, with limits (100,300) and maxVal 200, the ratio is 0.5 and the
                // width is halfway between the two. Equal limits give the narrowest bar.
                var ratio = Mathf.InverseLerp(maxLimit.x, maxLimit.y, maxVal);
                // InverseLerp clamps to 0 through 1, so with limits (100,300) a maxVal of 400
                // gives the widest bar and 50 the narrowest.
                rectSize.x = Mathf.Lerp(m_propBarWidthLimit.x, m_propBarWidthLimit.y, ratio);
                propBarRect.sizeDelta = rectSize;
            }
        }
    }

    
    /// <summary>
    /// Shows or hides every button entry of that type; the earn-gold handler hides its own button
    /// after one use.
    /// </summary>
    public void SetActiveButtonObject(GUIButtonType type, bool active) {
        foreach (var guiBtn in m_buttons)
        {
            if (guiBtn.type == type) {
                guiBtn.go.gameObject.SetActive(active);
            }
        }
    }
}
