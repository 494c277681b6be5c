/*
 * On interaction, plays a rewarded ad if one is available; the ad's completion callback calls the
 * overridable ShowRewardPanel, which by default enables the choose-hero menu's EarnGolds button,
 * and then freezes time.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class AdsInLivingRoom : BaseInteractiveObj
{
    protected override void Interact()
    {
        AdsManager adsManager = GameStats.m_adsManager;
        if (adsManager.IsAdsAvailable(AdsType.Rewarded))
        {
            adsManager.ShowAds(AdsType.Rewarded, () =>
            {
                ShowRewardPanel();
                Time.timeScale = 0;
            }, null);
        }
        // The base interaction runs whether or not an ad was shown.
        base.Interact();
    }

    protected virtual void ShowRewardPanel()
    {
        GameStats.m_chooseHeroMenu.SetActiveButtonObject(ChooseHeroMenu.GUIButtonType.EarnGolds, true);
    }
}
