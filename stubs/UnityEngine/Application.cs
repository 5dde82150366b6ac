// Stand-in for the Unity engine's Application, Time, Screen, Resources and Debug (own code, written from the game's calls).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Scene loading and application settings.</summary>
    public static class Application
    {
        /// <summary>Loads a registered scene; during a frame it takes effect at the end of that frame.</summary>
        public static void LoadLevel(string name) => Player.LoadLevel(name);

        public static void LoadLevel(int index) => Player.LoadLevel(index);

        public static string loadedLevelName { get; internal set; } = "";

        public static int loadedLevel { get; internal set; } = -1;

        public static int targetFrameRate { get; set; } = -1;

        internal static void Reset()
        {
            loadedLevelName = "";
            loadedLevel = -1;
            targetFrameRate = -1;
        }
    }

    /// <summary>Frame time: a fixed 0.02 s per frame.</summary>
    public static class Time
    {
        public static float deltaTime => 0.02f;

        public static float fixedDeltaTime => 0.02f;

        public static float time { get; internal set; }

        public static int frameCount { get; internal set; }
    }

    /// <summary>The fixed screen of the stand-in.</summary>
    public static class Screen
    {
        public static int width => 1280;

        public static int height => 720;
    }

    /// <summary>Assets the host registered under a path.</summary>
    public static class Resources
    {
        private static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();

        public static void Register(string path, params Object[] registered)
        {
            foreach (Object o in registered)
            {
                assets.Add(new KeyValuePair<string, Object>(path.Trim('/'), o));
            }
        }

        /// <summary>Everything registered under the path or a path below it.</summary>
        public static Object[] LoadAll(string path)
        {
            string p = path.Trim('/');
            var found = new List<Object>();
            foreach (KeyValuePair<string, Object> a in assets)
            {
                if (p.Length == 0 || a.Key == p || a.Key.StartsWith(p + "/", StringComparison.Ordinal))
                {
                    found.Add(a.Value);
                }
            }
            return found.ToArray();
        }

        internal static void Reset() => assets.Clear();
    }

    /// <summary>Logging to standard error.</summary>
    public static class Debug
    {
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);

        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }
}
