// Stand-in for the Unity engine's player loop, scene loading and saved preferences: the start
// registers its scene builder here and steps frames of fixed game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Engine
    {
        public const float dt = 0.02f;
        internal static double time, loadTime;
        internal static int frame;
        internal static bool tap;
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Call> invokes = new List<Call>();
        internal static readonly List<Call> routines = new List<Call>();
        internal static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;
        internal static string activeScene, pendingScene;

        // A delayed call by name (Invoke), or a coroutine waiting to resume.
        internal class Call
        {
            public readonly MonoBehaviour owner;
            public readonly string method;
            public readonly IEnumerator routine;
            public double due;
            public int frame;
            public Call(MonoBehaviour owner, string method, float delay) { this.owner = owner; this.method = method; due = time + delay; frame = Engine.frame; }
            public Call(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        // Unloads every object, builds the scene whole, then wakes what is active.
        public static void LoadScene(string name)
        {
            foreach (var root in roots.ToList()) Destroy(root.gameObject);
            activeScene = name;
            loadTime = time;
            pendingScene = null;
            loading = true;
            try { scenes[name](); }
            finally { loading = false; }
            foreach (var root in roots.ToList()) Activate(root.gameObject);
        }

        // Keeps a built object out of the scene as an asset to instantiate from.
        public static GameObject Prefab(GameObject go)
        {
            roots.Remove(go.transform);
            go.asset = true;
            return go;
        }

        public static void Step(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / dt); i > 0; i--) Frame();
        }

        public static void Frame(Action input = null, bool tapped = false)
        {
            time += dt;
            frame++;
            foreach (var mb in Behaviours())
                if (!mb.started && Runs(mb)) { mb.started = true; Run(mb, "Start"); }
            tap = tapped;
            if (input != null) Guard(input);
            // Only Update runs each frame; LateUpdate and FixedUpdate are never called here,
            // unlike Unity.
            foreach (var mb in Behaviours())
                if (mb.started && Runs(mb)) Run(mb, "Update");
            tap = false;
            DG.Tweening.Tween.StepAll(dt);
            foreach (var call in invokes.Where(Due).OrderBy(c => c.due).ToList())
                if (invokes.Remove(call) && call.owner) Run(call.owner, call.method);
            foreach (var call in routines.Where(Due).ToList())
                if (routines.Remove(call)) Resume(call);
            foreach (var d in destroys.Where(d => d.due <= time).ToList())
            {
                destroys.Remove(d);
                if (d.obj is GameObject g) Destroy(g);
            }
            if (pendingScene != null) LoadScene(pendingScene);
        }

        static bool Due(Call c) => c.due <= time + 1e-6 && c.frame < frame;
        static bool Runs(MonoBehaviour mb) => mb.enabled && mb.gameObject.activeInHierarchy;

        internal static IEnumerable<GameObject> ActiveObjects() =>
            roots.ToList().SelectMany(r => r.gameObject.Tree()).Where(g => g.activeInHierarchy);
        static List<MonoBehaviour> Behaviours() => ActiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        internal static List<GameObject> ActiveTree(GameObject go) => go.Tree().Where(g => g.activeInHierarchy).ToList();

        // Awake the first time, then OnEnable, for each component; an object that Awake
        // deactivates gets no OnEnable.
        internal static void Activate(GameObject go)
        {
            if (loading) return;
            foreach (var g in ActiveTree(go))
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (g.activeInHierarchy) Wake(mb);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (loading) return;
            if (!mb.awoken) { mb.awoken = true; Run(mb, "Awake"); }
            if (Runs(mb)) Run(mb, "OnEnable");
        }

        internal static void Disable(List<GameObject> wasActive)
        {
            foreach (var mb in wasActive.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                routines.RemoveAll(r => ReferenceEquals(r.owner, mb));
                if (mb.enabled && mb.awoken) Run(mb, "OnDisable");
            }
        }

        static void Destroy(GameObject g)
        {
            if (g.destroyed) return;
            // OnDisable runs, but OnDestroy is never called here, unlike Unity.
            Disable(ActiveTree(g));
            foreach (var o in g.Tree().ToList()) o.destroyed = true;
            (g.transform.parent is null ? roots : g.transform.parent.children).Remove(g.transform);
        }

        internal static void Resume(Call call)
        {
            if (!call.owner || !call.owner.gameObject.activeInHierarchy) return;
            bool more = false;
            Guard(() => more = call.routine.MoveNext());
            if (!more) return;
            // Any yielded value other than WaitForSeconds waits just one frame; Unity also honors
            // its other yield instructions, such as WaitUntil.
            call.due = time + (call.routine.Current is WaitForSeconds w ? w.seconds : 0);
            call.frame = frame;
            routines.Add(call);
        }

        static void Run(MonoBehaviour mb, string name)
        {
            var key = (mb.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = mb.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m != null) Guard(() => m.Invoke(mb, null));
        }

        // An exception in a script is logged and the frame goes on, as in the engine.
        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogError(e is TargetInvocationException t ? t.InnerException : e); }
        }
    }

    // Kept in a JSON file, so a second start sees what the first saved.
    public static class PlayerPrefs
    {
        static string file = "PlayerPrefs.json";
        static Dictionary<string, string> data;
        public static string path { get => file; set { file = value; data = null; } }
        static Dictionary<string, string> Data => data ??= File.Exists(file)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) ? v : defaultValue;
        /// <summary>
        /// A number stored with SetString comes back here, so "7" gives 7; Unity keeps each key's
        /// type and returns the default.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(GetString(key, null), out var i) ? i : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        public static void SetString(string key, string value)
        {
            Data[key] = value;
            // The whole file is written on every set; Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            File.WriteAllText(file, JsonSerializer.Serialize(Data));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    // Loads at the end of the frame with the builder the start registered under that name.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
