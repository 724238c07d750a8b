// Stand-in for Unity's engine: time, input that the host sets, the application's paths, logging,
// Resources (assets the host registers) and the scene manager (the host's build list and scene builders).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// This is always a 1/60 s frame times timeScale. In Unity it follows the real length of
        /// each frame.
        /// </summary>
        public static float deltaTime => Engine.FrameTime * timeScale;
        public static float time { get; internal set; }
        public static int frameCount { get; private set; }
        internal static float levelLoadTime;
        public static float timeSinceLevelLoad => time - levelLoadTime;
        internal static void BeginFrame() { frameCount++; time += deltaTime; }
    }

    public enum KeyCode
    {
        Tab, Return, Escape, Space, Backslash,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha9,
        A, D, E, R, S, T, W,
        DownArrow, LeftShift
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, int> held = new Dictionary<string, int>(); // name -> frame it went down

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static bool GetButton(string buttonName) => held.ContainsKey(buttonName);
        public static bool GetButtonDown(string buttonName) => held.TryGetValue(buttonName, out int f) && f == Time.frameCount;
        public static bool GetKey(KeyCode key) => GetButton("key " + key);
        public static bool GetKeyDown(KeyCode key) => GetButtonDown("key " + key);
        public static bool GetMouseButton(int button) => GetButton("mouse " + button);
        public static bool GetMouseButtonDown(int button) => GetButtonDown("mouse " + button);
        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }

        // ---- host side ----
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        /// <summary>Holds or releases a button; a key is "key Return", a mouse button "mouse 0".</summary>
        public static void SetButton(string buttonName, bool down)
        {
            if (!down) held.Remove(buttonName);
            else if (!held.ContainsKey(buttonName)) held[buttonName] = Time.frameCount + 1;
        }
        public static void ResetAll() { axes.Clear(); held.Clear(); }
    }

    public static class Application
    {
        public static string dataPath { get; set; } = "Assets";
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>True, as in the editor and a development build; a test may set it false to play a release build.</summary>
        public static bool isDebugBuild { get; set; } = true;
    }

    public static class Resources
    {
        static readonly List<(string path, Object asset)> assets = new List<(string, Object)>();

        /// <summary>Host side: registers an asset under a Resources folder, by its name.</summary>
        public static void Register(string folder, Object asset) => assets.Add((folder + "/" + asset.name, asset));
        public static void Clear() => assets.Clear();
        public static T Load<T>(string path) where T : Object => assets.Where(a => a.path == path).Select(a => a.asset).OfType<T>().FirstOrDefault();
        public static T[] LoadAll<T>(string path) where T : Object =>
            assets.Where(a => a.path.StartsWith(path + "/")).OrderBy(a => a.path, StringComparer.Ordinal).Select(a => a.asset).OfType<T>().ToArray();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<string> buildList = new List<string>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active;
        static string pending;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName)
        {
            if (buildList.Contains(sceneName)) pending = sceneName;
            else Console.Error.WriteLine($"Scene '{sceneName}' couldn't be loaded because it is not in the build list.");
        }
        /// <summary>
        /// An index outside the build list throws here. Unity logs an error instead.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => LoadScene(buildList[sceneBuildIndex]);

        // ---- host side ----
        /// <summary>Adds a scene to the build list (index = order added), with the code that builds it (none: it loads empty).</summary>
        public static void AddScene(string sceneName, Action builder)
        {
            buildList.Add(sceneName);
            if (builder != null) builders[sceneName] = builder;
        }
        public static void ClearBuildList() { buildList.Clear(); builders.Clear(); }

        /// <summary>Loads a scene now: everything not kept by DontDestroyOnLoad goes, the builder runs, then what it built wakes.</summary>
        public static void LoadNow(string sceneName)
        {
            pending = null;
            Engine.DestroyScene();
            Physics.Reset();
            active = new Scene { name = sceneName };
            Time.levelLoadTime = Time.time;
            builders.TryGetValue(sceneName, out Action builder);
            Engine.Build(builder);
        }
        internal static void LoadPending() { if (pending != null) LoadNow(pending); }
    }
}
