/*
 * Builds the gameplay scene from code: after the cross-scene managers exist, it creates the
 * in-game menu canvas, then the camera rig, background decorations, buffs, weapon aim, heroes
 * manager and map generator. BuildMenu fills the InGameMenu with per-type arrays of HUD bars,
 * sliders, texts, images, buttons, popup panels and tutorial panels, collected in local lists and
 * assigned once complete. It also hands the Minimap it creates back through an out parameter so
 * the map generator, made last, can be given it. Panel creates each hidden popup and registers it
 * in the shared panel list. HeadPrefab keeps one head prefab in a static field across scene
 * builds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gameplay scene: the map generator with the heroes manager, the camera rig, the background
/// decorations, the HUD with the virtual controls, and the in-game menu with its panels. Buttons are
/// named after their handlers' purpose ("Pause", "Resume", "Menu", "PauseSettings", "PayToRevive",
/// "UseCardToRevive", "WatchAdsToRevive", "Exit", "EarnGolds", "TutMove"...); the virtual buttons
/// ("Attack", "Interact", "UseItemMelee", "UseItemRange", "UseItemBuff") are pressed by name.
/// </summary>
public static class GameplayScene
{
    /// <summary>
    /// Each object gets its serialized references assigned right after creation, and the map
    /// generator is created last so it can receive the minimap that BuildMenu produced.
    /// </summary>
    public static void Build()
    {
        // Sound, music, ads and the resource model live across scenes; a scene loaded directly makes them.
        MainMenuScene.EnsureManagers();

        // Awake order matters: the menu publishes the game constants before the heroes manager reads them.
        InGameMenu menu = BuildMenu(out Minimap minimap);

        // The rig sits at z = -10 so the camera, at the rig's local origin, looks at sprites
        // placed at z = 0.
        GameObject camRig = SceneKit.Make("CameraRig", null);
        camRig.transform.position = new Vector3(0, 0, -10);
        CameraController camCtrl = camRig.AddComponent<CameraController>();
        camCtrl.m_config = SceneKit.Asset<CameraConfig>("CameraConfig");
        // The speed is written after loading, so whatever the asset held is replaced with 5, the
        // same value the living room camera uses.
        camCtrl.m_config.moveSpeed = 5;
        camRig.AddComponent<CameraTargetAdjust>();
        // The shake moves the camera's local position, so it sits on a child of the followed rig.
        GameObject cam = SceneKit.Make("Main Camera", camRig.transform, typeof(Camera), typeof(CameraShake));
        cam.tag = "MainCamera";
        // An orthographic size of 6 is half the view height, so 12 world units are visible
        // vertically.
        cam.GetComponent<Camera>().orthographic = true;
        cam.GetComponent<Camera>().orthographicSize = 6;

        // The CloudsManager component is held as a BackgroundDecoSpawner, so the fields set below
        // are those of the base type; the islands below are handled the same way.
        BackgroundDecoSpawner clouds = SceneKit.Make("Clouds", null, typeof(CloudsManager)).GetComponent<CloudsManager>();
        clouds.m_number = new Vector2Int(4, 8);
        clouds.m_expandSize = 8;
        clouds.m_prefabs = GameContent.Clouds;
        BackgroundDecoSpawner islands = SceneKit.Make("Islands", null, typeof(IslandsManager)).GetComponent<IslandsManager>();
        islands.m_number = new Vector2Int(3, 6);
        islands.m_expandSize = 10;
        islands.m_prefabs = GameContent.Islands;

        SceneKit.Make("BuffsManager", null, typeof(BuffsManager)).GetComponent<BuffsManager>().m_buffsConfig = GameContent.Buffs;
        SceneKit.Make("WeaponAim", null, typeof(WeaponAim));

        HeroesManager heroes = SceneKit.Make("HeroesManager", null, typeof(HeroesManager)).GetComponent<HeroesManager>();
        heroes.m_heroesList = GameContent.HeroesList;
        heroes.m_comboConfig = GameContent.Combo;
        heroes.m_itemsGroupShop = GameContent.ItemsGroupShop;
        heroes.m_itemsGroupLootRoom = GameContent.ItemsGroupLootRoom;
        heroes.m_itemsMapLevel = GameContent.ItemsMapLevel;

        MapGenerator map = SceneKit.Make("MapGenerator", null, typeof(MapGenerator)).GetComponent<MapGenerator>();
        map.m_configGameDesigner = GameContent.MapDesigner;
        map.m_colorMapping = GameContent.ColorMapping;
        map.m_portalPrefab = GameContent.PortalPrefab;
        map.m_tutRoomObstacles = GameContent.TutRoomObstacles;
        map.m_minimap = minimap;
    }

    /// <summary>
    /// Returns the menu and, through minimap, the HUD minimap that Build passes to the map
    /// generator.
    /// </summary>
    static InGameMenu BuildMenu(out Minimap minimap)
    {
        Transform canvas = SceneKit.MakeUI("Canvas", null, typeof(Canvas)).transform;
        InGameMenu menu = SceneKit.Make("InGameMenu", canvas, typeof(InGameMenu)).GetComponent<InGameMenu>();
        menu.m_gameConstants = GameContent.GameConstants;
        menu.m_propBarWidthLimit = new Vector2(100, 300);
        // A single boss intro entry whose three sprites are blank.
        menu.m_introBossAssets = new[] { new InGameMenu.IntroBossAssets { banner = SceneKit.BlankSprite(), name = SceneKit.BlankSprite(), avatar = SceneKit.BlankSprite() } };

        // HUD: bars, sliders, texts, images, buttons.
        GameObject hud = SceneKit.MakeUI("HUD", canvas);
        // The HUD animator is the only entry, and the minimap below reads it as index 0, so it
        // must stay first.
        menu.m_animators = new[] { new InGameMenu.GUIAnimator { type = InGameMenu.GUIAnimatorType.HUD, go = SceneKit.MakeAnimator(hud, "TransIn", "TransOut") } };
        var bars = new List<InGameMenu.GUIPropertyBar>();
        // Only Health and Mana get bars; names come from the enum value, e.g. Health gives
        // "HealthBar" with a child "HealthText".
        foreach (InGameMenu.GUIPropertyBarType type in new[] { InGameMenu.GUIPropertyBarType.Health, InGameMenu.GUIPropertyBarType.Mana })
        {
            Slider slider = SceneKit.MakeSlider(type + "Bar", hud.transform);
            PropertyBar bar = slider.gameObject.AddComponent<PropertyBar>();
            bar.m_text = SceneKit.MakeText(type + "Text", slider.transform, "");
            bars.Add(new InGameMenu.GUIPropertyBar { type = type, go = bar });
        }
        menu.m_HUDProperties = bars.ToArray();
        var sliders = new List<InGameMenu.GUISlider>();
        // One slider per GUISliderType value; the list is assigned to the menu only after the
        // panels are built.
        foreach (InGameMenu.GUISliderType type in System.Enum.GetValues(typeof(InGameMenu.GUISliderType)))
        {
            sliders.Add(new InGameMenu.GUISlider { type = type, go = SceneKit.MakeSlider(type + "Slider", hud.transform) });
        }
        var texts = new List<InGameMenu.GUIText>();
        foreach (InGameMenu.GUITextType type in System.Enum.GetValues(typeof(InGameMenu.GUITextType)))
        {
            texts.Add(new InGameMenu.GUIText { type = type, go = SceneKit.MakeText(type + "Text", hud.transform, "") });
        }
        menu.m_HUDTexts = texts.ToArray();
        var images = new List<InGameMenu.GUIImage>();
        // The image list starts with the two HUD avatars; the boss intro images are appended
        // later, so the final order is WeaponAvatar, HeroAvatar, BossIntroBanner, BossIntroName,
        // BossIntroAvatar.
        foreach (InGameMenu.GUIImageType type in new[] { InGameMenu.GUIImageType.WeaponAvatar, InGameMenu.GUIImageType.HeroAvatar })
        {
            images.Add(new InGameMenu.GUIImage { type = type, go = SceneKit.MakeImage(type + "Image", hud.transform) });
        }
        SceneKit.MakeButton("Pause", hud.transform, menu.OnBtnPauseClicked);
        // EarnGolds starts hidden and is registered by type in m_buttons, while Pause is wired
        // directly and not registered.
        Button earnGolds = SceneKit.MakeButton("EarnGolds", hud.transform, menu.OnBtnEarnGolds_Clicked);
        earnGolds.gameObject.SetActive(false);
        menu.m_buttons = new[] { new InGameMenu.GUIButton { type = InGameMenu.GUIButtonType.EarnGolds, go = earnGolds } };

        LiveHeads heads = SceneKit.MakeUI("LiveHeads", hud.transform, typeof(LiveHeads)).GetComponent<LiveHeads>();
        heads.m_headPrefab = HeadPrefab();
        heads.m_headsDistance = 40;

        minimap = SceneKit.MakeUI("Minimap", hud.transform, typeof(Minimap)).GetComponent<Minimap>();
        // The minimap uses the same animator as the HUD.
        minimap.canvasAnimator = menu.m_animators[0].go;
        // These parts are created hidden and then looked up by name just below; renaming one makes
        // Find return null and the sizeDelta assignment throw.
        foreach (string part in new[] { "Room", "Way", "PortalIco", "BossIco", "ShopIco" })
        {
            SceneKit.MakeImage(part, minimap.transform).gameObject.SetActive(false);
        }
        ((RectTransform)minimap.transform.Find("Room")).sizeDelta = new Vector2(20, 20);
        ((RectTransform)minimap.transform.Find("Way")).sizeDelta = new Vector2(6, 6);

        SceneKit.InfoPanel<InfoPanel_Weapon>("WeaponInfo", hud.transform, 4);
        SceneKit.InfoPanel<InfoPanel_Hero>("HeroInfo", hud.transform, 2);

        // Virtual controls: joystick, attack and interact, loot item slots.
        SceneKit.MobileInput(hud.transform);
        LootItemsUserInput items = SceneKit.MakeUI("LootItems", hud.transform, typeof(LootItemsUserInput)).GetComponent<LootItemsUserInput>();
        items.m_questionMarkIcon = SceneKit.BlankSprite();
        items.m_itemsWeight = GameContent.ItemsWeight;
        var itemTexts = new List<LootItemsUserInput.GUIText>();
        var itemImages = new List<LootItemsUserInput.GUIImage>();
        // One slot per group from Melee up to, but excluding, NGroups; each slot's name is
        // K_USE_ITEM_BUTTON followed by the group name, which is how the virtual button is pressed
        // by name.
        for (LootItemGroup g = LootItemGroup.Melee; g < LootItemGroup.NGroups; g++)
        {
            GameObject slot = SceneKit.VirtualButton(PlayerController.K_USE_ITEM_BUTTON + g, items.transform);
            itemImages.Add(new LootItemsUserInput.GUIImage { type = g, go = slot.GetComponent<Image>() });
            // Each slot has a hidden count badge whose text is keyed by the same group as the slot
            // image.
            GameObject badge = SceneKit.MakeUI("Count" + g, slot.transform, typeof(Image));
            itemTexts.Add(new LootItemsUserInput.GUIText { type = g, go = SceneKit.MakeText("CountText" + g, badge.transform, "") });
            badge.SetActive(false);
        }
        items.m_texts = itemTexts.ToArray();
        items.m_images = itemImages.ToArray();

        SceneKit.Notifier(canvas);

        // Popups: plain objects shown and hidden by SetActive (no Animator).
        var panels = new List<InGameMenu.GUIPanel>();
        // Panel registers each popup in creation order, so the panel array lists EndLevel,
        // PlayerDie, GameOver, Pause, ClearedRoom, IntroBoss.
        GameObject endLevel = Panel(panels, InGameMenu.GUIPanelType.EndLevel, canvas);
        EndLevelPanel endPanel = endLevel.AddComponent<EndLevelPanel>();
        endPanel.m_huds = new[] { hud };
        endPanel.m_showTime = 1.5f;
        endPanel.m_background = SceneKit.Make("EndLevelBackground", endLevel.transform, typeof(SpriteRenderer)).transform;
        endPanel.m_noSelectPowerPanel = SceneKit.MakeText("LevelCleared", endLevel.transform, "Level cleared").gameObject;
        endPanel.m_selectPowerPanel = SceneKit.MakeUI("SelectPower", endLevel.transform);
        endPanel.m_textPowerDesc = SceneKit.MakeText("PowerDesc", endPanel.m_selectPowerPanel.transform, "");
        // The array holds exactly three entries, matching the loop bound below.
        endPanel.m_powerButtons = new DoubleTapButton[3];
        for (int i = 0; i < 3; i++)
        {
            DoubleTapButton power = SceneKit.MakeUI("Power" + i, endPanel.m_selectPowerPanel.transform, typeof(Image), typeof(DoubleTapButton)).GetComponent<DoubleTapButton>();
            SceneKit.MakeImage("Outline", power.transform);
            // A single tap goes to PowerButtonClicked and a double tap to PowerButtonDoubleClicked
            // on the same end-level panel.
            power.m_onClick = new DoubleTapButtonClickedEvent();
            power.m_onClick.AddListener(endPanel.PowerButtonClicked);
            power.m_onDoubleClick = new DoubleTapButtonClickedEvent();
            power.m_onDoubleClick.AddListener(endPanel.PowerButtonDoubleClicked);
            endPanel.m_powerButtons[i] = power;
        }

        GameObject die = Panel(panels, InGameMenu.GUIPanelType.PlayerDie, canvas);
        PlayerDiePanel diePanel = die.AddComponent<PlayerDiePanel>();
        diePanel.m_HUDTexts = new[]
        {
            new PlayerDiePanel.GUIText { type = PlayerDiePanel.GUITextType.Gems, go = SceneKit.MakeText("GemsText", die.transform, "") },
            new PlayerDiePanel.GUIText { type = PlayerDiePanel.GUITextType.RevivalCost, go = SceneKit.MakeText("RevivalCostText", die.transform, "") },
        };
        // Only the gems and card revive buttons are registered by type; the ads revive and Exit
        // buttons below are wired to menu handlers without a registry entry.
        diePanel.m_HUDButtons = new[]
        {
            new PlayerDiePanel.GUIButton { type = PlayerDiePanel.GUIButtonType.GemsRevive, go = SceneKit.MakeButton("PayToRevive", die.transform, menu.OnBtnPayToReviveClicked) },
            new PlayerDiePanel.GUIButton { type = PlayerDiePanel.GUIButtonType.CardRevive, go = SceneKit.MakeButton("UseCardToRevive", die.transform, menu.OnBtnUseCardToReviveClicked) },
        };
        SceneKit.MakeButton("WatchAdsToRevive", die.transform, menu.OnBtnWatchAdsToReviveClicked);
        SceneKit.MakeButton("Exit", die.transform, menu.OnBtnExitClicked);
        SceneKit.MakeText("Hint", die.transform, "").gameObject.AddComponent<HintText>();

        GameObject over = Panel(panels, InGameMenu.GUIPanelType.GameOver, canvas);
        GameOverPanel overPanel = over.AddComponent<GameOverPanel>();
        overPanel.m_titleText = SceneKit.MakeText("GameOverTitle", over.transform, "");
        overPanel.m_infoText = SceneKit.MakeText("GameOverInfo", over.transform, "");
        // The GameOver and Pause panels each have a button named "Menu" calling the same handler.
        SceneKit.MakeButton("Menu", over.transform, menu.OnBtnMenuClicked);

        GameObject pause = Panel(panels, InGameMenu.GUIPanelType.Pause, canvas);
        PausePanel pausePanel = pause.AddComponent<PausePanel>();
        SceneKit.MakeButton("Resume", pause.transform, menu.OnBtnResumeClicked);
        SceneKit.MakeButton("Menu", pause.transform, menu.OnBtnMenuClicked);
        SceneKit.MakeButton("PauseSettings", pause.transform, pausePanel.OnBtnSettingsClicked);
        // The settings panel is a child of the pause panel, so it is hidden whenever the pause
        // panel is.
        GameObject settings = SceneKit.MakeUI("SettingsPanel", pause.transform, typeof(SoundMusicMenu));
        pausePanel.m_animators = new[] { new PausePanel.GUIAnimator { type = PausePanel.GUIAnimatorType.SettingsPanel, go = SceneKit.MakeAnimator(settings, "TransIn", "TransOut") } };
        SoundMusicMenu soundMusic = settings.GetComponent<SoundMusicMenu>();
        soundMusic.m_toggleButtons = new[]
        {
            new SoundMusicMenu.GUIToggleButton { type = SoundMusicMenu.GUIToggleButtonType.Sound, go = SceneKit.Toggle(SceneKit.MakeButton("Sound", settings.transform, null), soundMusic.OnBtnSound_Clicked) },
            new SoundMusicMenu.GUIToggleButton { type = SoundMusicMenu.GUIToggleButtonType.Music, go = SceneKit.Toggle(SceneKit.MakeButton("Music", settings.transform, null), soundMusic.OnBtnMusic_Clicked) },
        };

        // The cleared-room popup is only a panel holding a fixed text.
        SceneKit.MakeText("ClearedText", Panel(panels, InGameMenu.GUIPanelType.ClearedRoom, canvas).transform, "Room cleared");
        GameObject intro = Panel(panels, InGameMenu.GUIPanelType.IntroBoss, canvas);
        foreach (InGameMenu.GUIImageType type in new[] { InGameMenu.GUIImageType.BossIntroBanner, InGameMenu.GUIImageType.BossIntroName, InGameMenu.GUIImageType.BossIntroAvatar })
        {
            images.Add(new InGameMenu.GUIImage { type = type, go = SceneKit.MakeImage(type + "Image", intro.transform) });
        }
        // These three arrays are assigned only after every panel and boss intro image has been
        // added to their lists.
        menu.m_IGMPanels = panels.ToArray();
        menu.m_HUDImages = images.ToArray();
        menu.m_HUDSliders = sliders.ToArray();

        // Tutorial hints: a panel with its hint text first (GetComponentInChildren finds it) and a close button.
        var tuts = new List<InGameMenu.GUITutPanel>();
        // Handlers and hints are indexed by (int)type, so GUITutPanelType values must be 0 to 3 in
        // the order Move, Attack, Intro, Use; a fifth value would throw IndexOutOfRangeException
        // here.
        UnityEngine.Events.UnityAction[] tutHandlers = { menu.OnTutBtnClicked_Move, menu.OnTutBtnClicked_Attack, menu.OnTutBtnClicked_Intro, menu.OnTutBtnClicked_Use };
        string[] tutHints = { "Drag the joystick to move", "Hold Attack to shoot the nearest enemy", "Clear the rooms, then step into the portal", "Press the item button to use it" };
        foreach (InGameMenu.GUITutPanelType type in System.Enum.GetValues(typeof(InGameMenu.GUITutPanelType)))
        {
            // Each tutorial panel sits directly on the canvas, with a fade-out animator and the
            // hint created before the button.
            GameObject tut = SceneKit.MakeUI("TutPanel" + type, canvas);
            SceneKit.MakeAnimator(tut, "FadeOut");
            SceneKit.MakeText("TutHint" + type, tut.transform, tutHints[(int)type]);
            SceneKit.MakeButton("Tut" + type, tut.transform, tutHandlers[(int)type]);
            // Tutorial panels start hidden, like the popups.
            tut.SetActive(false);
            tuts.Add(new InGameMenu.GUITutPanel { type = type, go = tut });
        }
        menu.m_tutPanels = tuts.ToArray();
        return menu;
    }

    /// <summary>
    /// Survives across builds of this scene, so later builds reuse the same prefab.
    /// </summary>
    static GameObject s_headPrefab;

    /// <summary>The live head prefab of the HUD, made once (again after EngineLoop.Reset).</summary>
    static GameObject HeadPrefab()
    {
        // Unity's boolean conversion treats a destroyed object as false, so the prefab is rebuilt
        // both when it was never made and after it has been destroyed.
        if (!s_headPrefab)
        {
            s_headPrefab = SceneKit.Prefab("Head", typeof(RectTransform), typeof(Image));
            s_headPrefab.GetComponent<Image>().sprite = SceneKit.BlankSprite();
        }
        return s_headPrefab;
    }

    static GameObject Panel(List<InGameMenu.GUIPanel> panels, InGameMenu.GUIPanelType type, Transform canvas)
    {
        // The panel is named after its type, e.g. Pause gives "PausePanel", and carries an Image.
        GameObject go = SceneKit.MakeUI(type + "Panel", canvas, typeof(Image));
        // Hidden at creation; InGameMenu finds it through the registered entry.
        go.SetActive(false);
        panels.Add(new InGameMenu.GUIPanel { type = type, go = go });
        return go;
    }
}
