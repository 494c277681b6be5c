using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ShopAndSaveTests : GameTest
{
    public ShopAndSaveTests()
    {
        GameScenes.RegisterAll();
    }

    static int Gems()
    {
        return ResourceModel.Instance.GetGem();
    }

    /// <summary>The shop scene loaded anew (as when the shop is reopened), two frames in.</summary>
    static void OpenShop()
    {
        SceneManager.UnloadSceneAsync(SceneIDsDefine.SCENE_ID_SHOP);
        SceneManager.LoadScene(SceneIDsDefine.SCENE_ID_SHOP, LoadSceneMode.Additive);
        EngineLoop.Frame();
        EngineLoop.Frame();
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
}
