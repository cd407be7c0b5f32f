// Stand-in for the Unity engine (UnityEngine): only the types and members that the game's scripts call,
// plus PlayerLoop, the stand-in's own small player loop that the host drives in place of the engine.
// Nothing is rendered: sprites are names, an Animator remembers the state it plays, sounds are silent.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        private bool active = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here. In Unity, activating an object also runs Awake and
            // OnEnable on its behaviours, and deactivating it runs OnDisable.
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>() where T : class
        {
            return components.OfType<T>().ToArray();
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string name
        {
            get { return gameObject.name; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        // Like Unity's, it leaves out the children that are not active.
        public T[] GetComponentsInChildren<T>() where T : class
        {
            var found = new List<T>(gameObject.components.OfType<T>());
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf)
                {
                    found.AddRange(child.GetComponentsInChildren<T>());
                }
            }
            return found.ToArray();
        }
    }

    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        /// <summary>
        /// Stored per object, unlike Unity's world position: moving a parent leaves its children's
        /// positions unchanged.
        /// </summary>
        public Vector3 position { get; set; }

        /// <summary>
        /// Starts at (0, 0, 0) here, while a new Unity transform has a scale of (1, 1, 1).
        /// </summary>
        public Vector3 localScale { get; set; }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            PlayerLoop.StartCoroutine(routine);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1, 1, 1, 1); }
        }

        public static Color green
        {
            get { return new Color(0, 1, 0, 1); }
        }
    }

    public class Sprite
    {
        public string name;
    }

    public class Animator : Component
    {
        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        // Not Unity's: the state last played, since nothing is drawn.
        public string state { get; private set; }

        public void Play(string stateName, int layer)
        {
            state = stateName;
        }

        public void SetInteger(string parameter, int value)
        {
            integers[parameter] = value;
        }

        public int GetInteger(string parameter)
        {
            int value;
            return integers.TryGetValue(parameter, out value) ? value : 0;
        }
    }

    // Nothing is heard: a sound's Play and Stop do nothing.
    public class AudioSource : Component
    {
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // The upper bound is left out, as in Unity's int Range.
        public static int Range(int minInclusive, int maxExclusive)
        {
            return generator.Next(minInclusive, maxExclusive);
        }
    }

    public static class Debug
    {
        // The engine's log; kept apart from what the screen shows.
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public enum KeyCode
    {
        Escape,
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return PlayerLoop.keysDown.Contains(key);
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            // Only sets the flag that Main checks before reading the next command; the running
            // command and frame carry on.
            PlayerLoop.quit = true;
        }

        public static void OpenURL(string url)
        {
            // Unity opens the URL in a browser; here it is only printed on standard output.
            Console.WriteLine("Opened URL: " + url);
        }
    }

    // Kept in a small file, as Unity keeps them between launches: UNITY_PLAYERPREFS names it.
    public static class PlayerPrefs
    {
        private static string loadedPath;
        private static Dictionary<string, string> values;

        private static Dictionary<string, string> Values()
        {
            string path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "Ludo", "playerprefs");
            }
            if (path != loadedPath)
            {
                loadedPath = path;
                values = new Dictionary<string, string>();
                if (File.Exists(path))
                {
                    foreach (var line in File.ReadAllLines(path))
                    {
                        int tab = line.IndexOf('\t');
                        values[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                }
            }
            return values;
        }

        private static void Set(string key, string value)
        {
            Values()[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(loadedPath)));
            // The whole file is rewritten on every set, whereas Unity writes on PlayerPrefs.Save
            // or on quit.
            File.WriteAllLines(loadedPath, values.Select(pair => pair.Key + "\t" + pair.Value));
        }

        public static bool HasKey(string key)
        {
            return Values().ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue)
        {
            string value;
            return Values().TryGetValue(key, out value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static string GetString(string key)
        {
            string value;
            return Values().TryGetValue(key, out value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }
    }

    public static class Social
    {
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }
    }

    // Not Unity's: the player loop of this stand-in. Scenes are built by the host's builders, by build index;
    // frames run on simulated time, calling Update and resuming coroutines.
    public static class PlayerLoop
    {
        /// <summary>
        /// Each frame adds a fixed 0.02 s of simulated time, where Unity's frame time varies, so
        /// Wait(1) runs 50 frames.
        /// </summary>
        private const double deltaTime = 0.02;
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static int pendingScene = -1;
        private static readonly List<KeyValuePair<IEnumerator, double>> routines = new List<KeyValuePair<IEnumerator, double>>();

        private static double time;

        public static bool quit { get; internal set; }

        public static IEnumerable<GameObject> Objects
        {
            get { return objects; }
        }

        internal static void StartCoroutine(IEnumerator routine)
        {
            Resume(routine);
        }

        private static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                var wait = routine.Current as WaitForSeconds;
                // Any other yield, null included, is due at the current time. A routine started
                // during Update therefore resumes later in that same frame, where Unity waits for
                // the next.
                routines.Add(new KeyValuePair<IEnumerator, double>(routine, time + (wait != null ? wait.seconds : 0)));
            }
        }

        public static void Frame()
        {
            if (pendingScene >= 0)
            {
                Load(pendingScene);
            }
            time += deltaTime;
            foreach (var behaviour in Behaviours())
            {
                Send(behaviour, "Update");
            }
            var due = routines.FindAll(routine => routine.Value <= time + 1e-6);
            routines.RemoveAll(due.Contains);
            foreach (var routine in due)
            {
                Resume(routine.Key);
            }
            keysDown.Clear();
        }

        public static void Wait(double seconds)
        {
            double end = time + seconds;
            while (time < end - 1e-6)
            {
                Frame();
            }
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
            Frame();
        }

        private static void Load(int buildIndex)
        {
            pendingScene = -1;
            objects.Clear();
            routines.Clear();
            scenes[buildIndex]();
            // Taken once after the builder runs: every Awake runs before any Start, and behaviours
            // on objects inactive at this point never get either.
            var behaviours = Behaviours();
            foreach (var behaviour in behaviours)
            {
                Send(behaviour, "Awake");
            }
            foreach (var behaviour in behaviours)
            {
                Send(behaviour, "Start");
            }
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        private static void Send(MonoBehaviour behaviour, string message)
        {
            var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                // The return value is dropped, so a Start written as an IEnumerator never runs its
                // body, whereas Unity runs it as a coroutine.
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void ReportScore(long score, string board, System.Action<bool> callback);
    }

    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(System.Action<bool> callback);
    }
}
