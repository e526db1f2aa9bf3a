// Stand-in for the Unity engine's remaining parts: Renderer, TrailRenderer, Light, LensFlare, Camera, TextAsset, Resources,
// Font and the attributes RequireComponent, SerializeField, HideInInspector.
using System;
using System.IO;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }
        public int sortingOrder;
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public class TrailRenderer : Renderer
    {
        public float startWidth = 1f;
        public float endWidth = 1f;
        public float time = 5f;
        public bool autodestruct;
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
        public float range = 10f;
    }

    public class LensFlare : Behaviour
    {
        public float brightness = 1f;
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 1f;
        public bool orthographic;
        public float depth;
        public static Camera main { get { GameObject g = GameObject.FindGameObjectWithTag("MainCamera"); return g == null ? null : g.GetComponent<Camera>(); } }
    }

    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; internal set; }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text ?? ""); } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        // A registered prefab, else a TextAsset read from ResourcesPath/<path>.xml, .txt or the exact name, else null.
        public static Object Load(string path)
        {
            GameObject prefab;
            if (World.Prefabs.TryGetValue(path, out prefab)) return prefab;
            foreach (string ext in new[] { ".xml", ".txt", "" })
            {
                string file = Path.Combine(EngineHost.ResourcesPath, path + ext);
                if (File.Exists(file))
                    return new TextAsset(File.ReadAllText(file)) { m_Name = Path.GetFileNameWithoutExtension(path) };
            }
            return null;
        }
        public static Object Load(string path, Type type) { Object o = Load(path); return type.IsInstanceOfType(o) ? o : null; }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}

namespace UnityEngine
{
    public sealed class Font : Object
    {
        public string[] fontNames = new string[0];
        public Font() { }
        public Font(string name) { m_Name = name; fontNames = new[] { name }; }
    }
}
