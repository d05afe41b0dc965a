// Stand-in for the Unity engine: time, input, saved ints, resources, scenes and the frame loop that the
// host (example/) drives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode { Escape }
    public enum TouchPhase { Moved }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 deltaPosition;
    }

    // The axes and touches hold what the host set; a key is down for the one frame after Press.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        /// <summary>
        /// An axis name the host never set gives 0 in this stub, unlike Unity, which throws an
        /// ArgumentException for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static void Press(KeyCode key) => pressed.Add(key);
    }

    // Ints in memory, written to the file the host gives, if any.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        static string file;

        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static int GetInt(string key) => ints.TryGetValue(key, out int v) ? v : 0;
        /// <summary>
        /// Each SetInt writes the whole file at once in this stub, unlike Unity, which keeps
        /// changes in memory until Save or quitting.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            ints[key] = value;
            Save();
        }
        public static void Save()
        {
            if (file != null)
            {
                File.WriteAllLines(file, ints.Select(p => p.Key + "=" + p.Value));
            }
        }
        // The host's file to keep them in; null keeps them in memory only. Either way they start afresh.
        public static void Open(string path)
        {
            file = path;
            ints.Clear();
            foreach (string line in path != null && File.Exists(path) ? File.ReadAllLines(path) : new string[0])
            {
                int cut = line.LastIndexOf('=');
                ints[line.Substring(0, cut)] = int.Parse(line.Substring(cut + 1));
            }
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        /// <summary>
        /// Only assets given to Add can be found in this stub, unlike Unity, which loads them from
        /// Resources folders in the project.
        /// </summary>
        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out Object o) ? o as T : null;
        public static void Add(string path, Object asset) => assets[path] = asset;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static bool isPlaying { get; internal set; } = true;
        /// <summary>
        /// Quit only turns isPlaying off in this stub, unlike Unity, where Quit closes a built
        /// player and leaves isPlaying as it was.
        /// </summary>
        public static void Quit() => isPlaying = false;
    }

    public static class Engine
    {
        const float FixedStep = 0.02f;
        internal static readonly List<(Object obj, double at)> doomed = new List<(Object, double)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static double fixedTime;

        public static void AddScene(string name, Action build) => scenes[name] = build;

        // Starts the host afresh on a scene: time runs, no input, the player is playing.
        public static void Start(string scene)
        {
            Time.now = fixedTime = 0;
            Time.timeScale = 1;
            Input.axes.Clear();
            Input.touches = new Touch[0];
            Application.isPlaying = true;
            Load(scene);
        }

        internal static void Load(string scene)
        {
            foreach (GameObject g in GameObject.all.ToList())
            {
                g.Remove();
            }
            doomed.Clear();
            coroutines.Clear();
            scenes[scene]();
        }

        // One frame: Start, physics steps with FixedUpdate, Update, coroutines, then due destroys.
        public static void Frame(float seconds)
        {
            float delta = seconds * Time.timeScale;
            Time.now += delta;
            foreach (MonoBehaviour b in Scripts().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            while (fixedTime + FixedStep <= Time.now + 1e-6)
            {
                fixedTime += FixedStep;
                Time.deltaTime = FixedStep;
                foreach (MonoBehaviour b in Scripts().Where(b => b.started))
                {
                    Send(b, "FixedUpdate");
                }
                Physics.Step(FixedStep);
            }
            Time.deltaTime = delta;
            foreach (MonoBehaviour b in Scripts().Where(b => b.started))
            {
                Send(b, "Update");
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy || (Time.now >= c.wakeAt && !c.Resume()))
                {
                    coroutines.Remove(c);
                }
            }
            Input.pressed.Clear();
            foreach (var d in doomed.Where(d => d.at <= Time.now).ToList())
            {
                doomed.Remove(d);
                if (d.obj is GameObject g && !g.destroyed)
                {
                    g.Remove();
                }
            }
        }

        static List<MonoBehaviour> Scripts() => GameObject.all.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled && !b.destroyed).ToList();

        // Calls a script's message method, found by name; an error is logged and the frame goes on.
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo m))
            {
                messages[key] = m = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try
            {
                m?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// LoadScene finishes within the call in this stub, unlike Unity, where a single-mode scene
    /// load completes in the next frame.
    /// </summary>
    public static class SceneManager
    {
        // Destroys the scene's objects and builds the named scene again; PlayerPrefs and timeScale live on.
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);
    }
}
