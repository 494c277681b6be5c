/*
 * Builds the main menu scene: the persistent managers first, then a canvas holding the menu,
 * settings, cloud-save, Facebook login and level-picker controls. Each root is created inactive
 * and all its component fields and listeners are set before it is activated, so components wake
 * with their data already in place. Build calls EnsureManagers before anything else. It then
 * records the texts, buttons and animators in MainMenu's lookup arrays, keyed by their enum type.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The splash/main-menu scene: MainMenu with its buttons, texts and animators, the cloud save panels,
/// the sound/music toggles, the Facebook login button, the level pickers; and the persistent managers.
/// </summary>
public static class MainMenuScene
{
    /// <summary>
    /// Copied into MainMenu's page fields near the end of Build.
    /// </summary>
    public const string FACEBOOK_PAGE = "https://www.facebook.com/game.page";
    public const string TWITTER_PAGE = "https://twitter.com/game_page";

    /// <summary>
    /// Makes the managers that live across scene loads once (ResourceModel and CloudSave keep their
    /// object with DontDestroyOnLoad; the others sit under the same root). Any scene may call it.
    /// </summary>
    public static void EnsureManagers()
    {
        // When ResourceModel.Instance is a live object, this returns at once, so each scene's
        // Build can call it without making a second set of managers.
        if (ResourceModel.Instance)
        {
            return;
        }
        // The root stays inactive while managers are added under it, so none of them wakes before
        // its fields, such as m_config, are assigned.
        Transform root = SceneKit.MakeOff("PersistentManagers", null).transform;
        SceneKit.Make("ResourceModel", root, typeof(ResourceModel)).GetComponent<ResourceModel>().m_config = GameContent.Resources;
        SceneKit.Make("CloudSave", root, typeof(CloudSave));
        AdsManager ads = SceneKit.Make("AdsManager", root, typeof(AdsManager)).GetComponent<AdsManager>();
        // Both platform configs are set before activation; the AdsManager holds both.
        ads.m_androidConfig = new AdsConfig { appId = "app-android", rewardedId = "rewarded-android", interstitialId = "interstitial-android" };
        ads.m_iosConfig = new AdsConfig { appId = "app-ios", rewardedId = "rewarded-ios", interstitialId = "interstitial-ios" };
        SceneKit.Make("FacebookManager", root, typeof(FacebookManager));
        // The AudioSource is added before SoundManager, so SoundManager's Awake finds it with
        // GetComponent instead of adding its own.
        SceneKit.Make("SoundManager", root, typeof(AudioSource), typeof(SoundManager));
        SceneKit.Make("MusicManager", root, typeof(AudioSource), typeof(MusicManager));
        // Activating the root wakes every manager under it at once.
        root.gameObject.SetActive(true);
    }

    public static void Build()
    {
        // Managers come first so the menu's components can reach them when the canvas activates.
        EnsureManagers();
        HeroesListConfig heroes = GameContent.HeroesList;
        AudioClip click = SceneKit.Clip("Click");
        // The canvas root starts inactive for the same reason as in EnsureManagers; it is
        // activated only at the end of Build.
        GameObject root = SceneKit.MakeOff("MainMenuCanvas", null, typeof(RectTransform), typeof(Canvas));
        Transform r = root.transform;
        MainMenu menu = SceneKit.Make("MainMenu", r, typeof(MainMenu)).GetComponent<MainMenu>();
        SoundMusicMenu soundMenu = SceneKit.Make("SoundMusicMenu", r, typeof(SoundMusicMenu)).GetComponent<SoundMusicMenu>();

        // Title: tap to start, then the menu buttons come in.
        menu.m_backgroundLightOn = SceneKit.MakeImage("BackgroundLightOn", r);
        // Alpha 0 makes the light-on background start fully transparent.
        menu.m_backgroundLightOn.color = new Color(1, 1, 1, 0);
        Button start = Btn("Start", r, menu.OnBtnStart_Clicked, click);
        GameObject menuButtons = SceneKit.MakeUI("MenuButtons", r);
        Animator menuAnim = SceneKit.MakeAnimator(menuButtons, "TransIn", "TransOut");
        Btn("NewGame", menuButtons.transform, menu.OnBtnNewGame_Clicked, click);
        Button resume = Btn("Resume", menuButtons.transform, menu.OnBtnResume_Clicked, click);
        // The map level label sits inside the Resume button and is registered as MapLevelID in
        // m_texts below.
        Text mapLevel = SceneKit.MakeText("MapLevelID", resume.transform, "");

        // Settings fan-out: its children move up when opened.
        Btn("Settings", r, menu.OnBtnSettings_Clicked, click);
        Transform settings = SceneKit.MakeUI("SettingButtons", r).transform;
        menu.m_settingButtonsParent = settings;
        menu.m_settingButtonsDistance = 100;
        menu.m_settingButtons = new MainMenu.SettingButtons { cloudButton = Btn("CloudSave", settings, menu.OnBtnOpenCloudSave_Clicked, click) };
        // The button gets no click listener of its own, since Btn passes null on to MakeButton;
        // the toggle's m_onClick carries the SoundMusicMenu handler instead.
        ToggleButton music = SceneKit.Toggle(Btn("Music", settings, null, click), soundMenu.OnBtnMusic_Clicked);
        ToggleButton sound = SceneKit.Toggle(Btn("Sound", settings, null, click), soundMenu.OnBtnSound_Clicked);
        Btn("Facebook", settings, menu.OnBtnOpenFacebookPage_Clicked, click);
        Btn("Twitter", settings, menu.OnBtnOpenTwitterPage_Clicked, click);
        Btn("SkipTut", settings, menu.OnBtnSkipTut_Clicked, click);
        // Pairs each toggle with its type, so SoundMusicMenu can tell the music toggle from the
        // sound toggle.
        soundMenu.m_toggleButtons = new[]
        {
            new SoundMusicMenu.GUIToggleButton { type = SoundMusicMenu.GUIToggleButtonType.Music, go = music },
            new SoundMusicMenu.GUIToggleButton { type = SoundMusicMenu.GUIToggleButtonType.Sound, go = sound },
        };

        // Cloud save: cloud values beside local ones, upload/download/close.
        GameObject cloudRoot = SceneKit.MakeUI("CloudSavePanel", r);
        Animator cloudAnim = SceneKit.MakeAnimator(cloudRoot, "TransIn", "TransOut");
        // Both panels are built the same way under cloudRoot, and only their name prefix differs.
        menu.m_cloudPanel = Panel("Cloud", cloudRoot.transform, heroes);
        menu.m_localPanel = Panel("Local", cloudRoot.transform, heroes);
        Btn("CloudUpload", cloudRoot.transform, menu.OnBtnCloudSaveUpload_Clicked, click);
        Btn("CloudDownload", cloudRoot.transform, menu.OnBtnCloudSaveDownload_Clicked, click);
        Btn("CloseCloudSave", cloudRoot.transform, menu.OnBtnCloseCloudSave_Clicked, click);

        // Facebook login: logo or profile picture, and the login status.
        Button fbBtn = Btn("FacebookLogin", r, null, click);
        FacebookLoginButton fb = fbBtn.gameObject.AddComponent<FacebookLoginButton>();
        // A blank 8×8 texture serves as the logo texture.
        fb.m_facebookLogo = SceneKit.Blank(8, 8);
        fb.m_image = SceneKit.MakeUI("FacebookPicture", fbBtn.transform, typeof(RawImage)).GetComponent<RawImage>();
        fb.m_textStatus = SceneKit.MakeText("FacebookStatus", fbBtn.transform, "");
        fbBtn.onClick.AddListener(fb.OnClicked);

        // Level pickers (the map and level the next run starts at).
        Dropdown dropdown = SceneKit.MakeDropdown("LevelSelector", r);
        LevelSelector selector = dropdown.gameObject.AddComponent<LevelSelector>();
        selector._map = GameContent.MapDesigner;
        selector._dropdown = dropdown;
        // Dropdown changes reach the selector, which holds the map designer and this dropdown.
        dropdown.onValueChanged.AddListener(selector.OnDropdownValueChanged);
        InputField input = SceneKit.MakeInput("CommandInput", r);
        // The CommandInput component is created here, and its handler runs when editing ends.
        input.onEndEdit.AddListener(input.gameObject.AddComponent<CommandInput>().OnEndInput);

        menu.m_texts = new[]
        {
            new MainMenu.GUIText { type = MainMenu.GUITextType.MapLevelID, go = mapLevel },
            new MainMenu.GUIText { type = MainMenu.GUITextType.FacebookStatus, go = fb.m_textStatus },
        };
        // Only Resume and Start are registered, so these are the only buttons MainMenu can look up
        // by type.
        menu.m_btns = new[]
        {
            new MainMenu.GUIButton { type = MainMenu.GUIButtonType.Resume, go = resume },
            new MainMenu.GUIButton { type = MainMenu.GUIButtonType.Start, go = start },
        };
        menu.m_animators = new[]
        {
            new MainMenu.GUIAnimator { type = MainMenu.GUIAnimatorType.MenuButtons, go = menuAnim },
            new MainMenu.GUIAnimator { type = MainMenu.GUIAnimatorType.CloudSavePanel, go = cloudAnim },
        };
        menu.m_heroesList = heroes;
        menu.m_facebookPage = FACEBOOK_PAGE;
        menu.m_twitterPage = TWITTER_PAGE;
        menu.m_musicTheme = SceneKit.Clip("MainTheme");
        // Activated last, so MainMenu, SoundMusicMenu and the rest wake with every field already
        // set.
        root.SetActive(true);
    }

    /// <summary>
    /// Every menu button gets the shared click sound. A null onClick leaves the button with no
    /// click listener, because MakeButton skips it.
    /// </summary>
    static Button Btn(string name, Transform parent, UnityAction onClick, AudioClip click)
    {
        Button btn = SceneKit.MakeButton(name, parent, onClick);
        btn.gameObject.AddComponent<SoundClickButton>().m_clickSound = click;
        return btn;
    }

    /// <summary>A save panel: gems text and one head per hero, each with a level label child.</summary>
    static CloudSavePanel Panel(string name, Transform parent, HeroesListConfig heroes)
    {
        // The name prefix keeps both panels' objects distinct, for example "CloudPanel" with
        // "CloudHero0Level" against "LocalPanel" with "LocalHero0Level".
        CloudSavePanel panel = SceneKit.MakeUI(name + "Panel", parent, typeof(CloudSavePanel)).GetComponent<CloudSavePanel>();
        panel.m_gemsText = SceneKit.MakeText(name + "Gems", panel.transform, "");
        panel.m_heroesParent = SceneKit.MakeUI(name + "Heroes", panel.transform).transform;
        // One head is made per hero in list order, and an empty hero list yields a panel with no
        // heads.
        for (int i = 0; i < heroes.heroList.Length; i++)
        {
            Image head = SceneKit.MakeImage(name + "Hero" + i, panel.m_heroesParent, heroes.heroList[i].avatarHead);
            SceneKit.MakeText(name + "Hero" + i + "Level", head.transform, "");
        }
        return panel;
    }
}
