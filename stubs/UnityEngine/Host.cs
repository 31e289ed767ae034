// Stand-in for the Unity engine (UnityEngine): the frame loop and messages, and EngineHost, the host's own controls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// What the host (a test, the example) does that Unity's player does itself: runs frames, feeds
    /// keys and touches, builds objects as a scene holds them, and resets the world.
    /// </summary>
    public static class EngineHost
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static readonly List<string> log = new List<string>();
        /// <summary>Exceptions thrown by messages: logged, and the frame went on, as in Unity.</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();
        public static readonly List<string> openedUrls = new List<string>();
        public static bool quitRequested;

        /// <summary>Destroys every object, kept ones too, and clears time, input, prefs, scenes and logs.</summary>
        public static void Reset()
        {
            foreach (GameObject go in World.objects.Where(g => g.transform.parent == null).ToArray())
            {
                World.DestroyNow(go);
            }
            World.objects.Clear();
            World.delayedDestroys.Clear();
            World.invokes.Clear();
            World.loads.Clear();
            Physics.contacts.Clear();
            Assets.cache.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Application.loadedLevelName = "";
            SceneManager.Reset();
            Random.InitState(0);
            platform = RuntimePlatform.Android;
            log.Clear();
            exceptions.Clear();
            openedUrls.Clear();
            quitRequested = false;
        }

        /// <summary>Objects made inside get Awake and OnEnable only once build returns, as a scene's objects do.</summary>
        public static void Build(Action build)
        {
            World.deferDepth++;
            try
            {
                build();
            }
            finally
            {
                World.EndDefer();
            }
        }

        /// <summary>One frame of dt seconds of real time.</summary>
        public static void Frame(float dt = 1 / 60f) => World.Frame(dt);

        public static void Frames(int count, float dt = 1 / 60f)
        {
            for (int i = 0; i < count; i++)
            {
                World.Frame(dt);
            }
        }

        /// <summary>Runs frames until the condition holds; false if it never did within maxFrames.</summary>
        public static bool FramesUntil(Func<bool> condition, int maxFrames = 10000, float dt = 1 / 60f)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
            {
                World.Frame(dt);
            }
            return condition();
        }

        /// <summary>The key goes down, or up, in the next frame.</summary>
        public static void PressKey(KeyCode key) => Input.down.Add(key);

        public static void ReleaseKey(KeyCode key) => Input.up.Add(key);

        /// <summary>The touches the device reports from the next frame on, until set again.</summary>
        public static void SetTouches(params Touch[] touches) => Input.touchList = touches;

        internal static void Log(string line)
        {
            log.Add(line);
        }
    }

    internal static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float time)> delayedDestroys = new List<(Object, float)>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static readonly List<GameObject> deferred = new List<GameObject>();
        internal static bool buildingAsset;
        internal static int deferDepth;

        internal static bool Defer(GameObject go)
        {
            if (deferDepth > 0 && !go.isAsset)
            {
                deferred.Add(go);
                return true;
            }
            return false;
        }

        internal static void EndDefer()
        {
            if (--deferDepth > 0)
            {
                return;
            }
            var batch = deferred.ToArray();
            deferred.Clear();
            foreach (GameObject go in batch)
            {
                go.deferred = false;
            }
            foreach (GameObject go in batch)
            {
                if (go.activeInHierarchy)
                {
                    Activate(go);
                }
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Send(mb, "Awake");
            }
            if (Object.Alive(mb) && mb.enabled && mb.gameObject.activeInHierarchy)
            {
                Messages.Send(mb, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                if (Object.Alive(mb))
                {
                    Wake(mb);
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.awoken && mb.enabled)
                {
                    Messages.Send(mb, "OnDisable");
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.Alive(obj) && obj is GameObject root)
            {
                var all = root.transform.Subtree().Select(t => t.gameObject).ToList();
                var wasActive = all.Select(g => g.activeInHierarchy).ToList();
                for (int i = 0; i < all.Count; i++)
                {
                    if (wasActive[i])
                    {
                        Deactivate(all[i]);
                    }
                    foreach (MonoBehaviour mb in all[i].components.OfType<MonoBehaviour>().Where(m => m.awoken).ToArray())
                    {
                        Messages.Send(mb, "OnDestroy");
                    }
                }
                root.transform.parentField?.children.Remove(root.transform);
                foreach (GameObject g in all)
                {
                    g.components.ForEach(c => c.destroyed = true);
                    g.destroyed = true;
                    objects.Remove(g);
                }
            }
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            foreach (GameObject go in objects.ToArray())
            {
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (Object.Alive(mb) && mb.enabled && go.activeInHierarchy)
                    {
                        yield return mb;
                    }
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Running())
            {
                if (mb.started && Messages.Has(mb.GetType(), message))
                {
                    Messages.Send(mb, message);
                }
            }
        }

        static void RunStarts()
        {
            for (int round = 0; round < 16; round++)
            {
                var waiting = Running().Where(m => m.awoken && !m.started).ToArray();
                if (waiting.Length == 0)
                {
                    return;
                }
                foreach (MonoBehaviour mb in waiting)
                {
                    if (!mb.started && Object.Alive(mb) && mb.isActiveAndEnabled)
                    {
                        mb.started = true;
                        Messages.Send(mb, "Start");
                    }
                }
            }
        }

        /// <summary>Starts, FixedUpdate and physics, Update, due Invokes, LateUpdate; then at the
        /// frame's end the destroys and scene loads.</summary>
        internal static void Frame(float dt)
        {
            Time.Advance(dt);
            RunStarts();
            // FixedUpdate and the physics step run once per frame here, using the scaled frame
            // time as the step and skipped when that time is 0, unlike Unity, which runs them zero
            // or more times per frame at its fixed timestep.
            if (Time.deltaTime > 0)
            {
                Broadcast("FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            Broadcast("Update");
            foreach (var call in invokes.Where(i => i.time <= Time.time).ToArray())
            {
                invokes.Remove(call);
                if (Object.Alive(call.target) && call.target.gameObject.activeInHierarchy)
                {
                    Messages.Send(call.target, call.method);
                }
            }
            Broadcast("LateUpdate");
            Input.EndFrame();
            foreach (var d in delayedDestroys.Where(d => d.time <= Time.time).ToArray())
            {
                delayedDestroys.Remove(d);
                DestroyNow(d.obj);
            }
            foreach (AsyncOperation op in loads.ToArray())
            {
                if (op.framesLeft-- > 0)
                {
                    op.progress = 0.9f;
                    continue;
                }
                loads.Remove(op);
                Load(op);
            }
        }

        /// <summary>A single load destroys every root object that is not kept; then the host builds the
        /// scene's objects in SceneManager.sceneLoaded.</summary>
        static void Load(AsyncOperation op)
        {
            if (!op.additive)
            {
                foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToArray())
                {
                    DestroyNow(go);
                }
                Application.loadedLevelName = op.sceneName;
            }
            deferDepth++;
            try
            {
                SceneManager.RaiseLoaded(op.sceneName, op.additive);
            }
            finally
            {
                EndDefer();
            }
            op.progress = 1;
            op.isDone = true;
        }
    }

    /// <summary>Messages are found by name on the script, at any visibility, as Unity finds them.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] Find(Type type, string name)
        {
            if (!cache.TryGetValue((type, name), out MethodInfo[] found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && !m.IsGenericMethodDefinition));
                }
                cache[(type, name)] = found = list.ToArray();
            }
            return found;
        }

        internal static bool Has(Type type, string name) => Find(type, name).Length > 0;

        internal static bool Send(MonoBehaviour target, string name, object[] args = null)
        {
            int count = args?.Length ?? 0;
            MethodInfo m = Find(target.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == count);
            if (m == null)
            {
                return false;
            }
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                EngineHost.exceptions.Add(e.InnerException);
                Debug.LogException(e.InnerException);
            }
            return true;
        }
    }
}
