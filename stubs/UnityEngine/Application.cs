// Stand-in for the Unity engine's Application: scene loads at the frame's end, Quit and OpenURL recorded in EngineHost.

namespace UnityEngine
{
    public static class Application
    {
        public static void LoadLevel(string name) { World.RequestLoad(name); }
        public static AsyncOperation LoadLevelAsync(string name) { return World.RequestLoad(name); }

        public static void Quit() { EngineHost.QuitRequested = true; }
        public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); }
    }
}
