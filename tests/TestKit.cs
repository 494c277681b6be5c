using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The stand-in engine keeps static state (objects, time, prefs), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each starts from an empty engine with repeatable random numbers, its own
/// saved-games folder, and ends with no exception thrown by game code.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        EngineLoop.Reset();
        UnityEngine.Random.InitState(1);
        PlayGamesPlatform.SavedGamesFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    }

    public virtual void Dispose()
    {
        if (Directory.Exists(PlayGamesPlatform.SavedGamesFolder))
        {
            Directory.Delete(PlayGamesPlatform.SavedGamesFolder, true);
        }
        Assert.Empty(EngineLoop.Exceptions);
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineLoop.Frame();
        }
    }

    /// <summary>Loads a scene as the start does, and runs its first frames.</summary>
    protected static void Load(string scene)
    {
        GameScenes.RegisterAll();
        SceneManager.LoadScene(scene);
        Frames(5);
    }

    /// <summary>The active object of that name, preferring one a pointer acts on, as the example does.</summary>
    protected static GameObject Find(string name)
    {
        GameObject[] all = UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name == name).ToArray();
        return all.FirstOrDefault(g => g.GetComponent<IPointerClickHandler>() != null || g.GetComponent<IPointerDownHandler>() != null)
            ?? all.FirstOrDefault();
    }

    /// <summary>A tap on the named object, as the example's click command, then a few frames.</summary>
    protected static void Click(string name)
    {
        GameObject go = Find(name);
        Assert.True(go != null, name + " is not there");
        EventSystem.Click(go);
        Frames(5);
    }

    protected static string TextOf(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }

    /// <summary>The gameplay scene with the tutorial done, two frames in: the first level is built and the hero stands in its start room.</summary>
    protected static PlayerController StartGameplay()
    {
        PlayerPrefs.SetInt(GameStorage.KEY_IS_COMPLETE_TUTORIAL, 1);
        HeroesManager.s_heroId = 0;
        GameScenes.RegisterAll();
        SceneManager.LoadScene(SceneIDsDefine.SCENE_ID_GAMEPLAY);
        Frames(2);
        return GameStats.m_playerController;
    }

    protected static int Gems()
    {
        return ResourceModel.Instance.GetGem();
    }

    /// <summary>
    /// Dates a timed key back as if SetTimeKey had run that many minutes ago (GameStorage keeps UTC
    /// ticks under KEY_TIME_PREFIX + partKey).
    /// </summary>
    protected static void SetTimeKeyMinutesAgo(string partKey, int minutes)
    {
        PlayerPrefs.SetString(GameStorage.KEY_TIME_PREFIX + partKey, DateTime.UtcNow.AddMinutes(-minutes).Ticks.ToString());
    }
}
