// Stand-in for Unity's static services (UnityEngine): Debug (to standard error, the player's log),
// Input (set by the host), PlayerPrefs (one JSON file on disk) and JsonUtility (System.Text.Json
// over public fields). Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }
    }

    /// <summary>The mouse, or one finger: a press or a release lasts exactly one frame.</summary>
    public static class Input
    {
        private static bool down;
        private static bool up;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button)
        {
            return down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return up;
        }

        /// <summary>The host presses at a screen point for the next frame.</summary>
        public static void Press(Vector3 at)
        {
            mousePosition = at;
            down = true;
        }

        /// <summary>The host releases at a screen point for the next frame.</summary>
        public static void Release(Vector3 at)
        {
            mousePosition = at;
            up = true;
        }

        internal static void EndFrame()
        {
            down = false;
            up = false;
        }
    }

    /// <summary>
    /// Kept in the file that PLAYERPREFS_FILE names, else in the user's
    /// ~/.config/unity3d/PlayerPrefs.json; written on every set.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "PlayerPrefs.json");

        private static readonly Dictionary<string, string> values = File.Exists(path)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
            : new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue)
        {
            return values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, JsonSerializer.Serialize(values));
        }

        public static int GetInt(string key, int defaultValue)
        {
            return int.TryParse(GetString(key, null), out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }
}
