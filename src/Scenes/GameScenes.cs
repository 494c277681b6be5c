using UnityEngine.SceneManagement;

/// <summary>
/// Registers the code that builds each scene the game loads by name (SceneIDsDefine).
/// </summary>
public static class GameScenes
{
    public static void RegisterAll()
    {
        SceneManager.RegisterScene(SceneIDsDefine.SCENE_ID_SPLASH_SCREEN, MainMenuScene.Build);
        SceneManager.RegisterScene(SceneIDsDefine.SCENE_ID_GAME_STORY, GameStoryScene.Build);
        SceneManager.RegisterScene(SceneIDsDefine.SCENE_ID_LIVING_ROOM, LivingRoomScene.Build);
        SceneManager.RegisterScene(SceneIDsDefine.SCENE_ID_SHOP, ShopScene.Build);
        SceneManager.RegisterScene(SceneIDsDefine.SCENE_ID_GAMEPLAY, GameplayScene.Build);
    }
}
