// Stand-in for Unity's static services: Time (driven by Engine.Frame), PlayerPrefs (in memory, int,
// float and string kept apart), Debug, Application, Screen, Input (keys a test presses), Random and
// Resources (blank placeholders for the asked path: the game's art is not here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Here this grows only by each frame's dt, unlike Unity, where it follows the wall clock.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt; deltaTime = dt * timeScale;
            time += deltaTime; unscaledTime += dt; realtimeSinceStartup += dt;
        }
        internal static void Reset() { deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = 0f; timeScale = 1f; frameCount = 0; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value ?? "";
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteKey(string key) => prefs.Remove(key);
        public static void DeleteAll() => prefs.Clear();
        /// <summary>
        /// Does nothing: prefs live only in memory and are lost when the process ends, unlike
        /// Unity, which writes them to disk.
        /// </summary>
        public static void Save() { }
        /// <summary>Stand-in only: every key stored now.</summary>
        public static IEnumerable<string> Keys => prefs.Keys.ToList();
    }

    public static class Debug
    {
        /// <summary>Stand-in only: every message logged, in order.</summary>
        public static readonly List<string> Messages = new List<string>();
        public static void Log(object message) => Messages.Add(message?.ToString() ?? "Null");
        public static void Log(object message, Object context) => Log(message);
        /// <summary>
        /// Warnings and errors join the same list as plain messages, with no level kept, unlike
        /// Unity, which records each entry's type.
        /// </summary>
        public static void LogWarning(object message) => Log(message);
        public static void LogWarning(object message, Object context) => Log(message);
        public static void LogError(object message) => Log(message);
        public static void LogError(object message, Object context) => Log(message);
        /// <summary>Stand-in only: every exception logged, in order.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static void LogException(Exception e) { Exceptions.Add(e); Log(e); }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
    }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer here, unlike Unity, which reports the platform actually running the
        /// game.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>The device's language; a test may set it.</summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        /// <summary>The device's network; a test may set it.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string identifier { get; set; } = "com.example.game";
        public static string version => "1.0";
        public static bool runInBackground { get; set; }
        /// <summary>Stand-in only: the URLs opened, in order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();
        /// <summary>Stand-in only: true once Quit was called.</summary>
        public static bool QuitCalled { get; private set; }
        public static void OpenURL(string url) => OpenedUrls.Add(url);
        /// <summary>
        /// Only sets the flag and the program runs on, unlike Unity, where Quit ends a built
        /// player.
        /// </summary>
        public static void Quit() => QuitCalled = true;
        internal static void Reset() { OpenedUrls.Clear(); QuitCalled = false; systemLanguage = SystemLanguage.English; internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed and settable here, unlike Unity, where these are read-only and give the real
        /// screen size.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Mouse0 = 323 }
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        /// <summary>Stand-in only: the key counts as pressed during the next frame.</summary>
        public static void PressKey(KeyCode key) => down.Add(key);
        /// <summary>Stand-in only: where the pointer is.</summary>
        public static void SetMouse(Vector3 position) => mousePosition = position;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static Vector3 mousePosition { get; private set; }
        internal static void EndFrame() => down.Clear();
        internal static void Reset() { EndFrame(); mousePosition = Vector3.zero; }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 1, so every run draws the same sequence until InitState is called, unlike
        /// Unity, which seeds itself anew at each start.
        /// </summary>
        static System.Random rng = new System.Random(1);
        public static void InitState(int seed) => rng = new System.Random(seed);
        public static float value => (float)rng.NextDouble();
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));
    }

    public static class Resources
    {
        /// <summary>A blank placeholder of the asked type named after the path's last part: the game's art is not here.</summary>
        public static Object Load(string path) => Load(path, typeof(GameObject));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        /// <summary>
        /// Never gives null: an unknown path yields a placeholder, unlike Unity, which returns null
        /// for an asset it cannot find.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            string n = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject))
            {
                if (!prefabs.TryGetValue(path, out var go) || go == null)
                {
                    go = Engine.Prefab(n);
                    prefabs[path] = go;
                }
                return go;
            }
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = n;
            return o;
        }
        public static T GetBuiltinResource<T>(string path) where T : Object => Load<T>(path);
        public static Object GetBuiltinResource(Type type, string path) => Load(path, type);
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    }
}
