/*
 * Drives the main menu, story, cloud save, audio, Facebook, level pickers and shop through their
 * buttons, as a player would. It checks what each step leaves in PlayerPrefs, the active scene,
 * the shown texts and the recorded Animator and AudioSource calls. Menu reloads the splash scene,
 * so a test can change PlayerPrefs and then call Menu to see how the menu reads them. Printed
 * captures console output for the calls that report by printing. The last test round-trips a
 * sample Profile through the Tiny JSON writer and reader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using Firebase.Analytics;
using Tiny;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The front-end jobs (J1-J7), ads and analytics (J28) and Tiny JSON (J29), from the main menu as the start builds it.</summary>
public class FrontEndJobTests : GameTest
{
    static void Menu()
    {
        Load(SceneIDsDefine.SCENE_ID_SPLASH_SCREEN);
    }

    static string Scene()
    {
        return SceneManager.GetActiveScene().name;
    }

    static (int, int) MapLevel()
    {
        // Both values are zero-based indices. The screens show each one higher, so (1, 2) appears
        // as "2-3".
        return (PlayerPrefs.GetInt(GameStorage.KEY_CURRENT_MAP), PlayerPrefs.GetInt(GameStorage.KEY_CURRENT_LEVEL));
    }

    /// <summary>What the action printed (Application.OpenURL and Debug.Log print to the console).</summary>
    static string Printed(Action action)
    {
        // The previous writer is restored in finally, so a click that throws cannot leave later
        // tests writing into this buffer.
        TextWriter old = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        return output.ToString();
    }

    [Fact]
    public void J1_TheTitleStartsOnceAndTheSettingsFanOutOpenPagesAndSkipTheTutorial()
    {
        Menu();
        Animator menuButtons = Find("MenuButtons").GetComponent<Animator>();
        // The second click on Start must not fire TransIn again, because the first click makes the
        // button non-interactable.
        Click("Start");
        Click("Start");
        Assert.Equal(1, menuButtons.calls.Count(c => c == "SetTrigger TransIn"));
        Assert.False(Find("Start").GetComponent<Button>().interactable);
        EngineLoop.RunSeconds(2f);
        Assert.True(Find("BackgroundLightOn").GetComponent<Image>().color.a > 0.9f);

        Transform settings = Find("SettingButtons").transform;
        int n = settings.childCount;
        Click("Settings");
        EngineLoop.RunSeconds(0.5f);
        // With the settings open, child 0 sits at 100 * (n - 1) and child n - 2 at 100. With 5
        // children that is 400 and 100. Closing them puts child 0 back at zero.
        Assert.Equal(100f * (n - 1), settings.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y);
        Assert.Equal(100f, settings.GetChild(n - 2).GetComponent<RectTransform>().anchoredPosition.y);
        Click("Settings");
        EngineLoop.RunSeconds(0.5f);
        Assert.Equal(Vector2.zero, settings.GetChild(0).GetComponent<RectTransform>().anchoredPosition);

        string printed = Printed(() => { Click("Facebook"); Click("Twitter"); });
        Assert.Contains("OpenURL: " + MainMenuScene.FACEBOOK_PAGE, printed);
        Assert.Contains("OpenURL: " + MainMenuScene.TWITTER_PAGE, printed);
        // The tutorial starts unfinished, and SkipTut alone marks it as completed.
        Assert.False(MainMenu.IsCompletedTutorial());
        Click("SkipTut");
        Assert.True(MainMenu.IsCompletedTutorial());
    }

    [Fact]
    public void J2_NewGameClearsTheRunAndTellsTheStoryFirstThenGoesToTheLivingRoom()
    {
        // NewGame must wipe a saved run at map 1, level 2 with 500 golds: the position goes back
        // to (0, 0) and the golds key is deleted.
        PlayerPrefs.SetInt(GameStorage.KEY_CURRENT_MAP, 1);
        PlayerPrefs.SetInt(GameStorage.KEY_CURRENT_LEVEL, 2);
        PlayerPrefs.SetInt(GameStorage.KEY_GOLDS, 500);
        Menu();
        Click("NewGame");
        // While the tutorial is not completed, NewGame goes through the story scene first.
        // EndStory then starts gameplay at the first level.
        Assert.Equal(SceneIDsDefine.SCENE_ID_GAME_STORY, Scene());
        Assert.Equal((0, 0), MapLevel());
        Assert.False(PlayerPrefs.HasKey(GameStorage.KEY_GOLDS));
        Click("EndStory");
        Assert.Equal(SceneIDsDefine.SCENE_ID_GAMEPLAY, Scene());
        Assert.Equal("1-1", TextOf("MapLevelIDText"));

        // Once the tutorial is completed, NewGame skips the story and goes to the living room.
        PlayerPrefs.SetInt(GameStorage.KEY_IS_COMPLETE_TUTORIAL, 1);
        Menu();
        Click("NewGame");
        Assert.Equal(SceneIDsDefine.SCENE_ID_LIVING_ROOM, Scene());
    }

    [Fact]
    public void J3_ResumeShowsTheSavedLevelAndPlaysOnFromIt()
    {
        Menu();
        // Without a saved run, the level label shows "-" and Resume is disabled.
        Assert.Equal("-", TextOf("MapLevelID"));
        Assert.False(Find("Resume").GetComponent<Button>().interactable);

        PlayerPrefs.SetInt(GameStorage.KEY_CURRENT_MAP, 1);
        PlayerPrefs.SetInt(GameStorage.KEY_CURRENT_LEVEL, 1);
        // Slot 0 of the hero lives holds hero 2, so hero 2 must play the resumed run.
        PlayerPrefs.SetInt(GameStorage.HeroLivesSlotKey(0), 2);
        HeroesManager.s_heroId = 0; // static: may be left over from an earlier run
        PlayerPrefs.SetInt(GameStorage.KEY_IS_COMPLETE_TUTORIAL, 1);
        Menu();
        Assert.Equal("2-2", TextOf("MapLevelID"));
        Click("Resume");
        Assert.Equal(SceneIDsDefine.SCENE_ID_GAMEPLAY, Scene());
        Assert.Equal("2-2", TextOf("MapLevelIDText"));
        Assert.Equal(2, GameStats.m_playerController.HeroId);
    }

    [Fact]
    public void J4_ACloudUploadThenDownloadPutsTheSavedValuesBackAndRestoresNoPurchase()
    {
        PlayerPrefs.SetInt(GameStorage.KEY_GEMS, 42);
        PlayerPrefs.SetInt(GameStorage.HeroLevelKey(1), 3);
        Menu();
        Animator panel = Find("CloudSavePanel").GetComponent<Animator>();
        // "CloudSave" also names the CloudSave manager's object, so the button is taken from the menu.
        EventSystem.Click(GameStats.m_mainMenu.m_settingButtons.cloudButton.gameObject);
        Frames(2);
        Assert.Contains("SetTrigger TransIn", panel.calls);
        // The cloud copy starts empty (0 gems) while the local store holds 42. Upload copies both
        // the gems and the level of hero 1.
        Assert.Equal(("0", "42"), (TextOf("CloudGems"), TextOf("LocalGems")));
        Click("CloudUpload");
        Assert.Equal(("42", "3"), (TextOf("CloudGems"), TextOf("CloudHero1Level")));

        // The local values are changed after the upload (42 - 40 gems, and hero 1 back to level
        // 0), so the download must visibly restore both.
        ResourceModel.Instance.AddGem("spent", -40);
        PlayerPrefs.SetInt(GameStorage.HeroLevelKey(1), 0);
        string printed = Printed(() => Click("CloudDownload"));
        Assert.Equal((42, 3), (Gems(), PlayerPrefs.GetInt(GameStorage.HeroLevelKey(1))));
        Assert.Equal(("42", "3"), (TextOf("LocalGems"), TextOf("LocalHero1Level")));
        Assert.Contains("ResourceModel restore finished: True", printed);
        // The purchase restore reports success, but the revival doll stays locked.
        Assert.Equal(0, PlayerPrefs.GetInt(GameStorage.KEY_UNLOCKED_REVIVAL_DOLL));
        Click("CloseCloudSave");
        Assert.Equal("SetTrigger TransOut", panel.calls.Last());
    }

    [Fact]
    public void J5_MusicAndSoundTogglesMuteClickSoundsAndAreKept()
    {
        Menu();
        // Click sounds are recorded on the sound manager's AudioSource, and music muting on the
        // music manager's source.
        AudioSource clicks = GameStats.m_soundManager.GetComponent<AudioSource>();
        AudioSource music = GameStats.m_musicManager.GetComponent<AudioSource>();
        Click("Music");
        Assert.True(music.mute);
        Assert.Equal("MusicOff", Find("Music").GetComponent<Image>().sprite.name);
        Assert.Single(clicks.played, p => p.StartsWith("PlayOneShot Click"));
        Click("Sound");
        Assert.Equal(0f, AudioListener.volume);
        Click("Music"); // music back on; its click is silent now
        Assert.False(music.mute);
        Assert.Equal(2, clicks.played.Count(p => p.StartsWith("PlayOneShot Click")));

        Menu(); // the menu shown again reads the kept settings
        // The reloaded menu must show the toggles as they were left: music on, sound off, and the
        // listener volume still at 0.
        Assert.Equal(("MusicOn", "SoundOff"), (Find("Music").GetComponent<Image>().sprite.name, Find("Sound").GetComponent<Image>().sprite.name));
        Assert.Equal(0f, AudioListener.volume);
        Click("Sound");
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void J6_TheFacebookButtonLogsInShowingTheProfileAndLogsOut()
    {
        Menu();
        RawImage picture = Find("FacebookPicture").GetComponent<RawImage>();
        Texture logo = picture.texture;
        Assert.Equal("Not Logged In", TextOf("FacebookStatus"));
        Click("FacebookLogin");
        Assert.Equal("Hi, " + FB.LocalUserFirstName + " " + FB.LocalUserLastName, TextOf("FacebookStatus"));
        // Login must replace the picture's texture. Logout must restore the very same logo object,
        // not an equal one.
        Assert.NotSame(logo, picture.texture);
        Click("FacebookLogin");
        Assert.False(FB.IsLoggedIn);
        Assert.Equal("Not Logged In", TextOf("FacebookStatus"));
        Assert.Same(logo, picture.texture);
    }

    [Fact]
    public void J7_TheLevelPickersSetTheMapAndLevelToPlay()
    {
        Menu();
        Dropdown picker = Find("LevelSelector").GetComponent<Dropdown>();
        // The dropdown has one option for each level of each map.
        Assert.Equal(GameContent.MapDesigner.mapsConfig.Sum(m => m.levelsConfig.Length), picker.options.Count);
        picker.value = picker.options.FindIndex(o => o.text == "map 2-3");
        Assert.Equal((1, 2), MapLevel());

        InputField input = Find("CommandInput").GetComponent<InputField>();
        // A command takes one-based numbers. The test expects "9-9" to be clamped to (4, 2), and a
        // command without "set" to change nothing.
        input.SubmitText("set map 1-2");
        Assert.Equal((0, 1), MapLevel());
        input.SubmitText("set map 9-9"); // clamped
        Assert.Equal((4, 2), MapLevel());
        input.SubmitText("map 1-1");
        Assert.Equal((4, 2), MapLevel());
    }

    [Fact]
    public void J28_ARewardedAdPlaysToItsRewardAndTheGemsReachBothAnalytics()
    {
        Menu();
        // The shop is loaded on top of the menu, and three frames let its objects start before
        // BuyAds is clicked.
        SceneManager.LoadScene(SceneIDsDefine.SCENE_ID_SHOP, LoadSceneMode.Additive);
        Frames(3);
        // The expected gems are the first ad product's RewardGem, and both analytics logs must
        // carry that same amount.
        int reward = ResourceModel.Instance.GetAdProduct(GameContent.ADS_GEMS_FIRST).RewardGem;
        Click("BuyAds");
        Assert.Equal(reward, Gems());
        Assert.True(GameStats.m_adsManager.IsAdsAvailable(AdsType.Rewarded)); // the next one was loaded on close
        Assert.Contains(FirebaseAnalytics.LoggedEvents, e => e.StartsWith("GemsInput Amount=" + reward + ","));
        Assert.Contains(GameAnalyticsSDK.GameAnalytics.LoggedEvents, e => e.StartsWith("Resource Source Gems " + reward + " "));
    }

    /// <summary>
    /// Its fields cover what the encoder must handle: string escapes, a negative int and float,
    /// both bool values, a list, and nested dictionaries, one of them empty.
    /// </summary>
    public class Profile
    {
        public string name;
        public int gems;
        public float speed;
        public bool tutorialDone;
        /// <summary>
        /// This field is never set, so the output must also write fields left at their default.
        /// </summary>
        public bool adsOff;
        public List<int> levels;
        public Dictionary<string, Dictionary<string, string>> saves;
    }

    [Fact]
    public void J29_JsonWritesPrettyTextAndReadsItBack()
    {
        Profile profile = new Profile
        {
            name = "Tab\t\"Q\" \\ \u0001",
            gems = -12,
            speed = -0.75f,
            tutorialDone = true,
            levels = new List<int> { 3, -1 },
            saves = new Dictionary<string, Dictionary<string, string>> { ["slot 1"] = new Dictionary<string, string> { ["map"] = "2-3" }, ["empty"] = new Dictionary<string, string>() },
        };
        string json = Json.Encode(profile, true);
        Assert.Equal("{\n    \"name\": \"Tab\\t\\\"Q\\\" \\\\ \\u0001\",\n    \"gems\": -12,\n    \"speed\": -0.75,\n"
            + "    \"tutorialDone\": true,\n    \"adsOff\": false,\n    \"levels\": [\n        3,\n        -1\n    ],\n"
            + "    \"saves\": {\n        \"slot 1\": {\n            \"map\": \"2-3\"\n        },\n        \"empty\": {}\n    }\n}", json);

        Profile back = Json.Decode<Profile>(json);
        Assert.Equal((profile.name, profile.gems, profile.speed, profile.tutorialDone, profile.adsOff), (back.name, back.gems, back.speed, back.tutorialDone, back.adsOff));
        Assert.Equal(profile.levels, back.levels);
        Assert.Equal(profile.saves, back.saves);
        // The compact form must also round-trip the nested dictionaries, and it contains no
        // newline.
        Assert.Equal(profile.saves, Json.Decode<Profile>(Json.Encode(profile, false)).saves);
        Assert.DoesNotContain("\n", Json.Encode(profile, false));
        // A bare top-level array of arrays must decode into nested lists.
        Assert.Equal(new[] { new List<string> { "a", "b" }, new List<string> { "c" } }, Json.Decode<List<List<string>>>("[[\"a\", \"b\"], [\"c\"]]"));
    }
}
