// Stand-in for the Unity engine's remaining parts: TrailRenderer, Light, LensFlare, TextAsset, Resources, Font, RequireComponent.
using System;
using System.IO;

namespace UnityEngine
{
    public class TrailRenderer : Component
    {
        public float startWidth = 1f;
        public float endWidth = 1f;
    }

    public class Light : Behaviour { }

    public class LensFlare : Behaviour { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public static class Resources
    {
        // A registered prefab, else a TextAsset read from ResourcesPath/<path>.xml, else null.
        public static Object Load(string path)
        {
            GameObject prefab;
            if (World.Prefabs.TryGetValue(path, out prefab)) return prefab;
            // Only a .xml file is read as text here, while Unity's Resources.Load also finds text
            // assets such as .txt or .json.
            string file = Path.Combine(EngineHost.ResourcesPath, path + ".xml");
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) : null;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type;
        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }

    public sealed class Font : Object
    {
        public string[] fontNames;
        public Font(string name) { m_Name = name; fontNames = new[] { name }; }
    }
}
