// Stand-in for the Unity 4 engine: the player loop, time, input, device, assets, progress and levels
// (shared/STANDINS.md). Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static double time;
        internal static string pendingLevel;
        static bool levelLoaded;

        // HOST: empties the scene, assets, input and progress; time 0; the level's name.
        public static void Reset(string levelName)
        {
            scene.Clear();
            destroyQueue.Clear();
            Resources.assets.Clear();
            Input.touches = new Touch[0];
            Input.mousePosition = Vector3.zero;
            Input.keys.Clear();
            PlayerPrefs.DeleteAll();
            Random.generator = new System.Random(1);
            time = 0;
            pendingLevel = null;
            levelLoaded = false;
            Physics.overlaps.Clear();
            Application.loadedLevelName = levelName;
        }

        // HOST: runs frames until that much game time has passed.
        public static void Run(float seconds)
        {
            double end = time + seconds - 1e-6;
            while (time < end) Frame();
        }

        static IEnumerable<MonoBehaviour> Behaviours(Func<MonoBehaviour, bool> which)
        {
            return GameObject.ActiveInScene().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => !b.destroyed && which(b)).ToList();
        }

        // HOST: runs one frame.
        public static void Frame()
        {
            List<Component> sleeping;
            while ((sleeping = GameObject.ActiveInScene().SelectMany(g => g.components).Where(c => !c.awoken && !c.destroyed).ToList()).Count > 0)
                foreach (Component c in sleeping)
                {
                    c.awoken = true;
                    if (c.gameObject.active) (c as MonoBehaviour)?.Send("Awake");
                }
            // A level loaded by LoadLevel: its behaviours hear of it on its first frame, before their Start.
            if (levelLoaded) foreach (MonoBehaviour b in Behaviours(b => true)) b.Send("OnLevelWasLoaded");
            levelLoaded = false;
            foreach (Component c in GameObject.ActiveInScene().SelectMany(g => g.components).Where(c => !c.started && !(c is MonoBehaviour)).ToList()) c.started = true;
            foreach (MonoBehaviour b in Behaviours(b => b.enabled && !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            foreach (MonoBehaviour b in Behaviours(b => b.enabled && b.started)) if (b.gameObject.active && !b.destroyed) b.Send("Update");
            foreach (MonoBehaviour b in Behaviours(b => b.coroutines.Count > 0))
                foreach (Coroutine co in b.coroutines.ToList())
                    if (b.gameObject.active && !b.destroyed && !co.done && co.Due()) co.Step();
            Physics.Simulate();
            foreach (GameObject g in GameObject.ActiveInScene())
            {
                g.animation?.Advance();
                foreach (AudioSource a in g.components.OfType<AudioSource>()) a.Advance();
            }
            foreach (MonoBehaviour b in Behaviours(b => b.enabled && b.started)) if (b.gameObject.active && !b.destroyed) b.Send("LateUpdate");
            EndOfFrame();
            time += Time.deltaTime;
        }

        static void EndOfFrame()
        {
            foreach (Object o in destroyQueue.ToList())
            {
                if (o is GameObject g)
                {
                    g.transform.parent?.children.Remove(g.transform);
                    foreach (GameObject part in g.Tree().ToList()) Kill(part);
                    g.SetInScene(false);
                }
                else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
                else o.destroyed = true;
            }
            destroyQueue.Clear();
            foreach (GameObject g in scene.ToList())
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>())
                    if (!g.active) b.coroutines.Clear();
                    else b.coroutines.RemoveAll(c => c.done);
            if (pendingLevel != null)
            {
                foreach (GameObject g in scene.ToList()) Kill(g);
                scene.Clear();
                Physics.overlaps.Clear();
                Application.loadedLevelName = pendingLevel;
                pendingLevel = null;
                levelLoaded = true;
            }
        }

        static void Kill(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components) c.destroyed = true;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts a fixed 0.02 seconds in this stub, unlike Unity, where deltaTime is
        /// the measured length of the last frame.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
        public static float time { get { return (float)PlayerLoop.time; } }
    }

    public static class Input
    {
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Touch[] touches = new Touch[0];               // HOST
        public static Vector3 mousePosition;                       // HOST
        public static HashSet<KeyCode> heldKeys { get { return keys; } } // HOST
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is a fixed 960 by 640 that any code may overwrite, unlike Unity, where
        /// Screen.width and height are read-only and report the real display.
        /// </summary>
        public static int width = 960, height = 640;
    }

    public static class Application
    {
        public static string loadedLevelName;                               // HOST settable
        public static RuntimePlatform platform = RuntimePlatform.Android; // HOST settable
        // The first level asked for in a frame is the one loaded at its end.
        public static void LoadLevel(string name) { if (PlayerLoop.pendingLevel == null) PlayerLoop.pendingLevel = name; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { ints[key] = value; }
        /// <summary>
        /// Nothing is written anywhere, and Reset calls DeleteAll, so the values last only until
        /// the host's next Reset, unlike Unity, which saves them to disk.
        /// </summary>
        public static void Save() { }
        public static void DeleteAll() { ints.Clear(); }
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // HOST: the asset the project holds at that path; a GameObject leaves the scene.
        public static void Add(string path, Object asset)
        {
            (asset as GameObject)?.SetInScene(false);
            assets[path] = asset;
        }

        public static Object Load(string path) { return Load(path, typeof(GameObject)); }
        public static Object Load(string path, Type type)
        {
            // A path with no added asset still yields a fresh object named after the path's last
            // segment, unlike Unity, which returns null when nothing is found there.
            if (assets.TryGetValue(path, out Object asset)) return asset;
            string last = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                var g = new GameObject(last);
                g.SetInScene(false);
                return g;
            }
            var o = (Object)Activator.CreateInstance(type);
            o.name = last;
            return o;
        }

        /// <summary>
        /// Frees nothing here, whereas Unity unloads assets that nothing references.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class Random
    {
        /// <summary>
        /// The generator is seeded with 1, and Reset seeds it with 1 again, so each run draws the
        /// same numbers; Unity seeds its generator differently at each launch.
        /// </summary>
        internal static System.Random generator = new System.Random(1);
        public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class AndroidJavaObject
    {
        protected readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }
        /// <summary>
        /// The call is only logged, unlike Unity, which invokes the named Java method on the
        /// device.
        /// </summary>
        public void Call(string method, params object[] args) { Log(method, args); }
        protected void Log(string method, object[] args)
        {
            Debug.Log("Android plug-in (absent): " + className + "." + method + "(" + string.Join(", ", args.Select(a => a ?? "null")) + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public void CallStatic(string method, params object[] args) { Log(method, args); }
        // The device's activity is a plain object that logs its calls too.
        public T GetStatic<T>(string field) { return field == "currentActivity" ? (T)(object)new AndroidJavaObject(field) : default(T); }
    }
}
