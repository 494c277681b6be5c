/// <summary>
/// Names of the scenes loaded by SceneManager. The shop is loaded additively over the living room.
/// </summary>
public static class SceneIDsDefine
{
    public const string SCENE_ID_SPLASH_SCREEN = "SplashScreen";
    public const string SCENE_ID_GAME_STORY = "GameStory";
    public const string SCENE_ID_LIVING_ROOM = "LivingRoom";
    public const string SCENE_ID_GAMEPLAY = "Gameplay";
    public const string SCENE_ID_SHOP = "Shop";
}
