/*
 * Main menu controller. Awake registers it in GameStats, and Start plays the theme and shows the
 * saved map-level pair, disabling Resume when none is stored. Button handlers reset run progress
 * in PlayerPrefs before loading a scene, slide the setting buttons with coroutines, and sync a
 * fixed set of PlayerPrefs keys with CloudSave. Opening the cloud panel needs a successful Connect
 * and then Load before UpdateSavePanels runs. Upload reads local values into a string dictionary,
 * and download writes cloud values back. UI elements are found by scanning inspector arrays for an
 * enum tag.
 */
using System.Collections;
using System.Collections.Generic;
using Ionic.Zip;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public enum GUITextType
    {
        MapLevelID
        , FacebookStatus
    }
    public enum GUIButtonType
    {
        Resume
        , Start
    }

    public enum GUIAnimatorType
    {
        MenuButtons
        , CloudSavePanel
    }


    /// <summary>
    /// Pairs an enum tag with a Text. Several entries may share a tag, and SetText updates all of
    /// them.
    /// </summary>
    [System.Serializable]
    public class GUIText
    {
        public GUITextType type;
        public Text go;
    }

    [System.Serializable]
    public class GUIButton
    {
        public GUIButtonType type;
        public Button go;
    }

    [System.Serializable]
    public class GUIAnimator
    {
        public GUIAnimatorType type;
        public Animator go;
    }

    [System.Serializable]
    public class SettingButtons
    {
        public Button cloudButton;
    }

    public GUIText[] m_texts;
    public GUIButton[] m_btns;
    public GUIAnimator[] m_animators;
    public SettingButtons m_settingButtons;
    public Image m_backgroundLightOn;
    /// <summary>
    /// Vertical spacing, in anchored units, between neighbouring setting buttons when they are
    /// spread out.
    /// </summary>
    public float m_settingButtonsDistance;
    public Transform m_settingButtonsParent;
    public CloudSavePanel m_cloudPanel;
    public CloudSavePanel m_localPanel;
    public HeroesListConfig m_heroesList;
    public string m_facebookPage;
    public string m_twitterPage;
    public AudioClip m_musicTheme;
    /// <summary>
    /// Becomes 1 after the first Start click and never returns to 0, so the intro transition runs
    /// once per menu instance.
    /// </summary>
    private int m_startBtnStatus = 0;
    /// <summary>
    /// Toggles between 0 (collapsed) and 1 (spread out) on each settings click.
    /// </summary>
    private int m_settingsBtnStatus = 0;
    /// <summary>
    /// Static, so it survives scene reloads and the app-open event is sent once per process.
    /// </summary>
    private static bool s_isAppOpened = false;


    private void Awake()
    {
        // Registering in Awake makes the reference available before any Start runs.
        GameStats.m_mainMenu = this;
    }

    // Use this for initialization
    void Start()
    {
        GameStats.m_musicManager.PlayOneShot(m_musicTheme);
        int mapID = PlayerPrefs.GetInt(GameStorage.KEY_CURRENT_MAP);
        int levelID = PlayerPrefs.GetInt(GameStorage.KEY_CURRENT_LEVEL);
        // GetInt returns 0 for a missing key, so a missing pair and a stored 0,0 both count as no
        // run to resume.
        if (mapID == 0 && levelID == 0)
        {
            SetEnabledButton(GetButton(GUIButtonType.Resume), false);
            SetText(GUITextType.MapLevelID, "-");
        }
        else
        {
            // Stored IDs are zero-based: map 1 and level 2 display as "2-3".
            SetText(GUITextType.MapLevelID, string.Format("{0}-{1}", mapID + 1, levelID + 1));
        }

        if(!s_isAppOpened)
        {
            TrackingManager.TrackAppOpened(string.Empty, string.Empty, string.Empty);
            s_isAppOpened = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetText(GUITextType type, string text)
    {
        foreach (var l in m_texts)
        {
            if (l.type == type)
            {
                l.go.text = text;
            }
        }
    }

    /// <summary>
    /// Returns the first button with the type, or null if none exists. SetEnabledButton needs a
    /// non-null button.
    /// </summary>
    public Button GetButton(GUIButtonType type)
    {
        foreach (var l in m_btns)
        {
            if (l.type == type)
            {
                return l.go;
            }
        }
        return null;
    }

    /// <summary>
    /// Sets the trigger on every animator tagged with the type, not only the first.
    /// </summary>
    public void TriggerAnimator(GUIAnimatorType type, string trigger)
    {
        foreach (var l in m_animators)
        {
            if (l.type == type)
            {
                l.go.SetTrigger(trigger);
            }
        }
    }

    /// <summary>
    /// Fills the cloud panel, then the local panel, reusing one list. The default levels here (0
    /// for free heroes, -1 otherwise) must match those used in upload and download, so missing keys
    /// read the same on both sides.
    /// </summary>
    private void UpdateSavePanels()
    {
        List<int> heroLevels = new List<int>();
        int heroCount = m_heroesList.heroList.Length;
        int gems = CloudSave.Instance.GetInt(GameStorage.KEY_GEMS, 0);
        for (int i = 0; i < heroCount; i++)
        {
            heroLevels.Add(-1);
            HeroConfig heroCfg = m_heroesList.heroList[i];
            int defaultLvl = (heroCfg.purchaseType == HeroPurchaseType.Free) ? 0 : -1;
            // Example: a free hero with no cloud key reads 0, while a paid hero with no key reads
            // -1.
            heroLevels[i] = CloudSave.Instance.GetInt(GameStorage.HeroLevelKey(i), defaultLvl);
        }
        m_cloudPanel.SetData(gems, heroLevels);

        // The local gem count comes from ResourceModel rather than from the KEY_GEMS preference.
        gems = ResourceModel.Instance.GetGem();
        for (var i = 0; i < heroCount; i++)
        {
            HeroConfig heroCfg = m_heroesList.heroList[i];
            int defaultLvl = (heroCfg.purchaseType == HeroPurchaseType.Free) ? 0 : -1;
            heroLevels[i] = PlayerPrefs.GetInt(GameStorage.HeroLevelKey(i), defaultLvl);
        }
        m_localPanel.SetData(gems, heroLevels);
    }

    public void OnBtnNewGame_Clicked()
    {
        // Writing map 0 and level 0 makes the next Start treat this as no resumable run.
        PlayerPrefs.SetInt(GameStorage.KEY_CURRENT_MAP, 0);
        PlayerPrefs.SetInt(GameStorage.KEY_CURRENT_LEVEL, 0);
        // One life slot is stored, and slot 0 holds hero ID 0. Resume reads its hero from this
        // slot.
        PlayerPrefs.SetInt(GameStorage.KEY_HERO_LIVES_AMOUNT, 1);
        PlayerPrefs.SetInt(GameStorage.HeroLivesSlotKey(0), 0);

        PlayerPrefs.DeleteKey(GameStorage.KEY_GOLDS);
        PlayerPrefs.DeleteKey(GameStorage.KEY_HERO_HEALTH);
        PlayerPrefs.DeleteKey(GameStorage.KEY_HERO_ARMOR);
        PlayerPrefs.DeleteKey(GameStorage.KEY_HERO_MANA);

        // The loot key arrays hold one entry per loot group. Item IDs are set to -1, not deleted.
        for (int i = 0; i < (int)LootItemGroup.NGroups; i++)
        {
            PlayerPrefs.SetInt(GameStorage.KEY_LOOT_ITEM_ID[i], -1);
            PlayerPrefs.DeleteKey(GameStorage.KEY_LOOT_ITEM_QUANTITY[i]);
        }
        PlayerPrefs.DeleteKey(GameStorage.KEY_WEAPON_LEVEL);

        PlayerPrefs.DeleteKey(GameStorage.KEY_SESSION_KILLED_MONSTERS);
        PlayerPrefs.DeleteKey(GameStorage.KEY_SESSION_PLAYED_TIME);
        PlayerPrefs.DeleteKey(GameStorage.KEY_SESSION_REVIVE_STATUS);

        // Until the tutorial flag is 1, a new game goes through the story scene first.
        if (!IsCompletedTutorial())
        {
            SceneManager.LoadScene(SceneIDsDefine.SCENE_ID_GAME_STORY);
        }
        else
        {
            SceneManager.LoadScene(SceneIDsDefine.SCENE_ID_LIVING_ROOM);
        }
    }

    public void OnBtnResume_Clicked()
    {
        // If the slot key is missing, GetInt yields hero 0.
        int heroID = PlayerPrefs.GetInt(GameStorage.HeroLivesSlotKey(0));
        HeroesManager.s_heroId = heroID;
        SceneManager.LoadScene(SceneIDsDefine.SCENE_ID_GAMEPLAY);
    }

    public void OnBtnStart_Clicked()
    {
        // Only the first click acts, and the Start button is also dimmed and disabled.
        if (m_startBtnStatus == 0)
        {
            TriggerAnimator(GUIAnimatorType.MenuButtons, "TransIn");
            m_startBtnStatus = 1;
            // Fades the background light's alpha from 0 to 1 over 1.5 seconds.
            StartCoroutine(ChangeImageTransparency(m_backgroundLightOn, 0, 1, 1.5f));
            SetEnabledButton(GetButton(GUIButtonType.Start), false);
        }
    }

    public void OnBtnSettings_Clicked()
    {
        if (m_settingsBtnStatus == 0)
        {
            for (int i = 0; i < m_settingButtonsParent.childCount; i++)
            {
                var child = m_settingButtonsParent.GetChild(i).GetComponent<RectTransform>();
                // Example: with 3 children and a distance of 100, children 0, 1 and 2 go to y 200,
                // 100 and 0, so the last child stays at the origin.
                Vector2 to = new Vector2(0, m_settingButtonsDistance * (m_settingButtonsParent.childCount - i - 1));
                StartCoroutine(Move(child, Vector2.zero, to, 0.2f));
            }
            m_settingsBtnStatus = 1;
        }
        else
        {
            // Collapses by running the same offsets in reverse, moving each button back to the
            // origin over 0.2 seconds.
            for (int i = 0; i < m_settingButtonsParent.childCount; i++)
            {
                var child = m_settingButtonsParent.GetChild(i).GetComponent<RectTransform>();
                Vector2 from = new Vector2(0, m_settingButtonsDistance * (m_settingButtonsParent.childCount - i - 1));
                StartCoroutine(Move(child, from, Vector2.zero, 0.2f));
            }
            m_settingsBtnStatus = 0;
        }
    }

    public void OnBtnSkipTut_Clicked()
    {
        // Only sets the flag. The next new game then goes straight to the living room.
        PlayerPrefs.SetInt(GameStorage.KEY_IS_COMPLETE_TUTORIAL, 1);
    }

    public async void OnBtnOpenCloudSave_Clicked()
    {
        // The button stays disabled while awaiting, and every exit path below turns it back on.
        m_settingButtons.cloudButton.interactable = false;

        var connectSuccess = await CloudSave.Instance.Connect();
        if (!connectSuccess)
        {
            m_settingButtons.cloudButton.interactable = true;
            return;
        }

        // The panel opens only if both Connect and Load succeed.
        var loadSuccess = await CloudSave.Instance.Load();
        if(!loadSuccess)
        {
            m_settingButtons.cloudButton.interactable = true;
            return;
        }

        m_settingButtons.cloudButton.interactable = true;
        TriggerAnimator(GUIAnimatorType.CloudSavePanel, "TransIn");

        // The panels are filled after Load, so the cloud side shows freshly loaded values.
        UpdateSavePanels();
    }

    public void OnBtnCloseCloudSave_Clicked()
    {
        TriggerAnimator(GUIAnimatorType.CloudSavePanel, "TransOut");
    }

    public async void OnBtnCloudSaveUpload_Clicked()
    {
        // Values are stored as decimal strings. Dictionary.Add throws if two calls produce the
        // same key.
        Dictionary<string, string> properties = new Dictionary<string, string>();
        int heroCount = m_heroesList.heroList.Length;
        for (int i = 0; i < heroCount; i++)
        {
            HeroConfig heroCfg = m_heroesList.heroList[i];
            int defaultLvl = (heroCfg.purchaseType == HeroPurchaseType.Free) ? 0 : -1;
            GetSaveFromLocal(properties, GameStorage.HeroLevelKey(i), defaultLvl);
        }

        // These five keys and the hero level keys match those copied back in download and shown in
        // the panels, so the lists must change together.
        GetSaveFromLocal(properties, GameStorage.KEY_GEMS, 0);
        GetSaveFromLocal(properties, GameStorage.KEY_IS_COMPLETE_TUTORIAL, 0);
        GetSaveFromLocal(properties, GameStorage.KEY_UNLOCKED_LIVING_ROOM_CHEST, 0);
        GetSaveFromLocal(properties, GameStorage.KEY_UNLOCKED_REVIVAL_DOLL, 0);
        GetSaveFromLocal(properties, GameStorage.KEY_UNLOCKED_DAILY_REWARD, 0);

        // If the save fails, the panels are left as they were.
        var success = await CloudSave.Instance.Save(properties);
        if (!success)
            return;
        UpdateSavePanels();
    }

    static void GetSaveFromCloud(string key, int defaultValue)
    {
        // A key missing in the cloud writes its default locally, overwriting the local value. For
        // example, an unowned paid hero becomes -1.
        PlayerPrefs.SetInt(key, CloudSave.Instance.GetInt(key, defaultValue));
    }

    static void GetSaveFromLocal(Dictionary<string, string> properties, string key, int defautValue)
    {
        // A key missing locally is uploaded with its default value.
        properties.Add(key, PlayerPrefs.GetInt(key, defautValue).ToString());
    }

    public async void OnBtnCloudSaveDownload_Clicked()
    {
        // Loads fresh cloud data before copying it, and stops without touching PlayerPrefs if
        // loading fails.
        var success = await CloudSave.Instance.Load();
        if (!success)
            return;

        int heroCount = m_heroesList.heroList.Length;
        for (int i = 0; i < heroCount; i++)
        {
            HeroConfig heroCfg = m_heroesList.heroList[i];
            int defaultLvl = (heroCfg.purchaseType == HeroPurchaseType.Free) ? 0 : -1;
            GetSaveFromCloud(GameStorage.HeroLevelKey(i), defaultLvl);
        }
        GetSaveFromCloud(GameStorage.KEY_GEMS, 0);
        GetSaveFromCloud(GameStorage.KEY_IS_COMPLETE_TUTORIAL, 0);
        GetSaveFromCloud(GameStorage.KEY_UNLOCKED_LIVING_ROOM_CHEST, 0);
        GetSaveFromCloud(GameStorage.KEY_UNLOCKED_REVIVAL_DOLL, 0);
        GetSaveFromCloud(GameStorage.KEY_UNLOCKED_DAILY_REWARD, 0);

        // Runs after the cloud values have been written to PlayerPrefs, and before the panels are
        // refreshed.
        ResourceModel.Instance.ManualRestoreIAP();
        UpdateSavePanels();
    }

    public void OnBtnOpenFacebookPage_Clicked()
    {
        Application.OpenURL(m_facebookPage);
    }

    public void OnBtnOpenTwitterPage_Clicked()
    {
        Application.OpenURL(m_twitterPage);
    }

    public void OnBtnIAPCheat()
    {
    }

    public static bool IsCompletedTutorial()
    {
        // A missing key reads as 0, which means not completed.
        return PlayerPrefs.GetInt(GameStorage.KEY_IS_COMPLETE_TUTORIAL) == 1;
    }

    /// <summary>
    /// Disabled buttons get text alpha 0.5 and child images tinted 0.5 grey at half alpha. Enabling
    /// restores alpha 1 and white.
    /// </summary>
    public static void SetEnabledButton(Button btn, bool enabled)
    {
        btn.interactable = enabled;

        var texts = btn.GetComponentsInChildren<Text>();
        foreach (var t in texts)
        {
            var c = t.color;
            c.a = enabled ? 1 : 0.5f;
            t.color = c;
        }

        var imgs = btn.GetComponentsInChildren<Image>();
        foreach (var i in imgs)
        {
            // GetComponentsInChildren also returns the button's own Image, which is skipped so the
            // button's base graphic keeps its colour.
            if (i.gameObject != btn.gameObject)
            {
                i.color = (enabled) ? new Color(1, 1, 1, 1) : new Color(0.5f, 0.5f, 0.5f, 0.5f);
            }
        }
    }

    IEnumerator ChangeImageTransparency(Image img, float from, float to, float duration)
    {
        float time = 0.0f;
        // There is no final assignment after the loop, so the alpha ends at the last frame's
        // lerped value, which is at or just below `to`.
        while (time <= duration)
        {
            Color c = img.color;
            c.a = Mathf.Lerp(from, to, time / duration);
            img.color = c;
            time += Time.deltaTime;
            yield return null;
        }
    }

    IEnumerator Move(RectTransform obj, Vector2 from, Vector2 to, float duration)
    {
        float time = 0.0f;
        while (time <= duration)
        {
            obj.anchoredPosition = Vector2.Lerp(from, to, time / duration);
            time += Time.deltaTime;
            yield return null;
        }
        // Snaps to the target, because the last frame inside the loop can stop short of `to`.
        obj.anchoredPosition = to;
    }
}
