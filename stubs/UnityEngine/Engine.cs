// Stands in for Unity's player loop (the host's Engine class), Time, Input, GUILayout, Application and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Pending { public MonoBehaviour owner; public string name; public float at; }
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), pendingKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<string> buttons = new HashSet<string>(), pendingButtons = new HashSet<string>();
        internal static bool inGUI;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Live root objects in creation order.
        public static IEnumerable<GameObject> Roots => objects.Where(o => o.transform.parent == null).ToArray();
        public static void PressKey(KeyCode key) => pendingKeys.Add(key);
        public static void PressButton(string text) => pendingButtons.Add(text);

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.unscaledTime += deltaTime;
            Time.frameCount++;
            keys.UnionWith(pendingKeys);
            pendingKeys.Clear();
            buttons.UnionWith(pendingButtons);
            pendingButtons.Clear();
            MonoBehaviour[] all = behaviours.ToArray();
            foreach (MonoBehaviour mb in all)
            {
                if (!mb.m_Live || mb.m_Started) continue;
                mb.m_Started = true;
                Call(mb, "Start");
            }
            foreach (MonoBehaviour mb in all) if (mb.m_Live && mb.m_Started) Call(mb, "Update");
            foreach (Pending p in invokes.ToArray())
            {
                if (p.at > Time.time) continue;
                invokes.Remove(p);
                if (p.owner) Call(p.owner, p.name);
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.frame == Time.frameCount) continue;
                c.frame = Time.frameCount;
                c.Step();
            }
            coroutines.RemoveAll(c => c.done);
            inGUI = true;
            // Each live behaviour gets one OnGUI call per frame here, with no GUI event behind it;
            // Unity calls OnGUI once for each GUI event, so usually at least twice a frame (layout
            // and repaint).
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.m_Live) Call(mb, "OnGUI");
            inGUI = false;
            keys.Clear();
            buttons.Clear();
        }

        // Unity's activation rules for one behaviour: Awake on first activation, OnEnable/OnDisable on changes.
        internal static void Sync(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            GameObject go = mb.gameObject;
            if (go.activeInHierarchy && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
            }
            bool want = mb.enabled && go.activeInHierarchy && !mb.destroyed;
            if (want != mb.m_Live)
            {
                mb.m_Live = want;
                Call(mb, want ? "OnEnable" : "OnDisable");
            }
            if (!go.activeInHierarchy) StopCoroutines(mb);
        }

        internal static void Refresh(GameObject go)
        {
            var list = new List<GameObject>();
            Walk(go, list);
            foreach (GameObject g in list)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb) Sync(mb);
        }
        static void Walk(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform t in go.transform.children) Walk(t.gameObject, list);
        }

        internal static void Kill(MonoBehaviour mb)
        {
            if (mb.m_Live)
            {
                mb.m_Live = false;
                Call(mb, "OnDisable");
            }
            if (mb.m_Awoken) Call(mb, "OnDestroy");
            StopCoroutines(mb);
            invokes.RemoveAll(p => p.owner == mb);
            behaviours.Remove(mb);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, routine = routine, frame = Time.frameCount };
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines) if (c.owner == mb) c.done = true;
        }

        // Calls a message: the most derived parameterless method of that name, of any visibility.
        internal static void Call(MonoBehaviour mb, string name)
        {
            var key = (mb.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = key.Item1; t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            // A Start or other message declared as IEnumerator only has its enumerator created and
            // dropped here, so its body never runs, while Unity runs such a Start as a coroutine;
            // messages that take parameters are never found.
            try { m?.Invoke(mb, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { Space }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
    }

    public static class GUILayout
    {
        /// <summary>
        /// Outside OnGUI this gives false; Unity throws an ArgumentException when GUI functions are
        /// called outside OnGUI.
        /// </summary>
        public static bool Button(string text) => Engine.inGUI && Engine.buttons.Contains(text);
    }

    public enum RuntimePlatform { Android }

    public enum LogType { Error, Warning, Log, Exception }

    public static class Application
    {
        static string m_DataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
        /// <summary>
        /// Unity's dataPath and persistentDataPath are read-only; here both can be set, and
        /// persistentDataPath is fixed from the start-up dataPath, so setting dataPath later does
        /// not move it.
        /// </summary>
        public static string dataPath { get { return m_DataPath; } set { m_DataPath = value; } }
        public static string persistentDataPath { get; set; } = m_DataPath + "/PersistentData";
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        /// <summary>
        /// Platform, version and isPlaying are fixed values here, whatever machine runs the code,
        /// unlike Unity, which reports the real ones.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string version => "1.0";
        public static bool isPlaying => true;
        // Set by Quit(); the host reads it and stops. Quitting writes PlayerPrefs to disk, as Unity does.
        public static bool quitRequested;
        public static void Quit()
        {
            quitRequested = true;
            PlayerPrefs.Save();
        }

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Raise(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);
    }

    // Writes to stderr and raises Application.logMessageReceived (not re-entered from a handler).
    public static class Debug
    {
        static readonly object gate = new object();
        [ThreadStatic] static bool busy;

        public static void Log(object message) => Write(message, null, LogType.Log);
        public static void LogWarning(object message) => Write(message, null, LogType.Warning);
        public static void LogError(object message) => Write(message, null, LogType.Error);
        public static void LogException(Exception e) => Write(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception);

        static void Write(object message, string stack, LogType type)
        {
            string text = message?.ToString() ?? "Null";
            lock (gate) Console.Error.WriteLine(type == LogType.Log ? text : "[" + type + "] " + text + (stack == null ? "" : "\n" + stack));
            if (busy) return;
            busy = true;
            try { Application.Raise(text, stack ?? "", type); }
            catch (Exception e) { lock (gate) Console.Error.WriteLine("[log handler] " + e); }
            finally { busy = false; }
        }
    }
}
