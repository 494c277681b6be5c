/*
 * Drives the living room through simulated input. Room sets the hero static and the tutorial flag,
 * then loads the scene. WalkTo steers the hero with the joystick axes until the interact button
 * appears, and Interact presses that button. The tests then check PlayerPrefs, the active scene,
 * UI texts and the chosen hero. The shop tests reach the shop through the shop keeper and move
 * cooldowns along by backdating time keys. Purchases are completed through the store listener's
 * test hook.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

/// <summary>The living-room and shop jobs (J8-J15), from the living room as the start builds it.</summary>
public class LivingRoomJobTests : GameTest
{
    /// <summary>The living room, with the tutorial done or not; the hero played last is a static of the game.</summary>
    static void Room(bool tutorialDone = true)
    {
        // The hero id is a static that outlives a scene, so it is reset before every load; J8
        // relies on it being 0 before Hero1 is clicked.
        HeroesManager.s_heroId = 0;
        if (tutorialDone)
        {
            // With tutorialDone false nothing is written, so the flag keeps whatever value
            // PlayerPrefs already holds.
            PlayerPrefs.SetInt(GameStorage.KEY_IS_COMPLETE_TUTORIAL, 1);
        }
        Load(SceneIDsDefine.SCENE_ID_LIVING_ROOM);
    }

    /// <summary>Walks the chosen hero with the joystick axes into the object's area (its label shows), then stops.</summary>
    static void WalkTo(string name)
    {
        Transform hero = GameStats.m_playerController.transform;
        Vector3 target = Find(name).transform.position;
        // The walk is capped at 600 frames. It ends early once the "FixedMessage" label exists,
        // which is the sign that the hero is inside the object's area.
        for (int i = 0; i < 600 && !Find("FixedMessage"); i++)
        {
            // Only x and y steer, and normalizing keeps each axis within -1..1; if the hero stands
            // exactly on the target, the zero vector normalizes to zero and the hero stops.
            Vector2 d = ((Vector2)(target - hero.position)).normalized;
            CrossPlatformInputManager.SetAxis("Horizontal", d.x);
            CrossPlatformInputManager.SetAxis("Vertical", d.y);
            Frames(1);
        }
        // The axes are zeroed so that no later step starts with the hero still walking.
        CrossPlatformInputManager.SetAxisZero("Horizontal");
        CrossPlatformInputManager.SetAxisZero("Vertical");
        Frames(20); // the interact button replaces the attack button
        // This check also catches a walk that ran out of frames, and its message names the target.
        Assert.True(Find(BaseInteractiveObj.INTERACT_BUTTON) != null, "the hero did not reach " + name);
    }

    /// <summary>A press of the on-screen Interact button.</summary>
    static void Interact()
    {
        // Down and up are a frame apart so the press is seen for exactly one frame; the five
        // frames after it let the menu or transition react.
        CrossPlatformInputManager.SetButtonDown(BaseInteractiveObj.INTERACT_BUTTON);
        Frames(1);
        CrossPlatformInputManager.SetButtonUp(BaseInteractiveObj.INTERACT_BUTTON);
        Frames(5);
    }

    static PlayerController Hero(int i)
    {
        return Find("Hero" + i).GetComponent<PlayerController>();
    }

    static bool Shows(string text)
    {
        // Matches the whole text of any Text in the scene, so a partial string never counts.
        return UnityEngine.Object.FindObjectsOfType<Text>().Any(t => t.text == text);
    }

    static void OpenShop()
    {
        WalkTo("ShopKeeper");
        Interact();
        Assert.True(Find("ShopMenu") != null);
    }

    [Fact]
    public void J8_OwnedHeroesAreChosenLockedOnesAreGreyAndRefusedAndTheTutorialChoosesTheFirst()
    {
        Room(tutorialDone: false);
        Assert.True(Find("TutOverlayChooseHero") != null);
        Assert.Null(Find("TutOverlayPlayPress"));
        // The material's _GrayScale is 0 for the owned Hero1 and 1 for the locked Hero2.
        Assert.Equal((0, 1), (Find("Hero1").GetComponent<SpriteRenderer>().material.GetInt("_GrayScale"),
            Find("Hero2").GetComponent<SpriteRenderer>().material.GetInt("_GrayScale")));

        Click("Hero1");
        Assert.Equal((1, Hero(1)), (HeroesManager.s_heroId, GameStats.m_playerController));
        Click("Hero2"); // locked: refused, Hero1 stays chosen
        Assert.Equal((1, Hero(1)), (HeroesManager.s_heroId, GameStats.m_playerController));
        Assert.True(Shows(GameContent.HeroesList.heroList[2].heroName + " is locked"));

        // The tutorial button picks hero 0 even though Hero1 was chosen, and the second of running
        // lets the overlays switch.
        Click("ChooseHeroTut");
        EngineLoop.RunSeconds(1f);
        Assert.Equal((0, Hero(0)), (HeroesManager.s_heroId, GameStats.m_playerController));
        Assert.Null(Find("TutOverlayChooseHero"));
        Assert.True(Find("TutOverlayPlayPress") != null);
    }

    [Fact]
    public void J9_TheDoorOnFirstPlayWipesMarksTheTutorialAndDateThenPlaysTheChosenHero()
    {
        // Golds are seeded with 77 so that the zero read back proves the first-play wipe happened.
        PlayerPrefs.SetInt(GameStorage.KEY_GOLDS, 77);
        Room(tutorialDone: false);
        Click("Hero1");
        WalkTo("Door");
        Interact();
        Assert.Equal(0, PlayerPrefs.GetInt(GameStorage.KEY_GOLDS));
        Assert.True(MainMenu.IsCompletedTutorial());
        DateTime now = DateTime.Now;
        Assert.Equal((now.Day, now.Month, now.Year), (PlayerPrefs.GetInt(GameStorage.KEY_FIRST_DAY_PLAY),
            PlayerPrefs.GetInt(GameStorage.KEY_FIRST_MONTH_PLAY), PlayerPrefs.GetInt(GameStorage.KEY_FIRST_YEAR_PLAY)));

        EngineLoop.RunSeconds(1f);
        Assert.Equal(SceneIDsDefine.SCENE_ID_GAMEPLAY, SceneManager.GetActiveScene().name);
        // Entering gameplay fills the first hero lives slot with 1.
        Assert.Equal(1, PlayerPrefs.GetInt(GameStorage.HeroLivesSlotKey(0)));
        Assert.Equal(1, GameStats.m_playerController.HeroId);
    }

    [Fact]
    public void J10_TheLockedChestIsUnlockedWithGemsThenOpensToALootItem()
    {
        Room();
        WalkTo("Chest");
        Interact(); // not enough gems
        Assert.Equal(0, PlayerPrefs.GetInt(GameStorage.KEY_UNLOCKED_LIVING_ROOM_CHEST));
        int cost = GameContent.GameConstants.unlockLivingRoomChestCost;
        // Adding cost + 3 makes the paid unlock leave exactly 3 gems, which the tuple below
        // expects.
        ResourceModel.Instance.AddGem("test", cost + 3);
        Interact();
        Assert.Equal((1, 3), (PlayerPrefs.GetInt(GameStorage.KEY_UNLOCKED_LIVING_ROOM_CHEST), Gems()));
        // Unlocking does not open the chest; only the next interaction spawns the loot.
        Assert.Null(UnityEngine.Object.FindObjectOfType<LootItem>());

        Interact();
        LootItem loot = UnityEngine.Object.FindObjectOfType<LootItem>();
        Assert.True(loot != null);
        Assert.Contains(loot.m_itemID, GameContent.GameConstants.livingRoomChestItems);
        Assert.True(Find("Chest").GetComponent<ChestInLivingRoom>().IsOpened);
    }

    [Fact]
    public void J11_StanleySaysHisQuoteForAWhile()
    {
        Room();
        // The quote is read before talking so the shown text can be matched exactly, and two
        // seconds later it is gone.
        string quote = Find("Stanley").GetComponent<HeroInLivingRoom>().m_quote;
        WalkTo("Stanley");
        Interact();
        Assert.True(Shows(quote));
        EngineLoop.RunSeconds(2f);
        Assert.False(Shows(quote));
    }

    [Fact]
    public void J12_AnAdInTheCornerOffersGoldsThatEarnGoldsPays()
    {
        Room();
        Assert.Null(Find("EarnGolds"));
        WalkTo("AdsCorner");
        Interact();
        // The ad offer pauses the game until EarnGolds is clicked, and the reward check expects
        // the golds to start at zero.
        Assert.Equal(0f, Time.timeScale);
        Click("EarnGolds");
        Assert.Equal(GameContent.GameConstants.watchAdInLivingRoomReward, PlayerPrefs.GetInt(GameStorage.KEY_GOLDS));
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Find("EarnGolds"));
    }

    [Fact]
    public void J13_TheShopKeeperOpensTheShopOverTheRoomShowingGemsAndBackClosesIt()
    {
        Room();
        ResourceModel.Instance.AddGem("test", 12);
        OpenShop();
        Interact(); // once open, not opened again
        Assert.Single(UnityEngine.Object.FindObjectsOfType<ShopMenu>());
        Assert.Equal(SceneIDsDefine.SCENE_ID_LIVING_ROOM, SceneManager.GetActiveScene().name);
        Assert.Equal("12", TextOf("Gems"));
        // This keeps the first menu's Gems text. After Back and a new Interact, a second menu
        // shows the count, and only that menu gets updates.
        Text closed = Find("Gems").GetComponent<Text>();
        Click("Back");
        Assert.Null(Find("ShopMenu"));
        Assert.True(Find("Door") != null);
        Interact();
        Assert.True(Find("ShopMenu") != null);
        // Only the open shop hears of new gems.
        ResourceModel.Instance.AddGem("test", 1);
        Assert.Equal(("12", "13"), (closed.text, TextOf("Gems")));
    }

    [Fact]
    public void J14_ShopAdsPayTheirProductUpToTheCountThenWaitForTheCooldown()
    {
        Room();
        OpenShop();
        GameConstantsConfig constants = GameContent.GameConstants;
        int first = ResourceModel.Instance.GetAdProduct(GameContent.ADS_GEMS_FIRST).RewardGem;
        int later = ResourceModel.Instance.GetAdProduct(GameContent.ADS_GEMS_LATER).RewardGem;
        Click("BuyAds");
        // The first ad pays the FIRST product and leaves count - 1 ads.
        Assert.Equal((first, (constants.numberWatchAdInShop - 1).ToString()), (Gems(), TextOf("Count")));
        // Together with the first click this makes count + 1 clicks, and only count of them pay.
        // With a count of 3, the loop's first two clicks pay the LATER product and its third finds
        // none left, so paid = first + 2 × later.
        for (int i = 1; i <= constants.numberWatchAdInShop; i++)
        {
            Click("BuyAds"); // the last click finds the count used up
        }
        int paid = first + later * (constants.numberWatchAdInShop - 1);
        Assert.Equal(paid, Gems());
        Assert.Null(Find("RemainedWatchAd"));
        Assert.False(Find("BuyAds").GetComponent<Button>().interactable);

        // Backdating the shop ad time by one minute more than the cooldown makes the reopened shop
        // restore the full count, and its next ad pays FIRST again.
        SetTimeKeyMinutesAgo(GameStorage.PART_KEY_WATCH_AD_IN_SHOP, constants.watchAdInShopCooldownMinutes + 1);
        Click("Back");
        Interact();
        Assert.Equal(constants.numberWatchAdInShop.ToString(), TextOf("Count"));
        Click("BuyAds");
        Assert.Equal(paid + first, Gems());
    }

    [Fact]
    public void J15_TheStoreAnswersUnpaidAndOnlyAPaidPurchaseGrantsGemsDollAndTheDailyReward()
    {
        Room();
        OpenShop();
        // These clicks only ask the store, and none of them grants anything until a purchase
        // completes.
        Click("BuyGems1");
        Click("BuyDoll");
        Click("BuyDailyReward");
        Assert.Equal((0, 0, 0), (Gems(), PlayerPrefs.GetInt(GameStorage.KEY_UNLOCKED_REVIVAL_DOLL), PlayerPrefs.GetInt(GameStorage.KEY_UNLOCKED_DAILY_REWARD)));

        CodelessIAPStoreListener.CompletePurchaseForTest(GameContent.IAP_GEMS_MEDIUM);
        CodelessIAPStoreListener.CompletePurchaseForTest(GameContent.IAP_REVIVAL_DOLL);
        CodelessIAPStoreListener.CompletePurchaseForTest(GameContent.IAP_DAILY_REWARD);
        // Two frames let the shop's texts and buttons pick up the completed purchases.
        Frames(2);
        int gems = GameContent.Resources.m_iapProducts.Find(p => p.ProductId == GameContent.IAP_GEMS_MEDIUM).RewardGem;
        Assert.Equal((gems, gems.ToString()), (Gems(), TextOf("Gems")));
        Assert.Equal(1, PlayerPrefs.GetInt(GameStorage.KEY_UNLOCKED_REVIVAL_DOLL));
        Assert.False(Find("BuyDoll").GetComponent<Button>().interactable);
        // Once the daily reward is bought, its buy button is gone and ClaimDailyReward takes its
        // place.
        Assert.Null(Find("BuyDailyReward"));
        // The second claim in the same period pays nothing, so the gems rise by one
        // dailyRewardValue only.
        Click("ClaimDailyReward");
        Click("ClaimDailyReward");
        gems += GameContent.GameConstants.dailyRewardValue;
        Assert.Equal((gems, gems.ToString()), (Gems(), TextOf("Gems")));
    }

    /// <summary>The shop scene loaded anew (as when the shop is reopened), two frames in.</summary>
    static void ReopenShop()
    {
        // Scenes are registered before the shop is unloaded and loaded additively, so the shop
        // stands on its own without the living room.
        GameScenes.RegisterAll();
        SceneManager.UnloadSceneAsync(SceneIDsDefine.SCENE_ID_SHOP);
        SceneManager.LoadScene(SceneIDsDefine.SCENE_ID_SHOP, LoadSceneMode.Additive);
        Frames(2);
    }

    [Fact]
    public void TheDailyRewardIsClaimedOncePerPeriod()
    {
        ReopenShop();
        int reward = GameContent.GameConstants.dailyRewardValue;
        // Unity's bool conversion of a GameObject is false when Find returns null, so this asserts
        // the claim button is absent.
        Assert.False(GameObject.Find("ClaimDailyReward")); // locked until bought
        CodelessIAPStoreListener.CompletePurchaseForTest(GameContent.IAP_DAILY_REWARD);
        Frames(1);

        Click("ClaimDailyReward");
        Click("ClaimDailyReward");
        Assert.Equal(reward, Gems());

        // Reopened within the period: nothing to claim; after it: claimable again.
        ReopenShop();
        Click("ClaimDailyReward");
        Assert.Equal(reward, Gems());
        // Backdating the reward time by one minute past the cooldown ends the period, so the
        // reopened shop lets the reward be claimed again.
        SetTimeKeyMinutesAgo(GameStorage.PART_KEY_SHOP_DAILY_REWARD, GameContent.GameConstants.dailyRewardCooldownMinutes + 1);
        ReopenShop();
        Click("ClaimDailyReward");
        Assert.Equal(2 * reward, Gems());
    }
}
