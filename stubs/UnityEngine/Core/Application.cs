// Stand-in for UnityEngine's Application and PlayerPrefs: OpenURL prints the URL, persistentDataPath is a
// folder under the temp folder; PlayerPrefs are kept in a file there (PlayerPrefs.json), read at first use and written
// by Save, or only in memory after EngineLoop.Reset (the tests).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>A folder on this machine: "unity-standin/persistent" under the temp folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL: " + url);
    }

    public static class PlayerPrefs
    {
        static string s_file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, object> s_values;

        static Dictionary<string, object> Values => s_values ??= Load();

        /// <summary>The values kept in the file: numbers are ints, the rest strings (only SetInt and SetString are called).</summary>
        static Dictionary<string, object> Load()
        {
            var values = new Dictionary<string, object>();
            if (!File.Exists(s_file)) return values;
            foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(s_file)))
                values[pair.Key] = pair.Value.ValueKind == JsonValueKind.Number ? pair.Value.GetInt32() : pair.Value.GetString();
            return values;
        }

        /// <summary>Empty values kept in memory only, for a fresh world (EngineLoop.Reset).</summary>
        internal static void Reset()
        {
            s_file = null;
            s_values = new Dictionary<string, object>();
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value ?? "";
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();

        public static void Save()
        {
            if (s_file != null) File.WriteAllText(s_file, JsonSerializer.Serialize(Values));
        }
    }
}
