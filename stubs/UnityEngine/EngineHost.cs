// Stand-in for the Unity engine's player itself: the host API a program or test uses to load scenes and run frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost
    {
        static string s_ResourcesPath;

        // Debug.Log* print to the console only while this is true.
        public static bool Verbose;

        // Destroys every object at once (no messages), clears the scene and prefab registries, PlayerPrefs, Input, Time,
        // OpenedUrls, QuitRequested and CurrentScene, and resets the MegaAPIBridge stand-in.
        public static void Reset()
        {
            World.Reset();
            PlayerPrefs.Reset();
            Input.Reset();
            Time.Reset();
            Random.Reset();
            AudioSource.Played.Clear();
            AudioListener.volume = 1f; AudioListener.pause = false;
            OpenedUrls.Clear();
            QuitRequested = false;
            MegaAPIBridge.Reset();
        }

        public static void RegisterScene(string name, Action build)
        {
            if (!World.Scenes.ContainsKey(name)) World.SceneOrder.Add(name);
            World.Scenes[name] = build;
        }

        // What Resources.Load(path) returns. The prefab becomes an asset: it leaves the world (no messages, not found,
        // not destroyed by scene loads), and is made active so that its clones are.
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            World.MakeAsset(prefab);
            World.Prefabs[path] = prefab;
        }

        public static string ResourcesPath
        {
            get { return s_ResourcesPath ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set { s_ResourcesPath = value; }
        }

        // Loads now: destroys every object not kept by DontDestroyOnLoad, runs the builder, then Awake/OnEnable
        // for the new objects (Start follows in the next Step). Unknown names throw InvalidOperationException.
        public static void LoadScene(string name) { World.LoadScene(name); }

        public static void Step(float dt = 1f / 30f) { World.Step(dt); }

        // Steps until that much unscaled time passed (so it ends even while Time.timeScale is 0).
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            int n = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < n; i++) World.Step(dt);
        }

        public static string CurrentScene { get { return World.CurrentScene; } }
        public static List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested;
        public static IEnumerable<GameObject> AllObjects { get { return World.Objects.Where(g => !g.m_Destroyed).ToArray(); } }
    }
}
