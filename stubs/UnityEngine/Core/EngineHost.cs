// Stand-in for the Unity engine: plain headless replacement, not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // How a host (example program, tests) plays Unity's part: scenes made in code, frames, input.
    public static class EngineHost
    {
        /// <summary>
        /// Every frame advances time by this fixed amount, whatever real time passed; in Unity,
        /// deltaTime follows the measured length of each frame.
        /// </summary>
        public static float frameTime = 0.02f;
        public static string resourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static bool quitRequested { get; internal set; }
        public static Texture2D cursor { get; internal set; }
        public static int exceptionCount;
        public static Exception lastException;
        public static List<string> loadedScenes = new List<string>();

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        internal static int defer;
        internal static string sceneName = "", pendingScene;
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<(Type, string, Type), (MethodInfo, int)> methods = new Dictionary<(Type, string, Type), (MethodInfo, int)>();

        public static void Reset()
        {
            defer = 0;
            foreach (GameObject go in objects.ToArray()) if (go.transform.par == null) DestroyNow(go);
            objects.Clear();
            pendingStart.Clear();
            destroys.Clear();
            scenes.Clear();
            Scheduler.running.Clear();
            Scheduler.invokes.Clear();
            Input.Reset();
            PlayerPrefs.prefs.Clear();
            Time.Reset();
            SceneManager.Reset();
            sceneName = "";
            pendingScene = null;
            loadedScenes.Clear();
            quitRequested = false;
            cursor = null;
            exceptionCount = 0;
            lastException = null;
            Physics.ResetState();
            EventSystem.ResetState();
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.par == null && !go.keep && !go.prefab) DestroyNow(go);
            sceneName = name;
            loadedScenes.Add(name);
            Action build;
            if (scenes.TryGetValue(name, out build)) Build(build);
            else Debug.LogWarning("Scene '" + name + "' has no registered content; it loads empty.");
            SceneManager.RaiseLoaded();
        }

        public static void Build(Action build)
        {
            // While a build runs, AddComponent and SetActive send no Awake or OnEnable, though
            // Unity sends them at once at run time. When the outermost Build returns, every
            // component of every object is synced, so all of them arrive together, as they do for
            // the objects of a loaded Unity scene.
            defer++;
            try { build(); }
            finally { defer--; }
            if (defer == 0) foreach (GameObject go in objects.ToArray()) foreach (Component c in go.components.ToArray()) Sync(c);
        }

        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.prefab = true;
            return go;
        }

        public static void Frame(int count = 1) { for (int i = 0; i < count; i++) OneFrame(); }

        public static void Run(float seconds) { Frame((int)Math.Ceiling(seconds / frameTime - 1e-6)); }

        public static void SetAxis(string name, float value) { Input.axes[name] = value; }

        public static void SetButton(string name, bool pressed)
        {
            if (pressed) Input.held.Add(name);
            else Input.held.Remove(name);
        }

        static void OneFrame()
        {
            Input.NextFrame();
            Time.frameCount++;
            Time.unscaledD += frameTime;
            Time.frameDelta = frameTime * Time.timeScale;
            Time.timeD += Time.frameDelta;
            RunStarts();
            // Every fixed step that fits in the elapsed time runs here, with no cap; Unity limits
            // the fixed steps of one frame by its maximum allowed timestep.
            while (Time.fixedD + Time.fixedDeltaTime <= Time.timeD + 1e-5)
            {
                Time.fixedD += Time.fixedDeltaTime;
                Time.inFixed = true;
                try
                {
                    Broadcast("FixedUpdate");
                    Physics.Simulate(Time.fixedDeltaTime);
                    Scheduler.ResumeFixed();
                }
                finally { Time.inFixed = false; }
            }
            RunStarts();
            Broadcast("Update");
            Scheduler.RunInvokes();
            Scheduler.ResumeFrame();
            Broadcast("LateUpdate");
            for (;;)
            {
                var due = destroys.FindAll(d => Time.timeD + 1e-5 >= d.Value);
                if (due.Count == 0) break;
                destroys.RemoveAll(d => due.Contains(d));
                foreach (var d in due) DestroyNow(d.Key);
            }
            if (pendingScene != null)
            {
                string s = pendingScene;
                pendingScene = null;
                LoadScene(s);
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in pendingStart.ToArray())
            {
                if (b.destroyed) pendingStart.Remove(b);
                else if (b.live && !b.started)
                {
                    pendingStart.Remove(b);
                    b.started = true;
                    Send(b, "Start", null);
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c.live && c.started && !c.destroyed) Send(c, message, null);
        }

        // Sends Awake/OnEnable/OnDisable as the component's active-and-enabled state changed.
        internal static void Sync(Component c)
        {
            if (defer > 0 || c.destroyed) return;
            GameObject go = c.go;
            bool act = go.activeInHierarchy;
            if (act && !c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour mb) { pendingStart.Add(mb); Send(c, "Awake", null); }
                act = go.activeInHierarchy && !c.destroyed;
            }
            Behaviour b = c as Behaviour;
            bool want = act && !c.dying && (b == null || b.enabledFlag);
            if (want != c.live)
            {
                c.live = want;
                Send(c, want ? "OnEnable" : "OnDisable", null);
            }
            if (!go.activeInHierarchy && c is MonoBehaviour m) Scheduler.Stop(r => r.owner == m);
        }

        internal static void SyncTree(GameObject go)
        {
            if (defer > 0) return;
            foreach (Component c in go.components.ToArray()) Sync(c);
            foreach (Transform child in go.transform.children.ToArray()) SyncTree(child.go);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed || o.dying) return;
            if (o is GameObject go)
            {
                go.dying = true;
                SyncTree(go);
                var all = new List<GameObject>();
                Subtree(go, all);
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray()) if (c.awoken) Send(c, "OnDestroy", null);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components) c.destroyed = true;
                    g.destroyed = true;
                    objects.Remove(g);
                }
                if (go.transform.par != null) go.transform.par.children.Remove(go.transform);
            }
            else if (o is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy the Transform of " + c.name); return; }
                c.dying = true;
                Sync(c);
                if (c.awoken) Send(c, "OnDestroy", null);
                if (c is MonoBehaviour m)
                {
                    Scheduler.Stop(r => r.owner == m);
                    Scheduler.invokes.RemoveAll(i => i.owner == m);
                }
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void Subtree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.children) Subtree(child.go, all);
        }

        // A message is the method of that name on the most derived class first, any visibility,
        // taking the argument (or nothing). Only MonoBehaviours receive messages.
        internal static MethodInfo FindMethod(Type type, string name, object arg, out int args)
        {
            var key = (type, name, arg?.GetType());
            (MethodInfo, int) found;
            if (!methods.TryGetValue(key, out found))
            {
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && found.Item1 == null; t = t.BaseType)
                {
                    MethodInfo zero = null;
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name != name || m.IsGenericMethodDefinition) continue;
                        ParameterInfo[] ps = m.GetParameters();
                        if (ps.Length == 1 && arg != null && ps[0].ParameterType.IsInstanceOfType(arg)) { found = (m, 1); break; }
                        if (ps.Length == 0) zero = m;
                    }
                    if (found.Item1 == null && zero != null) found = (zero, 0);
                }
                methods[key] = found;
            }
            args = found.Item2;
            return found.Item1;
        }

        internal static bool Send(Component c, string message, object arg)
        {
            if (!(c is MonoBehaviour)) return false;
            int args;
            MethodInfo m = FindMethod(c.GetType(), message, arg, out args);
            if (m == null) return false;
            try { m.Invoke(c, args == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return true;
        }

        internal static void Report(Exception e)
        {
            exceptionCount++;
            lastException = e;
            Console.Error.WriteLine(e);
        }
    }
}
