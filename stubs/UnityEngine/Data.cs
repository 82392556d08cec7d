// Stand-in for Unity's data services: PlayerPrefs (kept in memory, loaded from and saved to a JSON file the host
// names), Resources (a table the host fills), Random (seeded by the host), Debug, SystemInfo and ColorUtility.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        private static readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private static readonly Dictionary<string, string> strings = new Dictionary<string, string>();
        private static string path;

        /// <summary>
        /// Host: keeps values in the given file from now on, and loads what it holds.
        /// </summary>
        public static void Open(string file)
        {
            Clear();
            path = file;
            if (file == null || !File.Exists(file))
            {
                return;
            }
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                JsonElement root = doc.RootElement;
                foreach (JsonProperty p in root.GetProperty("ints").EnumerateObject())
                {
                    ints[p.Name] = p.Value.GetInt32();
                }
                foreach (JsonProperty p in root.GetProperty("floats").EnumerateObject())
                {
                    floats[p.Name] = p.Value.GetSingle();
                }
                foreach (JsonProperty p in root.GetProperty("strings").EnumerateObject())
                {
                    strings[p.Name] = p.Value.GetString();
                }
            }
        }

        internal static void Clear()
        {
            ints.Clear();
            floats.Clear();
            strings.Clear();
            path = null;
        }

        public static void Save()
        {
            // With no file opened, Save writes nothing and values live only in memory; in Unity,
            // Save always writes to the platform's preference store.
            if (path == null)
            {
                return;
            }
            File.WriteAllText(path, JsonSerializer.Serialize(new Dictionary<string, object> { { "ints", ints }, { "floats", floats }, { "strings", strings } }));
        }

        public static int GetInt(string key, int defaultValue = 0) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return floats.TryGetValue(key, out float v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return strings.TryGetValue(key, out string v) ? v : defaultValue; }

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            ints[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            DeleteKey(key);
            floats[key] = value;
        }

        public static void SetString(string key, string value)
        {
            DeleteKey(key);
            strings[key] = value;
        }

        public static void DeleteKey(string key)
        {
            ints.Remove(key);
            floats.Remove(key);
            strings.Remove(key);
        }

        public static void DeleteAll()
        {
            ints.Clear();
            floats.Clear();
            strings.Clear();
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> table = new Dictionary<string, Object>();

        /// <summary>
        /// Host: makes an asset loadable under the given path.
        /// </summary>
        public static void Add(string path, Object asset)
        {
            table[path] = asset;
        }

        internal static void Clear() { table.Clear(); }

        public static T Load<T>(string path) where T : Object
        {
            // Only assets the host put in with Add can be found; Unity loads from the project's
            // Resources folders.
            return table.TryGetValue(path, out Object o) ? o as T : null;
        }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0, so every run draws the same numbers unless InitState is called; Unity
        /// picks a different seed at startup.
        /// </summary>
        private static System.Random random = new System.Random(0);

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }

        /// <summary>
        /// Both ends included.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * (random.Next(0, (1 << 24) + 1) / (float)(1 << 24));
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return ((uint)Environment.MachineName.GetHashCode()).ToString("x8", CultureInfo.InvariantCulture); }
        }
    }

    public static class ColorUtility
    {
        /// <summary>
        /// Reads #RGB, #RRGGBB and #RRGGBBAA.
        /// </summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(0, 0, 0, 0);
            // Only '#'-prefixed hex is read, so color names such as "red" and the four-digit #RGBA
            // form give false here, while Unity accepts both.
            if (string.IsNullOrEmpty(htmlString) || htmlString[0] != '#')
            {
                return false;
            }
            string hex = htmlString.Substring(1);
            if (hex.Length == 3)
            {
                hex = "" + hex[0] + hex[0] + hex[1] + hex[1] + hex[2] + hex[2];
            }
            if (hex.Length == 6)
            {
                hex += "FF";
            }
            if (hex.Length != 8 || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v))
            {
                return false;
            }
            color = new Color((v >> 24) / 255f, ((v >> 16) & 255) / 255f, ((v >> 8) & 255) / 255f, (v & 255) / 255f);
            return true;
        }
    }
}
