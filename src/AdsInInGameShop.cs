/*
 * Same rewarded-ad interaction as the living-room version, but the reward enables the in-game
 * menu's EarnGolds button.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class AdsInInGameShop : AdsInLivingRoom
{
    protected override void ShowRewardPanel()
    {
        GameStats.m_inGameMenu.SetActiveButtonObject(InGameMenu.GUIButtonType.EarnGolds, true);
    }
}
