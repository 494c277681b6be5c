/*
 * Ends the story by loading the gameplay scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameStoryMenu : MonoBehaviour
{
    public GameStoryMenu() {
    }

    public void EndStory() {
        SceneManager.LoadScene(SceneIDsDefine.SCENE_ID_GAMEPLAY);
    }
}
