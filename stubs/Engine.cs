// Stand-in for the Unity engine: the frame loop, scene loading, game time, keyboard, quitting and
// the log. Scenes are built in code and handed in by name; the host calls Engine.Step once a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<GameObject> all = new List<GameObject>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> doomed = new List<Object>();
        static bool building;
        internal static string pending;

        /// <summary>The running scene's objects, hidden ones included; prefabs are not among them.</summary>
        public static IReadOnlyList<GameObject> Objects => all;
        public static string Scene { get; private set; }
        public static bool HasQuit { get; internal set; }
        public static Action<string> Print = Console.WriteLine;

        public static void AddScene(string name, Action build) => scenes[name] = build;

        /// <summary>Marks an object built with the scene as a prefab: it and its children leave the running scene.</summary>
        public static GameObject Prefab(GameObject root)
        {
            root.inScene = false;
            all.Remove(root);
            foreach (Transform child in root.transform)
                Prefab(child.gameObject);
            return root;
        }

        /// <summary>Drops the running scene and builds the named one; its scripts then get Awake.</summary>
        public static void Load(string name)
        {
            foreach (var g in all.ToList())
                Kill(g);
            all = new List<GameObject>();
            coroutines = new List<Coroutine>();
            doomed.Clear();
            pending = null;
            Scene = name;
            building = true;
            try
            {
                scenes[name]();
            }
            finally
            {
                building = false;
            }
            foreach (var g in all.ToList())
                Wake(g);
        }

        /// <summary>One frame of dt seconds of game time: Start, Update, coroutines, then destruction and scene loads.</summary>
        public static void Step(float dt)
        {
            Time.frameCount++;
            Time.deltaTime = dt;
            Time.timeAsDouble += dt;

            // Only Awake, Start and Update reach scripts each frame here; OnEnable, OnDisable and
            // OnDestroy are never called, unlike Unity, which sends them as objects turn on, turn
            // off or are destroyed.
            var live = all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(m => m.awoken).ToList();
            foreach (var m in live)
                if (!m.started && Runs(m))
                {
                    m.started = true;
                    Call(m, "Start");
                }
            foreach (var m in live)
                if (m.started && Runs(m))
                    Call(m, "Update");

            foreach (var co in coroutines.ToList())
            {
                if (!co.owner || !co.owner.gameObject.activeInHierarchy)
                    co.done = true;
                if (!co.done && co.frame < Time.frameCount && Time.timeAsDouble >= co.wakeAt - 1e-6)
                    Advance(co);
            }
            coroutines.RemoveAll(co => co.done);

            foreach (var o in doomed.ToList())
                Kill(o);
            doomed.Clear();
            if (pending != null)
                Load(pending);
        }

        static bool Runs(MonoBehaviour m) => m && m.enabled && m.gameObject.activeInHierarchy;

        internal static void Adopt(GameObject g)
        {
            g.inScene = true;
            all.Add(g);
        }

        internal static void Wake(GameObject g)
        {
            if (!g.inScene || building || !g.activeInHierarchy)
                return;
            foreach (var m in g.GetComponents<MonoBehaviour>())
                if (!m.awoken)
                {
                    m.awoken = true;
                    Call(m, "Awake");
                }
        }

        internal static void WakeTree(GameObject g)
        {
            Wake(g);
            foreach (Transform child in g.transform)
                WakeTree(child.gameObject);
        }

        internal static void Destroy(Object o) => doomed.Add(o);

        static void Kill(Object o)
        {
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform)
                    Kill(child.gameObject);
                foreach (var c in g.components)
                    c.destroyed = true;
                g.transform.SetParent(null);
                all.Remove(g);
            }
            else if (o is Component c)
                c.gameObject.components.Remove(c);
            o.destroyed = true;
        }

        /// <summary>
        /// Copies a whole hierarchy with its components' serialized fields; references that lead
        /// inside the original point at their clones. The copy joins the running scene and wakes.
        /// </summary>
        internal static T Clone<T>(T original, Transform parent, Action<Transform> place) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copy = Copy(source, parent, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c)
                    CopyFields(c, (Component)pair.Value, map);
            place?.Invoke(copy.transform);
            WakeTree(copy);
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.transform.SetParent(parent);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Skip(1))
                map[c] = copy.Add(c.GetType());
            foreach (Transform child in source.transform)
                Copy(child.gameObject, copy.transform, map);
            if (!source.activeSelf)
                copy.SetActive(false);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(SerializeField)))
                    {
                        object value = f.GetValue(from);
                        if (value is Object o && map.TryGetValue(o, out var clone))
                            value = clone;
                        // A field holding a list or array is given the same instance, so the
                        // original and the copy share it; Unity's Instantiate gives the copy its
                        // own serialized lists and arrays.
                        f.SetValue(to, value);
                    }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, System.Collections.IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            Advance(co);
            if (!co.done)
                coroutines.Add(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            if (!Run(() => co.routine.MoveNext()))
            {
                co.done = true;
                return;
            }
            co.frame = Time.frameCount;
            co.wakeAt = co.routine.Current is WaitForSeconds wait ? Time.timeAsDouble + wait.seconds : 0;
        }

        /// <summary>Calls a script's message method, if it has one; an exception is logged and the frame goes on.</summary>
        internal static void Call(MonoBehaviour script, string method)
        {
            var key = (script.GetType(), method);
            if (!methods.TryGetValue(key, out var info))
                methods[key] = info = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (info != null)
                Run(() =>
                {
                    // A message method that returns IEnumerator, such as an IEnumerator Start, is
                    // invoked and its enumerator dropped, so its body never runs; Unity runs an
                    // IEnumerator Start as a coroutine.
                    info.Invoke(script, null);
                    return true;
                });
        }

        static bool Run(Func<bool> step)
        {
            try
            {
                return step();
            }
            catch (Exception e)
            {
                var inner = e is TargetInvocationException ? e.InnerException : e;
                Debug.LogError(inner.GetType().Name + ": " + inner.Message);
                return false;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static double timeAsDouble { get; internal set; }
        public static float time => (float)timeAsDouble;
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only Space exists here, unlike Unity's KeyCode, which names every key.
        /// </summary>
        Space
    }

    public static class Input
    {
        static readonly Dictionary<KeyCode, int> pressed = new Dictionary<KeyCode, int>();

        public static bool GetKeyDown(KeyCode key) => pressed.TryGetValue(key, out int frame) && frame == Time.frameCount;

        /// <summary>The keyboard's side: a key pressed now reads as down in the next frame.</summary>
        public static void PressKey(KeyCode key) => pressed[key] = Time.frameCount + 1;
    }

    public static class Application
    {
        public static void Quit() => Engine.HasQuit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message?.ToString());
        public static void LogWarning(object message) => Engine.Print("Warning: " + message);
        public static void LogError(object message) => Engine.Print("Error: " + message);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The named scene replaces the running one at the end of the frame.</summary>
        public static void LoadScene(string name) => Engine.pending = name;
    }
}
