// Stand-in for the Unity engine (UnityEngine): time, input, application and scenes, prefs, log, layers, attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
        }

        internal static void Reset()
        {
            timeScale = 1;
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0;
        }
    }

    public enum KeyCode
    {
        Escape = 27, A = 97, D = 100, S = 115, W = 119, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
    }

    public enum TouchPhase
    {
        Began, Moved, Ended, Canceled,
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Fed by the host through EngineHost.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static Touch[] touchList = new Touch[0];
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int index) => touchList[index];
        public static Touch[] touches => touchList.ToArray();

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            touchList = new Touch[0];
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are fixed at 1280 by 800 in this stub, unlike Unity, where they give
        /// the size of the actual screen or window.
        /// </summary>
        public static int width => 1280;
        public static int height => 800;
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5, WindowsEditor = 7, Android = 11,
    }

    public class AsyncOperation
    {
        internal string sceneName;
        internal bool additive;
        internal int framesLeft;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public static class Application
    {
        /// <summary>The single scene last loaded; additive loads leave it as it is.</summary>
        public static string loadedLevelName { get; internal set; } = "";
        /// <summary>
        /// Gives whatever EngineHost.platform holds, which is Android after EngineHost.Reset,
        /// unlike Unity, which reports the platform the player really runs on.
        /// </summary>
        public static RuntimePlatform platform => EngineHost.platform;

        static AsyncOperation Queue(string name, bool additive, int frames)
        {
            var op = new AsyncOperation { sceneName = name, additive = additive, framesLeft = frames };
            World.loads.Add(op);
            return op;
        }

        /// <summary>Loads take effect at the frame's end; async ones a frame later.</summary>
        public static void LoadLevel(string name) => Queue(name, false, 0);
        public static void LoadLevelAdditive(string name) => Queue(name, true, 0);
        public static AsyncOperation LoadLevelAsync(string name) => Queue(name, false, 1);
        public static AsyncOperation LoadLevelAdditiveAsync(string name) => Queue(name, true, 1);

        public static void Quit()
        {
            // In this stub Quit only sets EngineHost.quitRequested and logs a line, and frames
            // keep running whenever the host calls them, unlike a Unity player, which shuts down.
            EngineHost.quitRequested = true;
            Debug.Log("Application.Quit");
        }

        public static void OpenURL(string url)
        {
            // No browser is opened in this stub: the address is added to EngineHost.openedUrls and
            // logged, whereas Unity hands it to the system to open.
            EngineHost.openedUrls.Add(url);
            Debug.Log("Application.OpenURL " + url);
        }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Log(message?.ToString());
        public static void LogError(object message) => EngineHost.Log("Error: " + message);
        public static void LogException(Exception e) => EngineHost.Log("Exception: " + e);
    }

    public static class Resources
    {
        public static Object Load(string path) => Assets.Load(path);
    }

    /// <summary>Layer names from the project's settings file (ProjectSettings/Layers.txt: "index name").</summary>
    public struct LayerMask
    {
        static Dictionary<int, string> names;
        int mask;

        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int m) => new LayerMask { mask = m };

        static Dictionary<int, string> Names
        {
            get
            {
                if (names == null)
                {
                    names = new Dictionary<int, string>();
                    foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt")).Where(l => l.Trim().Length > 0))
                    {
                        string[] parts = line.Trim().Split(new[] { ' ' }, 2);
                        names[int.Parse(parts[0])] = parts[1];
                    }
                }
                return names;
            }
        }

        public static int NameToLayer(string layerName) => Names.Where(n => n.Value == layerName).Select(n => n.Key).DefaultIfEmpty(-1).First();
        public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public readonly string menuItem;
        public ContextMenu(string itemName) { menuItem = itemName; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single, Additive,
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Raised when a scene loads: the host builds that scene's objects here.</summary>
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static void RaiseLoaded(string name, bool additive) =>
            sceneLoaded?.Invoke(new Scene { name = name }, additive ? LoadSceneMode.Additive : LoadSceneMode.Single);

        internal static void Reset() => sceneLoaded = null;
    }
}
