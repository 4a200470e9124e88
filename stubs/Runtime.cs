// Stand-in for the game engine's runtime services (UnityEngine): time, screen, level loading,
// saved preferences, logging, input set by the host, and script attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float fixedTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
    }

    public static class Screen
    {
        public static int width = 800;
        public static int height = 600;
        /// <summary>
        /// Takes effect at once here. In Unity, a resolution change happens only when the current
        /// frame is finished.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen, int refreshRate) { width = w; height = h; }
    }

    public static class Application
    {
        public static int loadedLevel;
        // Applied at the end of the frame.
        public static void LoadLevel(int level) { Host.pendingLevel = level; }
        /// <summary>
        /// Only logs the address, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    // Kept in a plain text file, one "key=value" a line, at Host.PlayerPrefsPath.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> Load()
        {
            var values = new Dictionary<string, int>();
            if (File.Exists(Host.PlayerPrefsPath))
                foreach (string line in File.ReadAllLines(Host.PlayerPrefsPath))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
                }
            return values;
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Load().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            var values = Load();
            values[key] = value;
            File.WriteAllLines(Host.PlayerPrefsPath, values.Select(kv => kv.Key + "=" + kv.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Log(message == null ? "Null" : message.ToString()); }
    }

    public enum KeyCode { Space = 32, LeftControl = 306 }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static Touch[] touches = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class AsyncOperation
    {
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
