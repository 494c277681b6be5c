// The console start: builds the scenes in code, opens the splash screen, then plays typed commands from
// stdin (one a line) standing in for touches, and after each prints what changed.
//   click NAME | select NAME INDEX | type NAME TEXT | axis X Y | press NAME | release NAME | key K
//   wait SECONDS | show | quit        (an optional first argument seeds Random)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Drives the game headless from stdin: Main registers the scenes, seeds Random and loads the
/// splash scene, then hands each command line to Do and advances FRAMES_PER_COMMAND frames before
/// Report runs. Report keeps what it last printed in s_scenes, s_texts, s_prefs and s_exceptions,
/// so only differences appear after each command. Show prints the full current listing on request.
/// Find and Click turn an object name into a pointer target for taps.
/// </summary>
public static class Program
{
    /// <summary>
    /// Each command is followed by this many engine frames, so its effects settle before Report
    /// looks.
    /// </summary>
    const int FRAMES_PER_COMMAND = 10;
    /// <summary>
    /// Holds the last text seen for each Text; entries for destroyed Texts are pruned in Report.
    /// </summary>
    static readonly Dictionary<Text, string> s_texts = new Dictionary<Text, string>();
    /// <summary>
    /// Holds the last printed value per pref key; a key missing here counts as "-".
    /// </summary>
    static readonly Dictionary<string, string> s_prefs = new Dictionary<string, string>();
    static string s_scenes = "";
    /// <summary>
    /// Holds how many entries of EngineLoop.Exceptions have already been printed, and is used as
    /// the index of the next one.
    /// </summary>
    static int s_exceptions;

