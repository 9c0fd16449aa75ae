// Stand-in for UnityEngine's runtime services (Unity is not on this machine): Time (a fixed 0.02 s
// frame), Debug (to the console), PlayerPrefs (in a file), Application, Screen, Resources, UnityException.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class Time
    {
        public static float deltaTime => (float)Engine.FrameTime;

        /// <summary>Game time at the start of this frame: 0.02 s for each frame run before it.</summary>
        public static float time => (float)Engine.Now;
    }

    public class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(Text(message));
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + Text(message));

        private static string Text(object message) => message?.ToString() ?? "Null";
    }

    /// <summary>
    /// Kept in PlayerPrefs.json in Application.persistentDataPath: read at the first use after a
    /// start, written at each set.
    /// </summary>
    public class PlayerPrefs
    {
        private static Dictionary<string, object> values;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
                        values[pair.Key] = pair.Value.ValueKind == JsonValueKind.String ? pair.Value.GetString() : pair.Value.GetInt32();
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static bool HasKey(string key) => Values.ContainsKey(key);

        private static void Set(string key, object value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        /// <summary>Forgets the values read, as a new start of the program does.</summary>
        internal static void Forget() => values = null;
    }

    /// <summary>The values are set by the host.</summary>
    public class Application
    {
        public static string version { get; set; } = "1.0";
        public static string persistentDataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "save");
    }

    /// <summary>Pixels; 1080 x 2160 unless the host sets them.</summary>
    public class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 2160;
    }

    public static class Resources
    {
        /// <summary>
        /// The asset the host added under that path; for a TextAsset else the text of a file
        /// Resources/path.* in any Resources folder copied beside the program.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            foreach (var pair in Engine.Assets)
                if (pair.Key == path && pair.Value is T asset) return asset;
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (var folder in Directory.EnumerateDirectories(AppContext.BaseDirectory, "Resources", SearchOption.AllDirectories))
            {
                string directory = Path.Combine(folder, Path.GetDirectoryName(path) ?? "");
                if (!Directory.Exists(directory)) continue;
                string file = Directory.EnumerateFiles(directory, Path.GetFileName(path) + ".*").FirstOrDefault();
                if (file != null) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T;
            }

            return null;
        }

        /// <summary>Every asset the host added at or below that path ("" for all), in the order added.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string prefix = path.TrimEnd('/') + "/";
            return Engine.Assets
                .Where(pair => path.Length == 0 || pair.Key == path || pair.Key.StartsWith(prefix))
                .Select(pair => pair.Value).OfType<T>().ToArray();
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
