// Stand-in for the Unity engine, not Unity itself (see README): the player loop, lifecycle messages,
// coroutines, scene loading, input, time and the console. Engine is the host's side (host-only):
// scenes are registered and built in code, frames run and input is fed by the host program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new();
        static readonly List<MonoBehaviour> behaviours = new();
        static readonly List<MonoBehaviour> pending = new();
        static readonly List<Coroutine> coroutines = new();
        static readonly Dictionary<string, Action> scenes = new();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new();
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static bool building, inFrame;
        static string pendingScene;
        static AsyncOperation pendingOperation;
        internal static string activeScene = "";
        internal static int frame;
        internal static double time, unscaledTime;

        /// <summary>Host-only: the method that builds a scene's objects, as its scene file would.</summary>
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Host-only: sets a serialized field by name, as a scene file would.</summary>
        public static T Set<T>(this T target, string field, object value) where T : Object
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, Members);
                if (f != null) { f.SetValue(target, value); return target; }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>Host-only: input for the next frame; presses last one frame.</summary>
        public static void PressKey(KeyCode key) => Input.keys.Add(key);
        public static void PressMouse(int button) => Input.buttons.Add(button);
        public static void MovePointer(Vector3 position) => Input.mousePosition = position;

        /// <summary>Host-only: runs one frame of the given length.</summary>
        public static void Frame(float seconds)
        {
            frame++;
            inFrame = true;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            unscaledTime += seconds;
            var list = behaviours.OrderBy(b => b.order).ToList();
            foreach (var b in list.Where(b => Runs(b) && !b.started))
            {
                b.started = true;
                if (Send(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
            }
            foreach (var b in list.Where(b => Runs(b) && b.started)) Send(b, "Update");
            foreach (var c in coroutines.ToList().Where(c => !c.done && c.frame < frame && c.Ready())) c.Step();
            coroutines.RemoveAll(c => c.done);
            inFrame = false;
            if (pendingScene != null)
            {
                var (name, operation) = (pendingScene, pendingOperation);
                pendingScene = null;
                LoadNow(name, operation);
            }
            Input.keys.Clear();
            Input.buttons.Clear();
        }

        /// <summary>Host-only: unloads everything, kept objects included, and resets time and input.</summary>
        public static void Reset()
        {
            foreach (var go in objects.Where(g => g.transform.parent is null).ToList()) Destroy(go);
            coroutines.Clear();
            pending.Clear();
            pendingScene = null;
            activeScene = "";
            time = unscaledTime = frame = 0;
            Time.timeScale = 1f;
            Input.keys.Clear();
            Input.buttons.Clear();
            Input.mousePosition = Vector3.zero;
            Random.state = new System.Random(0);
        }

        internal static void Print(string text) => Console.WriteLine($"{Time.time,7:0.00}  {text}");

        static bool Runs(MonoBehaviour b) => b.awoken && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;

        internal static void Load(string name, AsyncOperation operation)
        {
            // Unlike Unity, where LoadScene completes in the next frame, a load asked for outside
            // a frame here builds the scene at once; one asked for during a frame runs right after
            // that frame's coroutines, and a later request in the same frame replaces an earlier
            // one.
            if (inFrame) (pendingScene, pendingOperation) = (name, operation);
            else LoadNow(name, operation);
        }

        static void LoadNow(string name, AsyncOperation operation)
        {
            foreach (var go in objects.Where(g => g.transform.parent is null && !g.kept).ToList()) Destroy(go);
            activeScene = name;
            Print("scene loaded: " + name);
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            var list = pending.OrderBy(b => b.order).ToList();
            pending.Clear();
            foreach (var b in list.Where(b => !b.destroyed && !b.awoken && b.gameObject.activeInHierarchy)) Awaken(b);
            if (operation != null) operation.isDone = true;
        }

        internal static void Added(Component c)
        {
            if (c is not MonoBehaviour b) return;
            b.order = b.GetType().GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0;
            InitFields(b);
            behaviours.Add(b);
            // Awake for a component added while a scene builds waits until the whole build ends;
            // Unity calls Awake from AddComponent itself when the object is active.
            if (building) pending.Add(b);
            else if (b.gameObject.activeInHierarchy) Awaken(b);
        }

        // As the engine's loader does, serialized lists and arrays are never null.
        internal static void InitFields(object o)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
                foreach (var f in t.GetFields(Members).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))))
                {
                    var type = f.FieldType;
                    if (f.GetValue(o) != null) continue;
                    if (type.IsArray) f.SetValue(o, Array.CreateInstance(type.GetElementType(), 0));
                    else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(type));
                }
        }

        static void Awaken(MonoBehaviour b)
        {
            b.awoken = true;
            Send(b, "Awake");
            EnableChanged(b);
        }

        internal static void EnableChanged(MonoBehaviour b)
        {
            bool on = Runs(b);
            if (on == b.enabledSent) return;
            b.enabledSent = on;
            Send(b, on ? "OnEnable" : "OnDisable");
        }

        internal static object Send(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message, args.Length);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = b.GetType(); t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(Members).FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                methods[key] = method;
            }
            try { return method?.Invoke(b, args); }
            catch (TargetInvocationException e) { Print("Exception: " + e.InnerException); return null; }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            // Every call is printed, even when nothing changes, which Unity does not do.
            Print((value ? "shown: " : "hidden: ") + go.name);
            bool was = go.activeInHierarchy;
            go.activeSelf = value;
            if (building || was == go.activeInHierarchy) return;
            foreach (var b in Tree(go).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
            {
                if (!value) StopCoroutines(b);
                if (value && !b.awoken && b.gameObject.activeInHierarchy) Awaken(b);
                else EnableChanged(b);
            }
        }

        static IEnumerable<GameObject> Tree(GameObject go) =>
            go.transform.children.ToList().SelectMany(c => Tree(c.gameObject)).Prepend(go);

        static void StopCoroutines(MonoBehaviour b)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)b)) c.done = true;
        }

        internal static void Destroy(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (var g in Tree(go).Reverse().ToList())
                {
                    foreach (var c in g.components.ToList()) Destroy(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.parent?.children.Remove(go.transform);
                return;
            }
            o.destroyed = true;
            (o as Component)?.gameObject.components.Remove((Component)o);
            if (o is not MonoBehaviour b) return;
            StopCoroutines(b);
            if (b.enabledSent) { b.enabledSent = false; Send(b, "OnDisable"); }
            if (b.awoken) Send(b, "OnDestroy");
            behaviours.Remove(b);
            pending.Remove(b);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new();
        internal bool done;
        internal int frame;
        object wait;
        double until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        internal bool Ready() => wait switch
        {
            WaitForSeconds => Engine.time >= until - 1e-6,
            WaitForSecondsRealtime => Engine.unscaledTime >= until - 1e-6,
            AsyncOperation operation => operation.isDone,
            _ => true,
        };

        // Runs to the next yield; a yielded IEnumerator runs to its end first.
        internal void Step()
        {
            frame = Engine.frame;
            while (!done && stack.Count > 0)
            {
                bool moved;
                try { moved = stack.Peek().MoveNext(); }
                catch (Exception e) { Engine.Print("Exception: " + e); break; }
                if (!moved) { stack.Pop(); continue; }
                wait = stack.Peek().Current;
                if (wait is IEnumerator inner) { stack.Push(inner); continue; }
                if (wait is WaitForSeconds s) until = Engine.time + s.seconds;
                if (wait is WaitForSecondsRealtime r) until = Engine.unscaledTime + r.seconds;
                return;
            }
            done = true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        public static float time => (float)Engine.time;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    /// <summary>
    /// Only three keys exist here, unlike Unity's KeyCode, which covers the whole keyboard and
    /// more.
    /// </summary>
    public enum KeyCode { None, Return, Space }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new();
        internal static readonly HashSet<int> buttons = new();
        public static Vector3 mousePosition { get; internal set; }
        public static bool anyKeyDown => keys.Count > 0 || buttons.Count > 0;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttons.Contains(button);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message?.ToString());
        public static void LogWarning(object message) => Engine.Print("Warning: " + message);
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Scene carries only a name here; Unity's Scene also has buildIndex, path, isLoaded and other
    /// members.
    /// </summary>
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // Called from a script, the load happens at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.Load(sceneName, null);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation();
            Engine.Load(sceneName, operation);
            return operation;
        }

        public static Scene GetActiveScene() => new() { name = Engine.activeScene };
    }
}
