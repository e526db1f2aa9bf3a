// Stand-in for the Unity engine's static services: Mathf, Random, Time, Debug, Screen, PlayerPrefs (in memory, kept in a file when the host names one).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static float Ceil(float f) { return (float)Math.Ceiling(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static float Clamp01(float v) { return v < 0f ? 0f : v > 1f ? 1f : v; }
        // The signed turn from current to target, in degrees, within -180..180.
        public static float DeltaAngle(float current, float target)
        {
            float d = (target - current) % 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }
        public static bool Approximately(float a, float b)
        {
            return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), 1.1754944E-38f * 8f);
        }
    }

    public static class Random
    {
        static System.Random rng = new System.Random(12345);
        internal static void Reset() { rng = new System.Random(12345); }
        // int: min inclusive, max exclusive (min when equal); float: both inclusive.
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
        public static float value { get { return (float)rng.NextDouble(); } }
        public static Quaternion rotation { get { return Quaternion.Euler(new Vector3(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f))); } }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get { return (float)World.Now; } }
    }

    // Writes to the console's error stream, beside what the host prints.
    public static class Debug
    {
        static void Write(string kind, object message) { Console.Error.WriteLine(kind + message); }
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        static string file;
        // Forgets the values and the file; the file itself stays as it is.
        internal static void Reset() { file = null; prefs.Clear(); }

        // The file the values are kept in (null: in memory only). Setting it reads the values it holds; every later
        // change is written back at once, one key a line: "i" or "s", a tab, the key, a tab, the value.
        internal static string File
        {
            get { return file; }
            set
            {
                file = value;
                prefs.Clear();
                if (file == null || !System.IO.File.Exists(file)) return;
                foreach (string line in System.IO.File.ReadAllLines(file))
                {
                    string[] fields = line.Split(new[] { '\t' }, 3);
                    if (fields.Length < 3) continue;
                    prefs[fields[1]] = fields[0] == "i" ? (object)int.Parse(fields[2], System.Globalization.CultureInfo.InvariantCulture) : fields[2];
                }
            }
        }

        static void Set(string key, object value)
        {
            object old;
            if (prefs.TryGetValue(key, out old) && old.Equals(value)) return;
            prefs[key] = value;
            Save();
        }

        static void Save()
        {
            if (file == null) return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> p in prefs)
            {
                lines.Add((p.Value is int ? "i\t" : "s\t") + p.Key + "\t" + (p.Value is int ? ((int)p.Value).ToString(System.Globalization.CultureInfo.InvariantCulture) : p.Value));
            }
            System.IO.File.WriteAllLines(file, lines);
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : 0; }
        public static string GetString(string key) { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : ""; }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { if (prefs.Remove(key)) Save(); }
        public static void DeleteAll() { prefs.Clear(); Save(); }
    }
}
