// Stand-in for the Unity engine's player itself: the host API a program or test uses to load scenes and run frames.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Destroys every object at once (no messages), clears the scene and prefab registries, PlayerPrefs (and PrefsFile), Input, Time,
        // OpenedUrls, QuitRequested and CurrentScene, and resets MegaAPIBridge.
        public static void Reset()
        {
            World.Reset();
            PlayerPrefs.Reset();
            Input.Reset();
            Random.Reset();
            AudioSource.Played.Clear();
            OpenedUrls.Clear();
            QuitRequested = false;
            MegaAPIBridge.Reset();
        }

        // The file PlayerPrefs are kept in between runs; null (the default, and after Reset) keeps them in memory only.
        // Setting it reads the values the file holds.
        public static string PrefsFile { get { return PlayerPrefs.File; } set { PlayerPrefs.File = value; } }

        public static void RegisterScene(string name, Action build) { World.Scenes[name] = build; }

        // What Resources.Load(path) returns. The prefab becomes an asset: it leaves the world (no messages, not found,
        // not destroyed by scene loads), and is made active so that its clones are.
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            World.MakeAsset(prefab);
            World.Prefabs[path] = prefab;
        }

        // The folder Resources.Load reads text assets from.
        public static string ResourcesPath { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        // Loads now: destroys every object not kept by DontDestroyOnLoad, runs the builder, then Awake for the new
        // objects (Start follows in the next Step). Unknown names throw InvalidOperationException.
        public static void LoadScene(string name) { World.LoadScene(name); }

        public static void Step(float dt = 1f / 30f) { World.Step(dt); }

        // Steps until that much game time passed.
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            int n = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < n; i++) World.Step(dt);
        }

        public static string CurrentScene { get { return World.CurrentScene; } }
        public static List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested;
        public static IEnumerable<GameObject> AllObjects { get { return World.Objects.ToArray(); } }
    }
}
