using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The living room: every hero of the list standing in the room ("Hero0".."HeroN", chosen by a
/// pointer press through ChooseHeroBtn), ChooseHeroMenu with the EarnGolds button and the tutorial
/// overlays, the door, the chest, Stanley (quotes and tutorial dialog), the ad corner, the shop
/// keeper, the HUD pieces they use (MessageNotifier, InfoPanel_Hero, MobileUserInput with "Attack"
/// and "Interact") and the camera. A hidden InGameMenu and LootItemsUserInput serve the loot item
/// the chest reveals.
/// </summary>
public static class LivingRoomScene
{
    public static void Build()
    {
        MainMenuScene.EnsureManagers();
        HeroesListConfig heroes = GameContent.HeroesList;
        GameConstantsConfig constants = GameContent.GameConstants;

        GameObject root = SceneKit.MakeOff("LivingRoom", null);
        Transform r = root.transform;
        GameObject canvas = SceneKit.MakeUI("Canvas", r, typeof(Canvas));
        Transform c = canvas.transform;

        // Awake order: the menus publish themselves and the constants before the heroes wake.
        ChooseHeroMenu menu = SceneKit.MakeUI("ChooseHeroMenu", c, typeof(ChooseHeroMenu)).GetComponent<ChooseHeroMenu>();
        menu.m_gameConstants = constants;
        menu.m_heroesList = heroes;
        InGameMenu inGameMenu = SceneKit.MakeUI("InGameMenu", c, typeof(InGameMenu)).GetComponent<InGameMenu>();
        inGameMenu.m_IGMPanels = new InGameMenu.GUIPanel[0];
        inGameMenu.m_tutPanels = new InGameMenu.GUITutPanel[0];
        inGameMenu.m_animators = new InGameMenu.GUIAnimator[0];
        inGameMenu.m_HUDProperties = new InGameMenu.GUIPropertyBar[0];
        inGameMenu.m_buttons = new InGameMenu.GUIButton[0];
        inGameMenu.m_HUDTexts = new InGameMenu.GUIText[0];
        inGameMenu.m_HUDImages = new InGameMenu.GUIImage[0];
        inGameMenu.m_HUDSliders = new InGameMenu.GUISlider[0];
        inGameMenu.m_introBossAssets = new InGameMenu.IntroBossAssets[0];
        inGameMenu.m_gameConstants = constants;
        LootItemsUserInput items = SceneKit.MakeUI("LootItems", c, typeof(LootItemsUserInput)).GetComponent<LootItemsUserInput>();
        items.m_texts = new LootItemsUserInput.GUIText[0];
        items.m_images = new LootItemsUserInput.GUIImage[0];
        items.m_questionMarkIcon = SceneKit.BlankSprite();
        items.m_itemsWeight = GameContent.ItemsWeight;

        Button earnGolds = SceneKit.MakeButton("EarnGolds", c, menu.OnBtnEarnGolds_Clicked);
        SceneKit.MakeText("Reward", earnGolds.transform, string.Format("+{0}G", constants.watchAdInLivingRoomReward));
        menu.m_buttons = new[] { new ChooseHeroMenu.GUIButton { type = ChooseHeroMenu.GUIButtonType.EarnGolds, go = earnGolds } };
        GameObject tutChoose = SceneKit.MakeUI("TutOverlayChooseHero", c, typeof(Image));
        SceneKit.MakeAnimator(tutChoose, "FadeOut");
        SceneKit.MakeText("Hint", tutChoose.transform, "Choose your hero");
        GameObject tutPlay = SceneKit.MakeUI("TutOverlayPlayPress", c, typeof(Image));
        SceneKit.MakeAnimator(tutPlay, "FadeOut");
        SceneKit.MakeText("Hint", tutPlay.transform, "Walk to the door and press Interact to play");
        menu.m_panels = new[]
        {
            new ChooseHeroMenu.GUIPanel { type = ChooseHeroMenu.GUIPanelType.TutOverlayChooseHero, go = tutChoose },
            new ChooseHeroMenu.GUIPanel { type = ChooseHeroMenu.GUIPanelType.TutOverlayPlayPress, go = tutPlay },
        };

        SceneKit.InfoPanel<InfoPanel_Hero>("HeroInfo", c, 2);
        SceneKit.Notifier(c);
        SceneKit.MobileInput(c);

        GameObject cam = SceneKit.Make("Main Camera", r, typeof(Camera), typeof(CameraController));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        cam.GetComponent<Camera>().orthographic = true;
        cam.GetComponent<Camera>().orthographicSize = 6;
        CameraController camCtrl = cam.GetComponent<CameraController>();
        camCtrl.m_config = SceneKit.Asset<CameraConfig>("CameraConfig");
        camCtrl.m_config.moveSpeed = 5;

        // The heroes in a row in the middle of the room; each is its own button.
        Transform room = SceneKit.Make("Room", r).transform;
        ChooseHeroBtn firstHero = null;
        for (int i = 0; i < heroes.heroList.Length; i++)
        {
            GameObject hero = Object.Instantiate(heroes.heroList[i].prefab, room);
            hero.name = "Hero" + i;
            hero.transform.position = new Vector3(i - (heroes.heroList.Length - 1) * 0.5f, -1, 0);
            PlayerController controller = hero.GetComponent<PlayerController>();
            controller.HeroId = i;
            // The heroes only stand here; their weapons are equipped in the dungeon.
            Object.DestroyImmediate(hero.GetComponentInChildren<WeaponManager>(true).gameObject);
            ChooseHeroBtn btn = hero.AddComponent<ChooseHeroBtn>();
            btn.m_id = i;
            btn.m_controller = controller;
            btn.m_sprite = hero.GetComponent<SpriteRenderer>();
            if (i == 0)
            {
                firstHero = btn;
            }
        }
        if (firstHero)
        {
            SceneKit.MakeButton("ChooseHeroTut", tutChoose.transform, firstHero.OnChooseHero_Tut);
        }

        Interactive<Door>("Door", "Play", room, 0, 5);
        Chest chest = Interactive<ChestInLivingRoom>("Chest", "Chest", room, -6, 3);
        chest.m_lootItem = GameContent.LootItemPrefab.GetComponent<LootItem>();
        chest.m_animator = SceneKit.MakeAnimator(chest.gameObject, "Open");
        HeroInLivingRoom stanley = Interactive<HeroInLivingRoom>("Stanley", "Stanley", room, 6, 3);
        stanley.m_quote = "Pick a hero, then take the door to the dungeon!";
        StanleyTutor tutor = stanley.gameObject.AddComponent<StanleyTutor>();
        tutor.m_dialogTime = 3;
        GameObject dialog = SceneKit.Make("StanleyDialog", stanley.transform);
        tutor.m_dialog = SceneKit.MakeAnimator(dialog, "Show", "Hide");
        SceneKit.MakeText("DialogText", dialog.transform, "Welcome home, hero. The gems shop is to the right.");
        Interactive<AdsInLivingRoom>("AdsCorner", "Watch Ad", room, -6, -4);
        Interactive<ShopKeeper>("ShopKeeper", "Shop", room, 6, -4);

        root.SetActive(true);
    }

    /// <summary>A sprite with a trigger circle on the Interactive layer, at (x, y).</summary>
    static T Interactive<T>(string name, string label, Transform parent, float x, float y) where T : BaseInteractiveObj
    {
        GameObject go = SceneKit.Make(name, parent, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(T));
        go.layer = LayerMask.NameToLayer("Interactive");
        go.transform.position = new Vector3(x, y, 0);
        CircleCollider2D area = go.GetComponent<CircleCollider2D>();
        area.isTrigger = true;
        area.radius = 1f;
        T obj = go.GetComponent<T>();
        obj.m_name = label;
        return obj;
    }
}
