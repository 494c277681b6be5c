// Stand-in for UnityEngine's Application, Screen and PlayerPrefs: OpenURL prints the URL, persistentDataPath is a
// folder under the temp folder (settable), Quit raises quitting and sets QuitRequested; the screen is 1920x1080;
// PlayerPrefs are kept in memory for the run.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        static string s_dataPath;

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isEditor => false;
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>A folder on this machine (default: "unity-standin/persistent" under the temp folder).</summary>
        public static string persistentDataPath
        {
            get
            {
                s_dataPath ??= Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");
                Directory.CreateDirectory(s_dataPath);
                return s_dataPath;
            }
            set { s_dataPath = value; }
        }

        public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL: " + url);

        public static event Action quitting;
        /// <summary>Stand-in only: set once Quit was called (the console start stops on it).</summary>
        public static bool QuitRequested { get; set; }
        public static void Quit() => Quit(0);
        public static void Quit(int exitCode)
        {
            QuitRequested = true;
            quitting?.Invoke();
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => s_values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => s_values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => s_values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => s_values[key] = value;
        public static void SetFloat(string key, float value) => s_values[key] = value;
        public static void SetString(string key, string value) => s_values[key] = value ?? "";
        public static bool HasKey(string key) => s_values.ContainsKey(key);
        public static void DeleteKey(string key) => s_values.Remove(key);
        public static void DeleteAll() => s_values.Clear();
        public static void Save() { }
    }
}
