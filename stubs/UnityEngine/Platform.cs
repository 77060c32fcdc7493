// Stand-in for Unity's platform services (UnityEngine): Time, Input, Screen, Application, Debug,
// AudioListener, PlayerPrefs (a small text file under the user's local application-data folder)
// and SceneManagement.SceneManager.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double Now;
        public static float time => (float)Now;
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    /// <summary>What is held or pressed holds for the frame it is set for.</summary>
    public static class Input
    {
        private static readonly HashSet<string> sButtons = new HashSet<string>();
        private static readonly HashSet<KeyCode> sKeys = new HashSet<KeyCode>();
        private static readonly HashSet<int> sMouse = new HashSet<int>();

        /// <summary>Host side: the Horizontal axis held this frame, -1 to 1.</summary>
        public static float Horizontal { get; set; }
        /// <summary>Host side: the touches held this frame.</summary>
        public static int touchCount { get; set; }

        /// <summary>Host side: presses a key this frame ("Jump" is the Space key).</summary>
        public static void PressKey(KeyCode key)
        {
            sKeys.Add(key);
            if (key == KeyCode.Space) sButtons.Add("Jump");
        }

        /// <summary>Host side: presses a mouse button this frame.</summary>
        public static void PressMouse(int button) => sMouse.Add(button);

        public static float GetAxis(string axisName) => axisName == "Horizontal" ? Horizontal : 0;
        public static bool GetButtonDown(string buttonName) => sButtons.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => sKeys.Contains(key);
        public static bool GetMouseButtonDown(int button) => sMouse.Contains(button);
        public static bool anyKeyDown => sKeys.Count > 0 || sMouse.Count > 0;

        internal static void EndFrame()
        {
            sButtons.Clear();
            sKeys.Clear();
            sMouse.Clear();
        }
    }

    public static class Screen
    {
        public static bool fullScreen { get; set; }
    }

    public static class Application
    {
        /// <summary>Host side: set once the game asks to quit; the loop ends.</summary>
        public static bool QuitRequested { get; private set; }
        public static void Quit() => QuitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> sValues;

        private static string FilePath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "unity-standin", "playerprefs.txt");

        /// <summary>Read back from the file at first use.</summary>
        private static Dictionary<string, string> Values
        {
            get
            {
                if (sValues == null)
                    sValues = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                return sValues;
            }
        }

        public static void SetFloat(string key, float value) => Values[key] = value.ToString("R", CultureInfo.InvariantCulture);
        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);

        public static float GetFloat(string key, float defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue;

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
        }

        public static void DeleteAll() => Values.Clear();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();

        /// <summary>Host side: what building the scene of that build index does.</summary>
        public static void Register(int buildIndex, Action build) => Scenes[buildIndex] = build;

        public static void LoadScene(int sceneBuildIndex) => PlayerLoop.LoadScene(sceneBuildIndex);
    }
}
