using System.Collections.Generic;
using Tiny;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopAndSaveTests : GameTest
{
    static void Click(string button)
    {
        EventSystem.Click(GameObject.Find(button));
    }

    static int Gems()
    {
        return ResourceModel.Instance.GetGem();
    }

    /// <summary>The shop scene, built anew (as when the shop is reopened), one frame in.</summary>
    static void OpenShop()
    {
        GameObject old = GameObject.Find("ShopCanvas");
        if (old)
        {
            Object.Destroy(old);
            EngineLoop.Frame();
        }
        ShopScene.Build();
        EngineLoop.Frame();
        EngineLoop.Frame();
    }

    [Fact]
    public void ARefusedPurchaseGrantsNothingAndAPaidOneGrantsOnce()
    {
        OpenShop();
        Click("BuyGems0");
        Frames(1);
        Assert.Equal(0, Gems());

        CodelessIAPStoreListener.CompletePurchaseForTest(GameContent.IAP_GEMS_SMALL);
        Frames(1);
        int reward = GameContent.Resources.m_iapProducts.Find(p => p.ProductId == GameContent.IAP_GEMS_SMALL).RewardGem;
        Assert.Equal(reward, Gems());
        Assert.Equal(reward.ToString(), GameObject.Find("Gems").GetComponent<Text>().text);
    }

    [Fact]
    public void AWatchedAdGrantsItsProductsGems()
    {
        OpenShop();
        int first = ResourceModel.Instance.GetAdProduct(GameContent.ADS_GEMS_FIRST).RewardGem;
        int later = ResourceModel.Instance.GetAdProduct(GameContent.ADS_GEMS_LATER).RewardGem;
        Click("BuyAds");
        EngineLoop.RunSeconds(1f);
        Assert.Equal(first, Gems());
        Click("BuyAds");
        EngineLoop.RunSeconds(1f);
        Assert.Equal(first + later, Gems());
    }

    [Fact]
    public void TheDailyRewardIsClaimedOncePerPeriod()
    {
        OpenShop();
        int reward = GameContent.GameConstants.dailyRewardValue;
        Assert.False(GameObject.Find("ClaimDailyReward")); // locked until bought
        CodelessIAPStoreListener.CompletePurchaseForTest(GameContent.IAP_DAILY_REWARD);
        Frames(1);

        Click("ClaimDailyReward");
        Click("ClaimDailyReward");
        Assert.Equal(reward, Gems());

        // Reopened within the period: nothing to claim; after it: claimable again.
        OpenShop();
        Click("ClaimDailyReward");
        Assert.Equal(reward, Gems());
        StorageAndPoolTests.SetTimeKeyMinutesAgo(GameStorage.PART_KEY_SHOP_DAILY_REWARD, GameContent.GameConstants.dailyRewardCooldownMinutes + 1);
        OpenShop();
        Click("ClaimDailyReward");
        Assert.Equal(2 * reward, Gems());
    }

    public class SaveData
    {
        public Dictionary<string, Dictionary<string, int>> heroes;
        public List<string> names;
        public List<float> times;
        public int gems;
        public double ratio;
        public bool tutorialDone;
        public bool adsOff;
    }

    [Fact]
    public void JsonRoundTripsNestedDataInBothLayouts()
    {
        SaveData data = new SaveData
        {
            heroes = new Dictionary<string, Dictionary<string, int>>
            {
                ["Knight"] = new Dictionary<string, int> { ["level"] = 2, ["kills"] = -7 },
                ["Mage \"the grey\""] = new Dictionary<string, int>(),
            },
            names = new List<string> { "a\"b\\c", "line\nbreak\ttab", "é ✓ \u0001", "" },
            times = new List<float> { 0.1f, -2.5e-3f, 123456.78f },
            gems = -42,
            ratio = 1.0 / 3,
            tutorialDone = true,
        };
        foreach (bool pretty in new[] { true, false })
        {
            string json = Json.Encode(data, pretty);
            Assert.Equal(pretty, json.Contains("\n"));
            SaveData back = Json.Decode<SaveData>(json);
            Assert.Equal(data.heroes, back.heroes);
            Assert.Equal(data.names, back.names);
            Assert.Equal(data.times, back.times);
            Assert.Equal((data.gems, data.ratio, data.tutorialDone, data.adsOff), (back.gems, back.ratio, back.tutorialDone, back.adsOff));
        }

        // CloudSave's own data: a flat string map, pretty.
        var props = new Dictionary<string, string> { ["GEMS"] = "-5", ["quote\"key"] = "{\"x\": [1, 2]}" };
        Assert.Equal(props, Json.Decode<Dictionary<string, string>>(Json.Encode(props, true)));
    }

    /// <summary>The main menu scene, one frame in.</summary>
    static MainMenu OpenMenu()
    {
        MainMenuScene.Build();
        EngineLoop.Frame();
        return GameStats.m_mainMenu;
    }

    [Fact]
    public void ProgressUploadedToTheCloudComesBackOnAnotherDevice()
    {
        PlayerPrefs.SetInt(GameStorage.KEY_GEMS, 42);
        PlayerPrefs.SetInt(GameStorage.HeroLevelKey(2), 1);
        PlayerPrefs.SetInt(GameStorage.KEY_UNLOCKED_DAILY_REWARD, 1);
        MainMenu menu = OpenMenu();
        // "CloudSave" also names the CloudSave manager's object, so the button is taken from the menu.
        EventSystem.Click(menu.m_settingButtons.cloudButton.gameObject); // signs in and loads (nothing yet)
        Click("CloudUpload");
        Frames(1);

        EngineLoop.Reset(); // another device: no objects, no prefs, the same saved games
        menu = OpenMenu();
        EventSystem.Click(menu.m_settingButtons.cloudButton.gameObject);
        Assert.Equal(("42", "0"), (menu.m_cloudPanel.m_gemsText.text, menu.m_localPanel.m_gemsText.text));
        Click("CloudDownload");
        Frames(1);
        Assert.Equal(42, PlayerPrefs.GetInt(GameStorage.KEY_GEMS));
        Assert.Equal(1, PlayerPrefs.GetInt(GameStorage.HeroLevelKey(2)));
        Assert.Equal(-1, PlayerPrefs.GetInt(GameStorage.HeroLevelKey(3))); // still locked
        Assert.Equal(1, PlayerPrefs.GetInt(GameStorage.KEY_UNLOCKED_DAILY_REWARD));
        Assert.Equal("42", menu.m_localPanel.m_gemsText.text);
    }
}
