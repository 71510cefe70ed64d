// Stand-in for Unity's runtime services: Time, Input, Screen, Application, PlayerPrefs (kept in a
// file under persistentDataPath), Resources, Debug and SceneManager.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; } = 1 / 60f;
        /// <summary>
        /// Fixed at 0.02 and read-only in this stub, whereas Unity's fixedDeltaTime has that
        /// default but can be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode { Escape, F }

    public static class Input
    {
        /// <summary>Set by the host: a phone held upright gives (0, -1, 0).</summary>
        public static Vector3 acceleration { get; set; } = new Vector3(0, -1, 0);
        public static bool GetKeyDown(KeyCode key) => Host.keys.Contains(key);
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1, SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1080 by 1920 here, whatever the display, while Unity reports the real screen
        /// size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public enum SystemLanguage { English, Russian, Ukrainian }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        internal static bool quitRequested;

        public static SystemLanguage systemLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName switch
        {
            "ru" => SystemLanguage.Russian,
            "uk" => SystemLanguage.Ukrainian,
            _ => SystemLanguage.English
        };
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string persistentDataPath =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "unity-standin");

        /// <summary>
        /// Only prints the address; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        /// <summary>
        /// Prints and sets a flag instead of closing the player as Unity does.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("Application quits");
            quitRequested = true;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string File => Path.Combine(Application.persistentDataPath, "prefs.json");

        static Dictionary<string, string> Prefs => prefs ??= System.IO.File.Exists(File)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
            : new Dictionary<string, string>();

        /// <summary>
        /// Every set writes the whole dictionary to disk at once, whereas Unity writes prefs on
        /// Save or on quit.
        /// </summary>
        static void Set(string key, string value)
        {
            Prefs[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(prefs));
        }

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static int GetInt(string key, int defaultValue = 0) =>
            Prefs.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue;
        public static void SetString(string key, string value) => Set(key, value);
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) ? v : defaultValue;

        public static void DeleteAll()
        {
            prefs = new Dictionary<string, string>();
            if (System.IO.File.Exists(File)) System.IO.File.Delete(File);
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Host.resources.TryGetValue(path, out var o) ? o as T : null;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Host.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Host.sceneName };
    }
}
