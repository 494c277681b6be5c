using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The GameOver panel of InGameMenu, shown when the last level of the last map is passed
/// (s_isWinGame set by Portal) or when the player gives up after dying. Showing it ends the run:
/// the run is tracked and nothing is left to resume.
/// </summary>
public class GameOverPanel : MonoBehaviour
{
    public static bool s_isWinGame = false;

    public Text m_titleText;
    public Text m_infoText;
    public string m_winTitle = "VICTORY";
    public string m_loseTitle = "GAME OVER";

    void OnEnable()
    {
        int map = PlayerPrefs.GetInt(GameStorage.KEY_CURRENT_MAP);
        int level = PlayerPrefs.GetInt(GameStorage.KEY_CURRENT_LEVEL);
        int killedMonsters = PlayerPrefs.GetInt(GameStorage.KEY_SESSION_KILLED_MONSTERS);
        int golds = GameStats.m_playerController ? GameStats.m_playerController.Golds : PlayerPrefs.GetInt(GameStorage.KEY_GOLDS);

        m_titleText.text = s_isWinGame ? m_winTitle : m_loseTitle;
        m_infoText.text = string.Format("Map {0}-{1}\nKilled monsters: {2}\nGolds: {3}", map + 1, level + 1, killedMonsters, golds);

        TrackingManager.TrackEndGame(map, level, PlayerPrefs.GetInt(GameStorage.KEY_WEAPON_LEVEL), Time.timeSinceLevelLoad,
            killedMonsters, 0, golds, Portal.PlayedGameDays());

        // The run is over, so the main menu offers no resume.
        PlayerPrefs.SetInt(GameStorage.KEY_CURRENT_MAP, 0);
        PlayerPrefs.SetInt(GameStorage.KEY_CURRENT_LEVEL, 0);
        s_isWinGame = false;
    }
}
