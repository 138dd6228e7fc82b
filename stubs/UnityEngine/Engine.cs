// Stand-in for the Unity engine (not the engine): the frame loop, messages, time, input, scenes and the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The engine's part: the start and the tests step frames; each frame calls the scripts' messages in the engine's order.</summary>
    public static class Engine
    {
        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public double at;
            public float repeat;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<(Object obj, double at)> destroying = new List<(Object, double)>();
        internal static bool loading;
        static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();

        /// <summary>One frame: Start where due, FixedUpdate and the physics step, Update, due Invokes and coroutines, then the destroys.</summary>
        public static void Step(float deltaTime = 0.02f)
        {
            Time.deltaTime = deltaTime;
            Time.now += deltaTime;
            Time.time = (float)Time.now;
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started)) Call(b, () => { b.started = true; Send(b, "Start"); });
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) Call(b, () => Send(b, "FixedUpdate"));
            Physics2D.Step(deltaTime);
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) Call(b, () => Send(b, "Update"));
            foreach (Timer timer in timers.Where(t => t.at <= Time.now + 1e-6).ToList())
            {
                if (!timers.Contains(timer)) continue;
                if (timer.routine != null)
                {
                    if (!timer.owner || !Resume(timer)) timers.Remove(timer);
                    continue;
                }
                if (timer.repeat > 0 && timer.owner) timer.at += timer.repeat;
                else timers.Remove(timer);
                Call(timer.owner, () => Send(timer.owner, timer.method));
            }
            foreach (var item in destroying.Where(d => d.at <= Time.now + 1e-6).ToList())
            {
                destroying.Remove(item);
                Kill(item.obj);
            }
            Input.EndFrame();
        }

        /// <summary>The objects at the top of the hierarchy, in the order they were made.</summary>
        public static List<GameObject> Roots() => objects.Where(g => g.transform.parent == null).ToList();

        static List<MonoBehaviour> Behaviours() => Active().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        internal static IEnumerable<GameObject> Active() => objects.Where(g => g.activeInHierarchy);

        static void Call(MonoBehaviour b, Action call)
        {
            if (b && b.isActiveAndEnabled) Try(call);
        }

        /// <summary>As in the engine, an exception in a script or a UI listener is printed and the frame goes on.</summary>
        internal static void Try(Action call)
        {
            try { call(); }
            catch (Exception e) { Console.WriteLine(e); }
        }

        /// <summary>Advances a coroutine; false once it has ended.</summary>
        internal static bool Resume(Timer timer)
        {
            bool more = false;
            Try(() => more = timer.routine.MoveNext());
            timer.at = Time.now + (more && timer.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            return more;
        }

        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour b && !b.awoken)
            {
                b.awoken = true;
                Try(() => Send(b, "Awake"));
            }
        }

        /// <summary>Sends a message to every component of the object; true if any received it.</summary>
        internal static bool SendAll(GameObject target, string name, params object[] args)
        {
            bool received = false;
            foreach (Component c in target.components.ToList()) received |= Send(c, name, args);
            return received;
        }

        /// <summary>Calls the method of that name, public or not: with a value, the one-parameter overload that takes it, else the parameterless one.</summary>
        static bool Send(Component c, string name, params object[] args)
        {
            var key = (c.GetType(), name, args.Length == 0 ? null : args[0]?.GetType() ?? typeof(object));
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(m => m.Name == name).OrderByDescending(m => m.GetParameters().Length).FirstOrDefault(m => Fits(m.GetParameters(), args));
            if (method == null) return false;
            try { method.Invoke(c, args.Take(method.GetParameters().Length).ToArray()); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
            return true;
        }

        static bool Fits(ParameterInfo[] parameters, object[] args) => parameters.Length == 0 ||
            parameters.Length == 1 && args.Length == 1 && (args[0] == null ? !parameters[0].ParameterType.IsValueType : parameters[0].ParameterType.IsInstanceOfType(args[0]));

        /// <summary>Destroys the object, or its whole tree: OnDestroy goes to each script that has awoken.</summary>
        static void Kill(Object obj)
        {
            IEnumerable<Component> dying = obj is GameObject o ? o.Tree().SelectMany(g => g.components) : new[] { obj as Component };
            foreach (MonoBehaviour b in dying.OfType<MonoBehaviour>().Where(b => b.awoken && b).ToList()) Try(() => Send(b, "OnDestroy"));
            if (obj is GameObject go)
            {
                go.transform.SetParent(null);
                foreach (GameObject g in go.Tree().ToList())
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                    objects.Remove(g);
                }
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else if (obj is not null) obj.destroyed = true;
        }

        internal static void Unload()
        {
            Roots().ForEach(Kill);
            timers.Clear();
            destroying.Clear();
        }

        /// <summary>Builds a scene as a scene load does: Awake only once every object of it exists.</summary>
        internal static void Load(Action build)
        {
            loading = true;
            try { build(); }
            finally { loading = false; }
            Roots().ForEach(root => root.AwakeTree());
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
        internal static double now;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum KeyCode { None, Alpha1, Alpha2, Alpha3, Alpha5, F1, F2, P, R }

    /// <summary>The start and the tests set what is held in each frame, keys by KeyCode name and buttons by name.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        static readonly HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void Hold(string keyOrButton, bool down)
        {
            if (down) held.Add(keyOrButton);
            else held.Remove(keyOrButton);
        }

        public static void SetAxis(string axis, float value) => axes[axis] = value;

        public static void Clear()
        {
            held.Clear();
            before.Clear();
            axes.Clear();
        }

        internal static void EndFrame()
        {
            before.Clear();
            before.UnionWith(held);
        }

        public static bool anyKey => held.Count > 0;
        public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
        public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !before.Contains(buttonName);
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => !held.Contains(buttonName) && before.Contains(buttonName);
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        /// <summary>For the start: the code that builds the scene of that index.</summary>
        public static void AddScene(int sceneBuildIndex, Action build) => scenes[sceneBuildIndex] = build;

        /// <summary>Destroys every object of the current scene, then builds the scene of that index, if any.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Unload();
            if (scenes.TryGetValue(sceneBuildIndex, out Action build)) Engine.Load(build);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}
