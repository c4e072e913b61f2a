// Stand-in for the Unity player loop: level loading, lifecycle calls, coroutines, time and input,
// driven frame by frame by the host (example/ or tests/).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal float until;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public static class Time
    {
        public static float timeScale = 1;
        public static float time;
        /// <summary>
        /// deltaTime is a fixed 1/30 second, unlike Unity, where it is the measured length of the
        /// last frame.
        /// </summary>
        public static float deltaTime = 1 / 30f;
    }

    public enum KeyCode { Escape = 27 }

    /// <summary>What the host feeds for the next frame only.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseDown, mouseUp, escapeUp;
        /// <summary>A tap in GUI coordinates (origin top-left), for GUI.Button.</summary>
        public static Vector2? guiTap;

        /// <summary>
        /// The button number is ignored, so every button reads the same flag, unlike Unity, which
        /// tracks each mouse button apart.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => mouseDown;
        public static bool GetMouseButtonUp(int button) => mouseUp;
        public static bool GetKeyUp(KeyCode key) => key == KeyCode.Escape && escapeUp;
    }

    public static class Application
    {
        static string data;
        internal static string nextLevel;

        /// <summary>
        /// Unity makes this read-only; here the host sets it, and each set also calls
        /// PlayerPrefs.Load.
        /// </summary>
        public static string persistentDataPath
        {
            get => data;
            set { data = value; PlayerPrefs.Load(); }
        }

        public static string dataPath = AppContext.BaseDirectory;

        public static void LoadLevel(string name) => nextLevel = name;
    }

    public static class Player
    {
        /// <summary>Makes a level's objects, as its scene would.</summary>
        public static Action<string> builder;
        public static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static bool loading;
        static int frame;

        internal static void Add(MonoBehaviour b)
        {
            behaviours.Add(b);
            if (!loading) Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            if (b.awoken || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        static bool Live(MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy;

        internal static object Call(MonoBehaviour b, string method, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return null;
            try { return m.Invoke(b, args); }
            catch (TargetInvocationException e) { Error(b.GetType().Name + "." + method, e.InnerException); }
            return null;
        }

        static void Error(string where, Exception e) => Debug.Log("[error] " + where + ": " + e);

        public static void Frame()
        {
            frame++;
            Time.time += Time.deltaTime * Time.timeScale;
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                Wake(b);
                if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && Live(b)) Call(b, "Update");
            foreach (Coroutine c in routines.ToArray())
                if (!(c.wait is WaitForEndOfFrame) && c.frame < frame && (!(c.wait is WaitForSeconds) || Time.time >= c.until)) Step(c);
            // OnGUI runs once per frame here, unlike Unity, which may call it several times a
            // frame, once per GUI event.
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && Live(b)) Call(b, "OnGUI");
            foreach (Coroutine c in routines.ToArray())
                if (c.wait is WaitForEndOfFrame) Step(c);
            Input.mouseDown = Input.mouseUp = Input.escapeUp = false;
            Input.guiTap = null;
            if (Application.nextLevel != null) Load(Application.nextLevel);
        }

        /// <summary>The old level goes and the builder makes the new one.</summary>
        public static void Load(string name)
        {
            Application.nextLevel = null;
            // Unloading a level calls only OnDisable, unlike Unity, which also calls OnDestroy on
            // the objects it unloads.
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.awoken && Live(b)) Call(b, "OnDisable");
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            Debug.Log("[level] " + name);
            loading = true;
            try { builder(name); }
            finally { loading = false; }
            foreach (MonoBehaviour b in behaviours.ToArray()) Wake(b);
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.awoken && Live(b)) Call(b, "OnApplicationPause", paused);
        }

        internal static Coroutine Run(MonoBehaviour owner, string name, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, name = name, routine = routine };
            if (routine != null)
            {
                routines.Add(c);
                Step(c);
            }
            return c;
        }

        static void Step(Coroutine c)
        {
            if (c.done) return;
            try { if (!c.routine.MoveNext()) c.done = true; }
            catch (Exception e) { Error(c.owner.GetType().Name + " coroutine", e); c.done = true; }
            if (c.done)
            {
                routines.Remove(c);
                return;
            }
            c.wait = c.routine.Current;
            c.frame = frame;
            if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
        }

        internal static void Stop(MonoBehaviour owner, string name)
        {
            foreach (Coroutine c in routines)
                if (c.owner == owner && c.name == name) c.done = true;
            routines.RemoveAll(c => c.done);
        }
    }
}
