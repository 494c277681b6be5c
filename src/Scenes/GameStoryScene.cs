using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The story scene: GameStoryMenu with the story text and a button ("EndStory") that starts the game.
/// </summary>
public static class GameStoryScene
{
    public static void Build()
    {
        GameObject root = SceneKit.MakeOff("GameStory", null, typeof(RectTransform), typeof(Canvas));
        GameStoryMenu menu = SceneKit.Make("GameStoryMenu", root.transform, typeof(GameStoryMenu)).GetComponent<GameStoryMenu>();
        SceneKit.MakeText("StoryText", root.transform, "Long ago, the dungeon swallowed the kingdom's heroes...");
        SceneKit.MakeButton("EndStory", root.transform, menu.EndStory).gameObject.AddComponent<SoundClickButton>().m_clickSound = SceneKit.Clip("Click");
        root.SetActive(true);
    }
}
