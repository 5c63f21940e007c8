// Stand-in for the Unity engine's runtime services: Time, Input, PlayerPrefs, Application, Debug, Gizmos, Screen, Social.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        static double now;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        /// <summary>
        /// Each frame lasts a fixed 0.02 seconds times timeScale, unlike Unity, which measures the
        /// real frame.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
        public static float time => (float)now;
        public static double timeAsDouble => now;
        internal static void Advance() => now += deltaTime;
        internal static void Reset()
        {
            now = 0;
            timeScale = 1;
        }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
        public static bool GetButton(string name) => held.Contains(name) || down.Contains(name);
        public static bool GetButtonDown(string name) => down.Contains(name);
        public static bool GetKey(KeyCode key) => keys.Contains(key);

        /// <summary>
        /// Input here comes only from these setters, not from devices as in Unity.
        /// </summary>
        public static void SetAxis(string name, float value) => axes[name] = value;
        /// <summary>The button is down for the next frame only.</summary>
        public static void PressButton(string name) => down.Add(name);
        public static void SetButton(string name, bool on)
        {
            if (on && held.Add(name)) down.Add(name);
            if (!on) held.Remove(name);
        }
        public static void SetKey(KeyCode key, bool on)
        {
            if (on) keys.Add(key);
            else keys.Remove(key);
        }
        internal static void EndFrame() => down.Clear();
        internal static void Reset()
        {
            axes.Clear();
            held.Clear();
            down.Clear();
            keys.Clear();
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in memory for the process only and are never written to disk, unlike
        /// Unity's.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability => NetworkReachability.NotReachable;
        public static int loadedLevel => Engine.activeScene;
        public static void LoadLevel(int index) => Engine.pendingScene = index;
        public static void LoadLevel(string name) => LoadLevel(Engine.SceneIndex(name));
        public static AsyncOperation LoadLevelAsync(string name) =>
            Engine.pendingAsync = new AsyncOperation { scene = Engine.SceneIndex(name) };
        public static void OpenURL(string url) => Debug.Log("[url] open " + url);
        public static void Quit()
        {
            // Quit only logs and raises a flag, whereas a Unity player would close.
            Debug.Log("[app] quit");
            Engine.quitRequested = true;
        }
    }

    /// <summary>
    /// Log lines are held until Flush, which prints each distinct line once, in order of first
    /// appearance, with its count when repeated: the console's Collapse.
    /// </summary>
    public static class Debug
    {
        static readonly List<string> lines = new List<string>();
        static readonly Dictionary<string, int> counts = new Dictionary<string, int>();
        /// <summary>Where log lines go; a host or test may swap it.</summary>
        public static TextWriter Out = Console.Out;

        public static void Log(object message) => Write(message == null ? "Null" : message.ToString());
        public static void LogError(object message) => Write("ERROR " + message);
        static void Write(string line)
        {
            counts.TryGetValue(line, out int n);
            if (n == 0) lines.Add(line);
            counts[line] = n + 1;
        }
        public static void Flush()
        {
            foreach (string line in lines) Out.WriteLine(counts[line] > 1 ? line + " (x" + counts[line] + ")" : line);
            lines.Clear();
            counts.Clear();
        }
        /// <summary>
        /// Draws nothing, unlike Unity, which shows the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, unlike Unity, which reports the real window size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    /// <summary>Sign-in stand-in: nobody is ever signed in.</summary>
    public static class Social
    {
        public class LocalUser
        {
            public bool authenticated => false;
        }
        public static LocalUser localUser { get; } = new LocalUser();
        public static void ReportScore(long score, string board, Action<bool> callback) => callback(false);
        public static void ShowLeaderboardUI() => Debug.Log("[social] leaderboard: nobody is signed in");
    }
}
