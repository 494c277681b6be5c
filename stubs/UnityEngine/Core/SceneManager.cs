// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode) and AsyncOperation. Scenes are
// built in code: RegisterScene(name, build) (stand-in only) stores a builder. LoadScene (single) destroys every root
// object not kept by DontDestroyOnLoad and runs the builder; additive loads keep the rest; UnloadSceneAsync destroys
// that scene's objects. Called during a frame, the load happens at the end of that frame, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public Scene(string name) { this.name = name ?? ""; }
        public string name { get; }
        public bool isLoaded => SceneManager.s_loaded.Contains(name);
        public override string ToString() => name;
    }

    public static class SceneManager
    {
        internal const string DontDestroyScene = "DontDestroyOnLoad";
        static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        internal static readonly List<string> s_loaded = new List<string>();
        static readonly List<(string name, LoadSceneMode mode, bool unload, AsyncOperation op)> s_pending = new List<(string, LoadSceneMode, bool, AsyncOperation)>();
        static string s_active = "", s_building;

        /// <summary>The scene that new root objects belong to (the one being built, else the active one).</summary>
        internal static string CurrentSceneName => s_building ?? s_active;

        /// <summary>Stand-in only: the code that builds the named scene's objects.</summary>
        public static void RegisterScene(string name, Action build) => s_builders[name] = build;

        public static Scene GetActiveScene() => new Scene(s_active);

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Queue(sceneName, mode, false);
        public static AsyncOperation UnloadSceneAsync(string sceneName) => Queue(sceneName, LoadSceneMode.Additive, true);

        static AsyncOperation Queue(string name, LoadSceneMode mode, bool unload)
        {
            if (!unload && !s_builders.ContainsKey(name))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation();
            s_pending.Add((name, mode, unload, op));
            if (!EngineLoop.s_inFrame) RunPending();
            return op;
        }

        internal static void RunPending()
        {
            while (s_pending.Count > 0)
            {
                var p = s_pending[0];
                s_pending.RemoveAt(0);
                if (p.unload) Unload(p.name);
                else Load(p.name, p.mode);
                p.op.isDone = true;
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in EngineLoop.s_gameObjects.ToArray())
                    if (go && !go.m_prefab && ReferenceEquals(go.transform.m_parent, null) && go.m_scene != DontDestroyScene) EngineLoop.DestroyNow(go);
                s_loaded.Clear();
                s_active = name;
                Time.s_levelLoadTime = Time.s_time;
            }
            if (!s_loaded.Contains(name)) s_loaded.Add(name);
            string outer = s_building;
            s_building = name;
            EngineLoop.BeginDefer();
            try { s_builders[name](); }
            catch (Exception ex) { EngineLoop.Report(ex); }
            finally
            {
                s_building = outer;
                EngineLoop.EndDefer();
            }
        }

        static void Unload(string name)
        {
            foreach (GameObject go in EngineLoop.s_gameObjects.ToArray())
                if (go && !go.m_prefab && ReferenceEquals(go.transform.m_parent, null) && go.m_scene == name) EngineLoop.DestroyNow(go);
            s_loaded.Remove(name);
        }

        internal static void ResetState()
        {
            s_loaded.Clear();
            s_pending.Clear();
            s_active = "";
            s_building = null;
        }
    }
}
