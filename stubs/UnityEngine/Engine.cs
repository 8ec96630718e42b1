// Stand-in for the Unity engine (which can't be had here): the player loop, messages, coroutines, invokes, time,
// input, PlayerPrefs, scenes and the platform. `Engine` holds the few calls with which the start (example/) plays
// the host's part: register scenes, run frames, press keys, make prefab templates, fill serialized fields.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Step = 0.02f;
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Call> invokes = new List<Call>();
        internal static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        internal static readonly List<(string name, System.Action build)> scenes = new List<(string, System.Action)>();
        internal static bool loading;
        internal static int frame, fixedSteps, sceneIndex = -1, nextScene = -1;
        internal static double realtime, fixedClock;
        static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

        /// <summary>Sounds played, events sent and URLs opened, for the start's screen.</summary>
        public static readonly List<string> Log = new List<string>();

        internal class Routine { public MonoBehaviour owner; public IEnumerator routine; public object wait; public int frame, fixedSteps; public double due; }
        internal class Call { public MonoBehaviour owner; public string method; public float due, repeat; }

        /// <summary>A frame's length: one fixed step, or 1/Application.targetFrameRate where that is set.</summary>
        public static float FrameTime => Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : Step;

        public static void AddScene(string name, System.Action build) => scenes.Add((name, build));
        public static GameObject Template(GameObject g) { g.template = true; return g; }
        public static void Press(KeyCode key) => Input.down.Add(key);
        public static void Hold(KeyCode key, bool held) { if (held) Input.held.Add(key); else Input.held.Remove(key); }
        public static IEnumerable<GameObject> Live() => all.Where(g => !g.destroyed && !g.IsTemplate).ToList();

        /// <summary>Fills fields by name, private ones too: Set(component, "field", value, "other", value...).</summary>
        public static T Set<T>(T target, params object[] pairs)
        {
            for (int i = 0; i < pairs.Length; i += 2)
            {
                var type = target.GetType();
                FieldInfo f = null;
                while (f == null && type != null)
                {
                    f = type.GetField((string)pairs[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    type = type.BaseType;
                }
                if (f == null) throw new System.MissingFieldException(target.GetType().Name, (string)pairs[i]);
                f.SetValue(target, pairs[i + 1]);
            }
            return target;
        }

        /// <summary>Forgets every object, scene, key, pref and log line: a new start.</summary>
        public static void Reset()
        {
            foreach (var g in all) foreach (var c in g.components) c.destroyed = g.destroyed = true;
            all.Clear(); routines.Clear(); invokes.Clear(); destroys.Clear(); scenes.Clear(); Log.Clear();
            Input.down.Clear(); Input.held.Clear(); PlayerPrefs.DeleteAll();
            frame = fixedSteps = 0; realtime = fixedClock = 0; sceneIndex = nextScene = -1; loading = false;
            Time.time = 0; Time.timeScale = 1; Time.fixedDeltaTime = Step; AudioListener.volume = 1;
            Application.platform = RuntimePlatform.LinuxPlayer; Application.targetFrameRate = -1;
            Random.rng = new System.Random(1);
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        internal static void Send(Component target, string message, params object[] args)
        {
            var key = (target.GetType(), message);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = target.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                methods[key] = m;
            }
            if (m == null) return;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        static bool Runs(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        // Awake (once) and OnEnable for a hierarchy that has just become live and active.
        internal static void Wake(GameObject g)
        {
            if (loading || g.IsTemplate || !g.activeInHierarchy) return;
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Wake(b);
            foreach (var child in g.transform.children.ToList()) Wake(child.gameObject);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            Send(b, "OnEnable");
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Frame()
        {
            frame++;
            realtime += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            fixedClock += Time.deltaTime;
            foreach (var b in Behaviours().Where(b => !b.started))
                if (Runs(b) && b.awoken) { b.started = true; Send(b, "Start"); }
            while (Time.timeScale > 0 && Time.fixedDeltaTime > 0 && fixedClock >= Time.fixedDeltaTime - 1e-6)
            {
                fixedClock -= Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                fixedSteps++;
            }
            Broadcast("Update");
            foreach (var r in routines.ToList())
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (routines.Contains(r) && Due(r)) Resume(r);
            foreach (var c in invokes.ToList().Where(c => invokes.Contains(c) && Time.time >= c.due - 1e-4f))
            {
                if (c.repeat > 0) c.due += c.repeat; else invokes.Remove(c);
                if (c.owner) Send(c.owner, c.method); else invokes.Remove(c);
            }
            foreach (var d in destroys.ToList().Where(d => d.due < 0 || Time.time >= d.due - 1e-4f))
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            if (nextScene >= 0) LoadNow();
            Input.down.Clear();
        }

        static void Broadcast(string message)
        {
            foreach (var b in Behaviours()) if (Runs(b) && b.started) Send(b, message);
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { owner = owner, routine = routine };
            routines.Add(r);
            Resume(r);
        }

        static void Resume(Routine r)
        {
            if (!r.routine.MoveNext()) { routines.Remove(r); return; }
            r.wait = r.routine.Current;
            r.frame = frame;
            r.fixedSteps = fixedSteps;
            if (r.wait is WaitForSeconds w) r.due = Time.time + w.seconds;
            if (r.wait is WaitForSecondsRealtime rt) r.due = realtime + rt.seconds;
        }

        static bool Due(Routine r) => frame > r.frame && (r.wait is WaitForSeconds ? Time.time >= r.due - 1e-4
            : r.wait is WaitForSecondsRealtime ? realtime >= r.due - 1e-4 : !(r.wait is WaitForFixedUpdate) || fixedSteps > r.fixedSteps);

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g)
            {
                foreach (var child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in g.components.ToList()) DestroyNow(c);
                g.transform.parent = null;
                all.Remove(g);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        internal static void LoadScene(int index) => nextScene = index;

        static void LoadNow()
        {
            sceneIndex = nextScene;
            nextScene = -1;
            foreach (var g in all.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(g);
            Build(scenes[sceneIndex].build);
        }

        /// <summary>Builds objects as a scene load does: their fields are filled before Awake and OnEnable run.</summary>
        public static void Build(System.Action build)
        {
            int first = all.Count;
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (var g in all.Skip(first).ToList())
                if (!g.IsTemplate && g.activeInHierarchy)
                    foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Wake(b);
        }
    }

    public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class WaitForSecondsRealtime { internal float seconds; public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; } }
    public class WaitForFixedUpdate { }

    public static class Time
    {
        /// <summary>
        /// Plain writable fields here; in Unity time and deltaTime are read-only properties kept by
        /// the engine.
        /// </summary>
        public static float time, deltaTime, timeScale = 1, fixedDeltaTime = Engine.Step;
    }

    /// <summary>
    /// Only the keys the game uses, numbered from 0 here, unlike Unity's KeyCode, whose letter keys
    /// take their character codes.
    /// </summary>
    public enum KeyCode { None, A, D, E, J, K, L, O, P, R, S, W, Escape, F10, UpArrow, DownArrow, RightArrow, LeftArrow }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key) || down.Contains(key);

        /// <summary>
        /// Jumps straight to -1, 0 or 1 with no smoothing, as Unity's GetAxisRaw does, whereas
        /// Unity's GetAxis on its default axes ramps toward the value; an unknown axis name gives 0
        /// here, where Unity throws.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            if (axisName == "Horizontal") return Axis(KeyCode.RightArrow, KeyCode.D) - Axis(KeyCode.LeftArrow, KeyCode.A);
            if (axisName == "Vertical") return Axis(KeyCode.UpArrow, KeyCode.W) - Axis(KeyCode.DownArrow, KeyCode.S);
            return 0;
        }

        static float Axis(KeyCode arrow, KeyCode letter) => GetKey(arrow) || GetKey(letter) ? 1 : 0;
    }

    /// <summary>
    /// Holds ints only and only in memory, unlike Unity's PlayerPrefs, which saves to disk and also
    /// stores floats and strings.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> prefs = new Dictionary<string, int>();
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>Desktop by default; the start sets it (--platform Android).</summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        /// <summary>The app's id, which the Android activity stand-in gives as its package name.</summary>
        public static string identifier = "com.megafight.kungfu";
        /// <summary>The device's frame rate; -1 runs one frame a fixed step. The start sets it (--fps 30).</summary>
        public static int targetFrameRate = -1;
        /// <summary>
        /// Only logs the URL here; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Engine.Log.Add("url " + url);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
        /// <summary>
        /// A name not among the registered scenes gives index -1, which loads nothing and reports
        /// nothing, where Unity logs an error.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(Engine.scenes.FindIndex(s => s.name == sceneName));
        public static Scene GetActiveScene() =>
            new Scene { name = Engine.sceneIndex < 0 ? null : Engine.scenes[Engine.sceneIndex].name };
    }
}
