// Stand-in for the engine's player loop: scene objects, the life-cycle messages, the frame order
// (fixed steps with 2D physics, Start, Update, tweens, LateUpdate, then destruction and scene
// loads) and the game clock, which moves 1/60 s a frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives a simulated player loop in which each Frame advances the clock by a fixed 1/60 s,
    /// runs the fixed steps with 2D physics, then Start, Update, the OnUpdate hook and LateUpdate,
    /// and finally any due destructions and a pending scene load. Scene objects hang under roots.
    /// Refresh sends Awake, OnEnable and OnDisable as active and enabled state changes, and only
    /// started behaviours in the running list get frame messages. Messages are found by reflection
    /// and cached per type and name, and an exception inside one is logged and counted while the
    /// frame goes on.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Behaviour> running = new List<Behaviour>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<Assembly> assemblies = new List<Assembly> { typeof(Engine).Assembly };
        static string pendingScene;

        /// <summary>Where the game's log lines and the device's answers go.</summary>
        public static TextWriter Out = Console.Out;

        /// <summary>Run once a frame after Update; the tween engine hangs here.</summary>
        public static event Action OnUpdate;

        public static int ExceptionCount { get; private set; }

        public static void RegisterAssembly(Assembly a)
        {
            if (!assemblies.Contains(a)) assemblies.Add(a);
        }

        internal static Type FindType(string name)
        {
            foreach (var a in assemblies)
                foreach (var t in a.GetTypes())
                    if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
            return null;
        }

        internal static IEnumerable<GameObject> Roots => roots.ToArray();

        internal static void AddRoot(GameObject g)
        {
            if (!g.isTemplate && !roots.Contains(g)) roots.Add(g);
        }

        internal static void RemoveRoot(GameObject g) => roots.Remove(g);

        internal static IEnumerable<GameObject> AllObjects()
        {
            var l = new List<GameObject>();
            foreach (var r in roots) Walk(r.transform, l);
            return l;
        }

        static void Walk(Transform t, List<GameObject> l)
        {
            if (t.destroyed) return;
            l.Add(t.gameObject);
            foreach (var c in t.children.ToArray()) Walk(c, l);
        }

        internal static List<T> FindAll<T>() where T : Object
        {
            var l = new List<T>();
            foreach (var g in AllObjects())
            {
                if (!g.activeInHierarchy) continue;
                if (g is T tg) l.Add(tg);
                foreach (var c in g.components)
                    if (!c.destroyed && c is T t && (!(c is Behaviour b) || b.enabled)) l.Add(t);
            }
            return l;
        }

        // ---- life cycle -------------------------------------------------------------------

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.InScene && c.gameObject.activeInHierarchy) Refresh(c.gameObject);
        }

        /// <summary>Brings every object under g up to date with its active and enabled state:
        /// Awake the first time an object runs, then OnEnable / OnDisable as it turns on or off.</summary>
        internal static void Refresh(GameObject g)
        {
            var list = new List<GameObject>();
            Walk(g.transform, list);
            foreach (var o in list) RefreshOne(o);
        }

        static void RefreshOne(GameObject g)
        {
            bool run = g.InScene && g.activeInHierarchy;
            if (run && !g.awoken)
            {
                g.awoken = true;
                foreach (var c in g.components.ToArray())
                    if (c is Behaviour b && !b.awoken && !b.destroyed && g.activeInHierarchy && !g.destroyed)
                    {
                        b.awoken = true;
                        Send(b, "Awake");
                        if (b.m_Enabled && !b.enabledNow && g.activeInHierarchy && !b.destroyed) Enable(b);
                    }
            }
            foreach (var c in g.components.ToArray())
            {
                if (!(c is Behaviour b) || b.destroyed) continue;
                if (run && !b.awoken && g.activeInHierarchy)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                bool on = g.InScene && g.activeInHierarchy && b.m_Enabled && !b.destroyed;
                if (on && !b.enabledNow) Enable(b);
                else if (!on && b.enabledNow) Disable(b);
            }
        }

        static void Enable(Behaviour b)
        {
            b.enabledNow = true;
            running.Add(b);
            Send(b, "OnEnable");
        }

        static void Disable(Behaviour b)
        {
            b.enabledNow = false;
            running.Remove(b);
            Send(b, "OnDisable");
        }

        internal static void QueueDestroy(Object o, float delay = 0) => destroyQueue.Add((o, Time.time + delay));

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                var list = new List<GameObject>();
                Walk(g.transform, list);
                foreach (var x in list)
                    foreach (var c in x.components.ToArray())
                        if (c is Behaviour b && b.enabledNow) Disable(b);
                foreach (var x in list)
                    foreach (var c in x.components.ToArray())
                    {
                        if (c is Behaviour b && b.awoken) Send(b, "OnDestroy");
                        c.destroyed = true;
                    }
                var t = g.transform;
                if (t.parentInternal != null) t.parentInternal.children.Remove(t);
                else roots.Remove(g);
                foreach (var x in list) x.destroyed = true;
                Physics2D.Forget(list);
            }
            else if (o is Component c)
            {
                if (c is Transform) return;
                if (c is Behaviour b)
                {
                    if (b.enabledNow) Disable(b);
                    if (b.awoken) Send(b, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static MethodInfo Message(Type t, string name)
        {
            if (messages.TryGetValue((t, name), out var m)) return m;
            for (Type x = t; x != null && x != typeof(MonoBehaviour) && x != typeof(Behaviour); x = x.BaseType)
            {
                foreach (var mi in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
                if (m != null) break;
            }
            messages[(t, name)] = m;
            return m;
        }

        internal static bool Has(Component c, string name) => Message(c.GetType(), name) != null;

        /// <summary>Calls a message the way the engine does: an exception is logged and the frame goes on.</summary>
        internal static void Send(Component c, string name, object arg = null)
        {
            var m = Message(c.GetType(), name);
            if (m == null) return;
            try
            {
                m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
            }
        }

        public static void LogException(Exception e)
        {
            ExceptionCount++;
            Out.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message);
            Out.WriteLine(e.StackTrace);
        }

        /// <summary>Sends a message to every running behaviour of the object.</summary>
        internal static void SendToObject(GameObject g, string name, object arg)
        {
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour b && b.enabledNow) Send(b, name, arg);
        }

        public static void Broadcast(string name, object arg = null)
        {
            foreach (var b in running.ToArray())
                if (b.enabledNow && b is MonoBehaviour) Send(b, name, arg);
        }

        // ---- frames and scenes ------------------------------------------------------------

        public static void LoadScene(string name) => pendingScene = name;

        static void DoLoadScene(string name)
        {
            pendingScene = null;
            foreach (var r in roots.ToArray())
                if (!r.keepOnLoad) DestroyNow(r);
            var type = FindType(name) ?? throw new InvalidOperationException("No scene " + name);
            new GameObject(name).AddComponent(type);
            SceneManagement.SceneManager.RaiseLoaded(name);
        }

        /// <summary>Starts a scene at once, as the host does with the first one.</summary>
        public static void StartScene(string name) => DoLoadScene(name);

        public static void Frame()
        {
            Time.Advance();
            Input.BeginFrame();
            Time.fixedAccumulator += Time.deltaTime;
            while (Time.fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                Time.fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                Time.fixedUnscaledTime = Time.unscaledTime;
                foreach (var b in running.ToArray())
                    if (b.enabledNow && b.started) Send(b, "FixedUpdate");
                Physics2D.Step();
            }
            StartPending();
            foreach (var b in running.ToArray())
                if (b.enabledNow && b.started) Send(b, "Update");
            try { OnUpdate?.Invoke(); }
            catch (Exception e) { LogException(e); }
            // Behaviours added during Update start before the end of the frame, as in the engine,
            // so before the next physics step.
            StartPending();
            foreach (var b in running.ToArray())
                if (b.enabledNow && b.started) Send(b, "LateUpdate");
            foreach (var d in destroyQueue.ToArray())
                if (d.at <= Time.time)
                {
                    destroyQueue.Remove(d);
                    DestroyNow(d.obj);
                }
            if (pendingScene != null) DoLoadScene(pendingScene);
        }

        static void StartPending()
        {
            foreach (var b in running.ToArray())
                if (b.enabledNow && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < n; i++) Frame();
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float fixedDeltaTime = Engine.FrameTime;
        public static float fixedTime { get; internal set; }
        public static float fixedUnscaledTime { get; internal set; }
        public static int frameCount { get; private set; }
        internal static float fixedAccumulator;

        internal static void Advance()
        {
            frameCount++;
            // Each frame is always one fixed 1/60 s step, however long it really took, unlike
            // Unity, which measures the real frame time.
            unscaledDeltaTime = Engine.FrameTime;
            deltaTime = Engine.FrameTime * timeScale;
            time += deltaTime;
            unscaledTime += unscaledDeltaTime;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 720 by 1280 here, unlike Unity, which reports the real screen or
        /// window size.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
    }

    public static class Input
    {
        internal static bool held, wasHeld;
        static bool down, up;
        internal static Vector3 pointer;

        public static Vector3 mousePosition => pointer;
        /// <summary>
        /// Only button 0 is tracked, so any other index always gives false, unlike Unity, which
        /// also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int b) => b == 0 && held;
        public static bool GetMouseButtonDown(int b) => b == 0 && down;
        public static bool GetMouseButtonUp(int b) => b == 0 && up;

        internal static void BeginFrame()
        {
            down = held && !wasHeld;
            up = !held && wasHeld;
            wasHeld = held;
        }
    }

    public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// A fixed identifier, unlike Unity, which returns the app's bundle identifier from its
        /// player settings.
        /// </summary>
        public static string identifier => "com.example.game";

        /// <summary>
        /// Reads the LANG environment variable and gives Chinese for a value starting with zh, else
        /// English, unlike Unity, which reports the device's own language.
        /// </summary>
        public static SystemLanguage systemLanguage =>
            (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("zh") ? SystemLanguage.Chinese : SystemLanguage.English;

        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p))
                    p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-player");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        /// <summary>
        /// Only writes a log line, and no browser opens, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) => Engine.Out.WriteLine("[device] open URL " + url);

        /// <summary>
        /// Only sends OnApplicationQuit to the running behaviours, and the loop keeps going, unlike
        /// Unity, which then closes the player.
        /// </summary>
        public static void Quit() => Engine.Broadcast("OnApplicationQuit");
    }

    public static class Handheld
    {
        /// <summary>
        /// Only writes a log line, and nothing vibrates.
        /// </summary>
        public static void Vibrate() => Engine.Out.WriteLine("[device] vibrate");
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Out.WriteLine(message);
        public static void LogError(object message) => Engine.Out.WriteLine("[error] " + message);
        public static void LogException(Exception e) => Engine.LogException(e);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        /// <summary>Raised once the scene's object exists.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>The scene changes at the end of the frame.</summary>
        public static void LoadScene(string name) => Engine.LoadScene(name);

        internal static void RaiseLoaded(string name) => sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);
    }
}
