// Stand-in for the Unity engine (UnityEngine), which can't be had here: only the members the game's
// scripts call, plus Player, the frame loop that the start program and the tests drive in place of
// Unity's player. No rendering, no sound device, no Android.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>Copies the whole hierarchy with its components; public fields are copied, and
        /// references into the copied hierarchy point at the copies.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            source.Clone(map).name = source.name + "(Clone)";
            // Only public instance fields are copied, unlike Unity, which also copies serialized
            // private fields; arrays are copied and remapped, but a List field still points at the
            // original's list.
            foreach (var pair in map)
                if (pair.Key is Component from)
                    for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                            f.SetValue(pair.Value, Remap(f.GetValue(from), map));
            return (T)map[original];
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object copy)) return copy;
            if (!(value is Array array)) return value;
            var copied = (Array)array.Clone();
            for (int i = 0; i < array.Length; i++) copied.SetValue(Remap(array.GetValue(i), map), i);
            return copied;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Player.destroyQueue.Add(obj);

        /// <summary>Components of that type on objects active in the hierarchy.</summary>
        public static Object[] FindObjectsOfType(Type type) =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            // Unity gives a new GameObject a plain Transform; this stub always gives it a
            // RectTransform.
            transform = new RectTransform();
            Attach(transform);
            all.Add(this);
        }

        /// <summary>
        /// Only the flag changes here, whereas Unity also sends OnEnable or OnDisable to the
        /// object's behaviours.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(required.m_Type0.IsInstanceOfType)) AddComponent(required.m_Type0);
            // Unity calls Awake on a component as soon as it is added; here nothing is called
            // until Player.Frame sends Start and Update.
            var component = (Component)Activator.CreateInstance(type);
            Attach(component);
            return component;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        /// <summary>Finds an object that is active in the hierarchy.</summary>
        public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        internal GameObject Clone(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component c in components.Where(c => c != transform))
            {
                var made = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(made);
                map[c] = made;
            }
            foreach (Transform child in transform) child.gameObject.Clone(map).transform.parent = copy.transform;
            return copy;
        }

        internal void Remove()
        {
            destroyed = true;
            all.Remove(this);
            foreach (Transform child in transform) child.gameObject.Remove();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => Player.StartCoroutine(gameObject, routine);
    }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 position;
        public Vector3 eulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// On a root object parent is null and this throws, whereas Unity reorders root objects
        /// among themselves.
        /// </summary>
        public void SetAsLastSibling() { parent.children.Remove(this); parent.children.Add(this); }
        public void DetachChildren() { foreach (Transform child in children.ToList()) child.parent = null; }
        /// <summary>
        /// Unity turns the rotation through quaternions in local space; this stub just adds the
        /// three angles.
        /// </summary>
        public void Rotate(Vector3 eulers) => eulerAngles += eulers;
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        /// <summary>Called when the coroutine that waits on it resumes, the next frame.</summary>
        internal virtual void Finish() { }
    }

    /// <summary>The frame loop Unity's player would run.</summary>
    public static class Player
    {
        class Routine { public GameObject owner; public IEnumerator steps; public int wakeFrame; public float wakeTime; public AsyncOperation operation; }

        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int frame;

        /// <summary>Starts a new world: every object is gone, the clock is at zero.</summary>
        public static void Clear()
        {
            foreach (GameObject g in GameObject.all) g.destroyed = true;
            GameObject.all.Clear();
            routines.Clear();
            destroyQueue.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            YFAPI.ADV.YFAdvMgr.Instance = new YFAPI.ADV.YFAdvMgr();
        }

        /// <summary>One frame: Start for behaviours not yet started, Update, coroutines, destroys.</summary>
        public static void Frame(float deltaTime = 0.02f)
        {
            frame++;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> live = Object.FindObjectsOfType(typeof(MonoBehaviour)).Cast<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in live)
                if (!b.started && b.enabled && b.gameObject.activeInHierarchy) { b.started = true; Send(b, "Start"); }
            foreach (MonoBehaviour b in live)
                if (b.started && b.enabled && b.gameObject.activeInHierarchy) Send(b, "Update");
            foreach (Routine r in routines.ToList())
            {
                if (!r.owner.activeInHierarchy) routines.Remove(r);
                else if (frame >= r.wakeFrame && Time.time >= r.wakeTime) Step(r);
            }
            foreach (GameObject g in destroyQueue.OfType<GameObject>().Where(g => !g.destroyed).ToList())
            {
                g.transform.parent = null;
                g.Remove();
            }
            destroyQueue.Clear();
        }

        /// <summary>Lets that much game time pass, frame by frame.</summary>
        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            for (int i = (int)Math.Round(seconds / deltaTime); i > 0; i--) Frame(deltaTime);
        }

        internal static void StartCoroutine(GameObject owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine r)
        {
            try
            {
                r.operation?.Finish();
                if (!r.steps.MoveNext()) { routines.Remove(r); return; }
            }
            catch (Exception e)
            {
                routines.Remove(r);
                Debug.LogException(e);
                return;
            }
            object yielded = r.steps.Current;
            r.wakeFrame = frame + 1;
            r.wakeTime = yielded is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            // Unity runs a yielded IEnumerator as a nested coroutine and waits for it to finish;
            // here any yield other than WaitForSeconds or an AsyncOperation waits one frame.
            r.operation = yielded as AsyncOperation;
        }

        static void Send(MonoBehaviour b, string message)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
                messages[key] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try { method?.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
        public static float time;
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();
        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    /// <summary>Kept in a text file, one key=value a line; UNITY_PLAYERPREFS names another file.</summary>
    public static class PlayerPrefs
    {
        public static string path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Game24", "PlayerPrefs.txt");

        static Dictionary<string, int> Load() => File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Load().TryGetValue(key, out int value) ? value : defaultValue;

        /// <summary>
        /// Each call rewrites the file at once, whereas Unity keeps changes in memory until Save or
        /// quitting; only int values are supported here.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> all = Load();
            all[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, all.Select(p => p.Key + "=" + p.Value));
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Debug
    {
        public static void Log(object message) => Application.Report(message?.ToString() ?? "Null", LogType.Log);
        public static void LogException(Exception exception) => Application.Report(exception.ToString(), LogType.Exception);
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event Action quitting;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Only raises quitting and the process goes on running, whereas Unity's player exits.
        /// </summary>
        public static void Quit() => quitting?.Invoke();

        internal static void Report(string text, LogType type)
        {
            Console.WriteLine(text);
            // The stack trace passed on is always empty, whereas Unity passes the real one.
            logMessageReceived?.Invoke(text, "", type);
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier =>
            File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f);
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    /// <summary>No sound device: playing logs the clip's name.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        /// <summary>
        /// isPlaying stays true until Stop, whereas Unity turns it false once a non-looping clip
        /// ends.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; Debug.Log("♪ " + clip?.name); }
        public void Stop() => isPlaying = false;
    }

    public delegate void AndroidJavaRunnable();

    /// <summary>Only so that AndroidMgr compiles: its Android branch is never reached here.</summary>
    public class AndroidJavaObject
    {
        protected static Exception NoAndroid => new NotSupportedException("no Android here");
        protected AndroidJavaObject() { }
        public T GetStatic<T>(string fieldName) => throw NoAndroid;
        public T CallStatic<T>(string methodName, params object[] args) => throw NoAndroid;
        public T Call<T>(string methodName, params object[] args) => throw NoAndroid;
        public void Call(string methodName, params object[] args) => throw NoAndroid;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) => throw NoAndroid;
    }
}

// Namespaces that two scripts import and call nothing from.
namespace UnityEngine.Events { public delegate void UnityAction(); }
namespace UnityEngine.SceneManagement { public static class SceneManager { } }