    public static int Main(string[] args)
    {
        // A missing or non-numeric first argument leaves the seed at 1; "42" seeds 42.
        int seed = args.Length > 0 && int.TryParse(args[0], out int s) ? s : 1;
        // Scenes have to be registered before LoadScene can find the splash scene by its id.
        GameScenes.RegisterAll();
        UnityEngine.Random.InitState(seed);
        SceneManager.LoadScene(SceneIDsDefine.SCENE_ID_SPLASH_SCREEN);
        // These frames and this report print the splash state before any command is read.
        Run(FRAMES_PER_COMMAND);
        Report();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without echo, frames or report.
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            if (line == "quit")
            {
                break;
            }
            try
            {
                // The count of 2 keeps the rest of the line whole: "type Name hello world" becomes
                // "type" and "Name hello world".
                if (!Do(line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries)))
                {
                    Console.WriteLine("? no such command or target");
                }
            }
            catch (Exception e)
            {
                // Missing or unparsable arguments throw and are reported here; the frames and the
                // report below still run.
                Console.WriteLine("? " + e.Message);
            }
            Run(FRAMES_PER_COMMAND);
            Report();
        }
        // Unity saves the PlayerPrefs when the application quits.
        PlayerPrefs.Save();
        return 0;
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            EngineLoop.Frame();
        }
    }

    static bool Do(string[] cmd)
    {
        // arg is everything after the verb, and args splits it once more into a target name and
        // the rest, so "select Mode 2" gives "Mode" and "2".
        string arg = cmd.Length > 1 ? cmd[1].Trim() : "";
        string[] args = arg.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        switch (cmd[0])
        {
            case "click":
                return Click(arg);
            case "select":
                // With an empty arg, args is empty and args[0] throws, which Main reports with a
                // leading "?".
                Dropdown dropdown = Find(args[0])?.GetComponent<Dropdown>();
                if (dropdown == null)
                {
                    return false;
                }
                dropdown.value = int.Parse(args[1]);
                return true;
            case "type":
                InputField field = Find(args[0])?.GetComponent<InputField>();
                if (field == null)
                {
                    return false;
                }
                // With no text after the name, an empty string is submitted.
                field.SubmitText(args.Length > 1 ? args[1] : "");
                return true;
            case "axis":
                // Both axes are set at once, so "axis 1 0" also zeroes Vertical.
                CrossPlatformInputManager.SetAxis("Horizontal", float.Parse(args[0], CultureInfo.InvariantCulture));
                CrossPlatformInputManager.SetAxis("Vertical", float.Parse(args[1], CultureInfo.InvariantCulture));
                return true;
            case "press":
                CrossPlatformInputManager.SetButtonDown(arg);
                return true;
            case "release":
                CrossPlatformInputManager.SetButtonUp(arg);
                return true;
            case "key":
                // The parse ignores case, so "space" matches KeyCode.Space; an unknown name
                // throws.
                KeyCode key = Enum.Parse<KeyCode>(arg, true);
                Input.SetKey(key, true);
                // The key is held for exactly one frame, so scripts reading it in Update see it
                // down once before it is released.
                EngineLoop.Frame();
                Input.SetKey(key, false);
                return true;
            case "wait":
                // The wait runs in engine time; Main then adds its usual frames on top of it.
                EngineLoop.RunSeconds(float.Parse(arg, CultureInfo.InvariantCulture));
                return true;
            case "show":
                Show();
                return true;
        }
        // An unknown verb lands here and is printed as "? no such command or target".
        return false;
    }

    /// <summary>The active object of that name, preferring one a pointer can act on.</summary>
    static GameObject Find(string name)
    {
        // FindObjectsOfType returns only active objects, so an inactive object with the name is
        // never found.
        GameObject[] all = UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name == name).ToArray();
        // Handlers come first, so a button and a same-named child resolve to whichever one takes
        // pointer events.
        return all.FirstOrDefault(g => g.GetComponent<IPointerClickHandler>() != null || g.GetComponent<IPointerDownHandler>() != null)
            ?? all.FirstOrDefault();
    }

    /// <summary>A tap: pointer down, up, then click on every handler of the object.</summary>
    static bool Click(string name)
    {
        GameObject go = Find(name);
        // Fails when the name is unknown or when EventSystem.Click reports that no handler took
        // the tap.
        return go != null && EventSystem.Click(go) > 0;
    }

    /// <summary>A button's own label (a child "Text" showing its name) is left out of the listings.</summary>
    static bool IsLabel(Text t)
    {
        // A child named "Text" that reads "Play" under a parent named "Play" is skipped; the same
        // child reading anything else is listed.
        return t.name == "Text" && t.transform.parent != null && t.text == t.transform.parent.name;
    }

    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        var buttons = UnityEngine.Object.FindObjectsOfType<Button>().Select(b =>
        {
            ToggleButton toggle = b.GetComponent<ToggleButton>();
            // A toggle button switched off and not interactable prints as "Sound(disabled)(off)".
            return b.name + (b.IsInteractable() ? "" : "(disabled)") + (toggle != null ? (toggle.IsOn ? "(on)" : "(off)") : "");
        });
        Console.WriteLine("buttons: " + string.Join(" ", buttons));
        var pointers = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()
            .Where(m => !(m is Selectable) && (m is IPointerClickHandler || m is IPointerDownHandler)).Select(m => m.name).Distinct();
        Console.WriteLine("touch targets: " + string.Join(" ", pointers));
        // The implicit bool uses Unity's null check, so a destroyed controller counts as none.
        if (GameStats.m_playerController)
        {
            Console.WriteLine("hero at " + GameStats.m_playerController.transform.position);
        }
        var objects = UnityEngine.Object.FindObjectsOfType<BaseInteractiveObj>().Select(o => o.name + " " + o.transform.position);
        Console.WriteLine("objects: " + string.Join(", ", objects));
        var rooms = UnityEngine.Object.FindObjectsOfType<RoomController>().Select(r => r.RoomType + " " + r.CentrePosition()
            + (r.IsCleared ? " cleared" : "") + (r.NEnemies > 0 ? " enemies " + r.NEnemies : ""));
        Console.WriteLine("rooms: " + string.Join(", ", rooms));
        foreach (Dropdown d in UnityEngine.Object.FindObjectsOfType<Dropdown>())
        {
            Console.WriteLine("dropdown " + d.name + ": " + d.value + " of [" + string.Join(", ", d.options.Select(o => o.text)) + "]");
        }
        foreach (InputField f in UnityEngine.Object.FindObjectsOfType<InputField>())
        {
            Console.WriteLine("input " + f.name + ": \"" + f.text + "\"");
        }
        // Labels are filtered once; texts with content are listed in full and empty ones only by
        // name.
        Text[] texts = UnityEngine.Object.FindObjectsOfType<Text>().Where(t => !IsLabel(t)).ToArray();
        foreach (Text t in texts.Where(t => t.text.Length > 0))
        {
            Console.WriteLine("text " + t.name + ": \"" + t.text + "\"");
        }
        Console.WriteLine("empty texts: " + string.Join(" ", texts.Where(t => t.text.Length == 0).Select(t => t.name)));
    }

    /// <summary>Prints the loaded scenes, the texts and stored values that changed, and new exceptions.</summary>
    static void Report()
    {
        // Every public field of SceneIDsDefine is read as a scene name, and the loaded ones are
        // joined as "A+B" when one is loaded additively over another.
        string scenes = string.Join("+", typeof(SceneIDsDefine).GetFields().Select(f => (string)f.GetValue(null))
            .Where(n => new Scene(n).isLoaded));
        if (scenes != s_scenes)
        {
            Console.WriteLine("scene " + scenes);
            s_scenes = scenes;
        }
        // Destroyed Texts compare equal to null; ToList copies the keys first because the
        // dictionary cannot change during enumeration.
        foreach (Text t in s_texts.Keys.Where(t => t == null).ToList())
        {
            s_texts.Remove(t);
        }
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            // A new or changed text is recorded; one that became empty is recorded but not
            // printed.
            if (IsLabel(t) || (s_texts.TryGetValue(t, out string old) && old == t.text))
            {
                continue;
            }
            s_texts[t] = t.text;
            if (t.text.Length > 0)
            {
                Console.WriteLine("text " + t.name + ": \"" + t.text + "\"");
            }
        }
        foreach (string key in PrefKeys())
        {
            string value = Pref(key);
            s_prefs.TryGetValue(key, out string old);
            // A key first seen with no stored value prints nothing; any other first value prints
            // as "- -> value".
            if (value == (old ?? "-"))
            {
                continue;
            }
            s_prefs[key] = value;
            Console.WriteLine("pref " + key + ": " + (old ?? "-") + " -> " + value);
        }
        // Prints from the first unprinted index up to the current count, so each exception appears
        // once.
        for (; s_exceptions < EngineLoop.Exceptions.Count; s_exceptions++)
        {
            Exception e = EngineLoop.Exceptions[s_exceptions];
            // Only the first stack-trace line is kept, so each exception fits on one output line.
            Console.WriteLine("! " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
        }
    }

    /// <summary>The GameStorage keys: its string constants and key arrays, hero level and lives slot keys.</summary>
    static IEnumerable<string> PrefKeys()
    {
        foreach (FieldInfo f in typeof(GameStorage).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            // Strings count only under a KEY_ name, while every string array gives all of its
            // elements.
            if (f.GetValue(null) is string key && f.Name.StartsWith("KEY_"))
            {
                yield return key;
            }
            if (f.GetValue(null) is string[] keys)
            {
                foreach (string k in keys)
                {
                    yield return k;
                }
            }
        }
        // These are fixed ranges: hero level keys for ids 0 to 7 and lives-slot keys for slots 0
        // to 3.
        for (int i = 0; i < 8; i++)
        {
            yield return GameStorage.HeroLevelKey(i);
        }
        for (int i = 0; i < 4; i++)
        {
            yield return GameStorage.HeroLivesSlotKey(i);
        }
    }

    /// <summary>
    /// PlayerPrefs cannot report a stored type, so the type is probed with sentinel defaults.
    /// </summary>
    static string Pref(string key)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return "-";
        }
        // GetInt returns the default when the key holds no int, so int.MinValue marks a non-int
        // value.
        if (PlayerPrefs.GetInt(key, int.MinValue) != int.MinValue)
        {
            return PlayerPrefs.GetInt(key).ToString();
        }
        // In the same way, NaN marks a value that is not a float, and the remaining case is a
        // string, shown in quotes.
        float f = PlayerPrefs.GetFloat(key, float.NaN);
        return float.IsNaN(f) ? "\"" + PlayerPrefs.GetString(key) + "\"" : f.ToString(CultureInfo.InvariantCulture);
    }
}
