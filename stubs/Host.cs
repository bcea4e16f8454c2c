// Stand-in for the game engine's player loop, written from src/'s callers and
// ../shared/engine-standin.md; it is not the engine's code. This is the host's part, not engine
// API: the host registers how each level is built, starts one and runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static readonly Dictionary<string, Action> Levels = new Dictionary<string, Action>();
        public static bool QuitRequested { get; internal set; }
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> pending = new List<Component>();
        internal static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        internal static string levelToLoad;
        static readonly RenderTexture screen = new RenderTexture();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Clears every object, kept ones too, and loads the level afresh.
        public static void Start(string level)
        {
            foreach (var g in objects.ToList()) Remove(g);
            destroys.Clear();
            Physics.Reset();
            Input.Reset();
            Time.time = 0;
            Random.numbers = new System.Random(0);
            QuitRequested = false;
            Load(level);
        }

        // Takes a prefab out of the level: it is not found and not run, only copied.
        public static GameObject Hold(GameObject prefab)
        {
            prefab.inLevel = false;
            objects.Remove(prefab);
            pending.RemoveAll(c => c.gameObject == prefab);
            foreach (var child in prefab.transform.children) Hold(child.gameObject);
            return prefab;
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            Graphics.Blits.Clear();
            GUI.Labels.Clear();
            AudioSource.Played.Clear();
            var fresh = pending.ToList();
            foreach (var c in fresh.Where(c => !c.awoken))
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            foreach (var c in fresh.Where(c => c && (!(c is Behaviour b) || b.enabled)))
            {
                pending.Remove(c);
                c.started = true;
                Send(c, "Start");
            }
            Physics.Step();
            Each("Update", g => true);
            Each("LateUpdate", g => true);
            Each("OnRenderImage", g => g.GetComponent<Camera>() != null, screen, screen);
            GUI.color = new Color(1, 1, 1, 1);
            Each("OnGUI", g => true);
            var due = destroys.Where(d => d.due <= Time.time).ToList();
            destroys.RemoveAll(d => d.due <= Time.time);
            foreach (var d in due) Remove(d.obj);
            if (levelToLoad != null) Load(levelToLoad);
            Input.EndFrame();
        }

        // At a level load every root object not kept by DontDestroyOnLoad goes.
        static void Load(string level)
        {
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.kept).ToList()) Remove(g);
            levelToLoad = null;
            Application.loadedLevelName = level;
            Levels[level]();
        }

        internal static void Remove(Object obj)
        {
            if (!obj) return;
            obj.destroyed = true;
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                pending.Remove(component);
                return;
            }
            if (!(obj is GameObject g)) return;
            foreach (var child in g.transform.children.ToList()) Remove(child.gameObject);
            g.transform.parent = null;
            foreach (var c in g.components) c.destroyed = true;
            pending.RemoveAll(c => c.gameObject == g);
            objects.Remove(g);
        }

        // The newest objects run first, so a freshly loaded level runs before the kept objects.
        static void Each(string message, Func<GameObject, bool> which, params object[] args)
        {
            var behaviours = Enumerable.Reverse(objects).Where(which).SelectMany(g => g.components)
                .OfType<MonoBehaviour>().Where(b => b.started).ToList();
            foreach (var b in behaviours.Where(b => b && b.enabled)) Send(b, message, args);
        }

        // Calls a message by its exact name, private or public; a script's exception is printed
        // and the frame goes on, as in the engine.
        internal static void Send(Component c, string message, params object[] args)
        {
            if (!methods.TryGetValue((c.GetType(), message), out var method))
            {
                for (var t = c.GetType(); method == null && t != null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                methods[(c.GetType(), message)] = method;
            }
            try { method?.Invoke(c, method.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
        }
    }
}
