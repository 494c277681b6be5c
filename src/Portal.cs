/*
 * Level exit: interacting pauses the music and opens a panel. During the tutorial it always opens
 * the end-level panel. After the tutorial it logs the pass with map, level, lives, time and days
 * played. On the last level of the last map it sets the win flag and opens the game-over panel;
 * otherwise it opens the end-level panel.
 */
using System;
using UnityEngine;

//----------------------------------------------------------------------------------------------
public class Portal : BaseInteractiveObj
//----------------------------------------------------------------------------------------------
{
    //----------------
    // Core Methods
    //----------------
    protected override void Interact()
    {
        base.Interact();
        GameStats.m_musicManager.Pause();
        if (!MainMenu.IsCompletedTutorial())
        {
            GameStats.m_inGameMenu.EnablePanel(InGameMenu.GUIPanelType.EndLevel);
        }
        else
        {
            int maxMaps = GameStats.m_mapGenerator.m_configGameDesigner.mapsConfig.Length;
            // The level count comes from the last map only, and the win check compares both saved
            // indices against that map's final level.
            int maxLevels = GameStats.m_mapGenerator.m_configGameDesigner.mapsConfig[maxMaps - 1].levelsConfig.Length;

            int cur_map = PlayerPrefs.GetInt(GameStorage.KEY_CURRENT_MAP);
            int cur_lvl = PlayerPrefs.GetInt(GameStorage.KEY_CURRENT_LEVEL);
            int lives = GameStats.m_heroManager.Lives;
            // Seconds since the scene loaded, minus the start time the map generator recorded.
            float passTime = Time.timeSinceLevelLoad - GameStats.m_mapGenerator.StartLevelTime;
            int playDay = PlayedGameDays();

            TrackingManager.TrackDungeonPass(cur_map, cur_lvl, lives, passTime, -1, -1, playDay);
            if (cur_map == maxMaps - 1 && cur_lvl == maxLevels - 1)
            {
                GameOverPanel.s_isWinGame = true;
                GameStats.m_inGameMenu.EnablePanel(InGameMenu.GUIPanelType.GameOver);
            }
            else
            {
                GameStats.m_inGameMenu.EnablePanel(InGameMenu.GUIPanelType.EndLevel);
            }
        }
    }

    /// <summary>
    /// Returns whole days since the saved first-play date. If the saved parts do not form a valid
    /// date, for example when they are unset and GetInt gives 0, the constructor throws and
    /// installDate stays now, giving 0.
    /// </summary>
    public static int PlayedGameDays()
    {
        DateTime currentDate = DateTime.Now;
        DateTime installDate = DateTime.Now;

        try
        {
            installDate = new DateTime(PlayerPrefs.GetInt(GameStorage.KEY_FIRST_YEAR_PLAY), PlayerPrefs.GetInt(GameStorage.KEY_FIRST_MONTH_PLAY), PlayerPrefs.GetInt(GameStorage.KEY_FIRST_DAY_PLAY));

        }
        catch
        {
            Debug.Log("Portal no PlayedGameDays");
        }
        // TimeSpan.Days keeps only whole days, so 23 hours counts as 0.
        return (currentDate - installDate).Days;
    }
}
