// Stand-in for the Unity engine's Application: scene loads at the frame's end, Quit and OpenURL recorded in EngineHost.

namespace UnityEngine
{
    public static class Application
    {
        public static void LoadLevel(string name) { World.RequestLoad(name); }
        public static void LoadLevel(int index) { World.RequestLoad(SceneName(index)); }
        public static AsyncOperation LoadLevelAsync(string name) { return World.RequestLoad(name); }
        public static AsyncOperation LoadLevelAsync(int index) { return World.RequestLoad(SceneName(index)); }
        static string SceneName(int index) { return index >= 0 && index < World.SceneOrder.Count ? World.SceneOrder[index] : "#" + index; }

        public static string loadedLevelName { get { return World.CurrentScene; } }
        public static int loadedLevel { get { return World.SceneOrder.IndexOf(World.CurrentScene); } }

        public static void Quit() { EngineHost.QuitRequested = true; }
        public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); }

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
    }
}
