using UnityEngine;

/// <summary>
/// Global registry of the scene's main objects. Each class assigns itself here in its Awake, so the
/// fields hold the objects of the scene loaded last; a field whose object was destroyed by a scene
/// load compares equal to null.
/// </summary>
public static class GameStats
{
    public static AdsManager m_adsManager;
    public static BuffsManager m_buffsManager;
    public static CameraShake m_cameraShake;
    public static ChooseHeroMenu m_chooseHeroMenu;
    public static CloudsManager m_cloudsManager;
    public static FacebookManager m_facebookManager;
    public static InfoPanel_Hero m_heroInfoPanel;
    public static HeroesManager m_heroManager;
    public static InGameMenu m_inGameMenu;
    public static IslandsManager m_islandsManager;
    public static LiveHeads m_liveHeads;
    public static LootItemsUserInput m_lootItemsUserInput;
    /// <summary>
    /// The main camera's transform, set by CameraController.
    /// </summary>
    public static Transform m_mainCamera;
    public static MainMenu m_mainMenu;
    public static MapGenerator m_mapGenerator;
    public static MessageNotifier m_messageNotifier;
    public static MobileUserInput m_mobileUserInput;
    public static MusicManager m_musicManager;
    public static PausePanel m_pausePanel;
    public static PlayerController m_playerController;
    public static ShopMenu m_shopMenu;
    public static SoundManager m_soundManager;
    public static WeaponAim m_weaponAim;
    public static InfoPanel_Weapon m_weaponInfoPanel;
    public static WeaponManager m_weaponManager;
}
