// Part of the stand-in for the Unity engine: the frame loop, the lifecycle of scripts, scenes, prefabs and time.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the game a frame at a time for the host. A frame: time advances; Start for scripts that
    /// have not started; Update; due invokes; coroutines; OnGUI; then the end of the frame
    /// (WaitForEndOfFrame coroutines, pending destroys, a pending scene load) and the input's next frame.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Each frame moves game time on by exactly this step, so one second is 60 frames. Unity
        /// instead takes each frame's time from the real clock.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        const double Eps = 1e-5;

        public static string ResourcesFolder = Path.Combine(System.AppContext.BaseDirectory, "Resources");
        public static bool QuitRequested;
        public static event System.Action<string> SceneLoaded;

        internal static double now;
        internal static int frameCount;
        internal static string activeScene = "";
        internal static int assetDepth;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<(Object obj, double due)> delayed = new List<(Object obj, double due)>();
        static readonly List<MonoBehaviour> sleeping = new List<MonoBehaviour>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
        static readonly Dictionary<string, System.Func<GameObject>> prefabs = new Dictionary<string, System.Func<GameObject>>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();
        static readonly Dictionary<(System.Type, string, int), MethodInfo> methods = new Dictionary<(System.Type, string, int), MethodInfo>();
        static string nextScene;
        static int wakeDepth;
        static bool atEndOfFrame;

        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal float rate;
        }

        public static void RegisterScene(string name, System.Action build) { scenes[name] = build; }

        public static void RegisterPrefab(string path, System.Func<GameObject> build)
        {
            prefabs[path] = build;
            templates.Remove(path);
        }

        public static void RegisterAsset(string path, Object asset) { assets[path] = asset; }

        public static void Run(float seconds)
        {
            int n = (int)System.Math.Round(seconds / FrameTime);
            for (int i = 0; i < n; i++) Frame();
        }

        public static void Frame()
        {
            frameCount++;
            // Time only ever advances here, by a fixed step. There is no time scale, and nothing
            // can pause time, unlike Unity's Time.timeScale.
            now += FrameTime;
            foreach (MonoBehaviour m in behaviours.ToArray())
            {
                if (!m.live || m.started) continue;
                m.started = true;
                if (Call(FindMethod(m.GetType(), "Start", 0), m) is IEnumerator routine) StartCoroutine(m, routine);
            }
            Each("Update");
            RunInvokes();
            foreach (Coroutine c in coroutines.ToArray()) if (!c.done && Ready(c)) Step(c);
            Each("OnGUI");
            atEndOfFrame = true;
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.wait is WaitForEndOfFrame && c.until <= frameCount) Step(c);
            }
            atEndOfFrame = false;
            delayed.RemoveAll(d =>
            {
                if (d.due > now + Eps) return false;
                doomed.Add(d.obj);
                return true;
            });
            while (doomed.Count > 0)
            {
                Object o = doomed[0];
                doomed.RemoveAt(0);
                DestroyNow(o);
            }
            if (nextScene != null) LoadNow();
            Input.NextFrame();
        }

        static void Each(string hook)
        {
            foreach (MonoBehaviour m in behaviours.ToArray())
            {
                if (m.live && m.started) Call(FindMethod(m.GetType(), hook, 0), m);
            }
        }

        /// <summary>For tests: every object destroyed now, pending work dropped, time back to 0.</summary>
        public static void ResetAll()
        {
            foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.transform.parent is null) DestroyNow(g);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            doomed.Clear();
            delayed.Clear();
            sleeping.Clear();
            loads.Clear();
            templates.Clear();
            nextScene = null;
            wakeDepth = 0;
            assetDepth = 0;
            now = 0;
            frameCount = 0;
            activeScene = "";
            QuitRequested = false;
        }

        // ---- scenes and prefabs ----

        internal static AsyncOperation RequestScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            nextScene = name;
            AsyncOperation op = new AsyncOperation();
            loads.Add(op);
            return op;
        }

        static void LoadNow()
        {
            string name = nextScene;
            nextScene = null;
            foreach (GameObject g in objects.ToArray()) if (!g.destroyed && !g.keep && g.transform.parent is null) DestroyNow(g);
            activeScene = name;
            BeginWake();
            try
            {
                scenes[name]();
            }
            finally
            {
                EndWake();
            }
            foreach (AsyncOperation op in loads) op.isDone = true;
            loads.Clear();
            if (SceneLoaded != null) SceneLoaded(name);
        }

        /// <summary>A registered asset, or the template of a registered prefab (built once, in asset mode).</summary>
        internal static Object Registered(string path)
        {
            Object asset;
            if (assets.TryGetValue(path, out asset)) return asset;
            GameObject template;
            if (templates.TryGetValue(path, out template)) return template;
            System.Func<GameObject> build;
            if (!prefabs.TryGetValue(path, out build)) return null;
            assetDepth++;
            try
            {
                template = build();
            }
            finally
            {
                assetDepth--;
            }
            templates[path] = template;
            return template;
        }

        internal static string TemplatePath(GameObject root)
        {
            foreach (KeyValuePair<string, GameObject> t in templates) if (ReferenceEquals(t.Value, root)) return t.Key;
            return null;
        }

        internal static GameObject BuildLive(string path, GameObject template)
        {
            BeginWake();
            try
            {
                GameObject go = prefabs[path]();
                go.name = template.name + "(Clone)";
                return go;
            }
            finally
            {
                EndWake();
            }
        }

        // ---- lifecycle ----

        // Inside a wake scope (a builder or a copy being made) Awake/OnEnable wait until it ends.
        internal static void BeginWake() { wakeDepth++; }

        internal static void EndWake()
        {
            if (--wakeDepth > 0) return;
            List<MonoBehaviour> list = sleeping.OrderBy(m => m.go.GetInstanceID()).ToList();
            sleeping.Clear();
            foreach (MonoBehaviour m in list) Wake(m);
        }

        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour m) || c.go.asset) return;
            behaviours.Add(m);
            Wake(m);
        }

        static void Wake(MonoBehaviour m)
        {
            if (m.destroyed || m.go.asset) return;
            if (wakeDepth > 0)
            {
                sleeping.Add(m);
                return;
            }
            if (!m.go.activeInHierarchy) return;
            if (!m.awoken)
            {
                m.awoken = true;
                Call(FindMethod(m.GetType(), "Awake", 0), m);
            }
            Refresh(m);
        }

        /// <summary>OnEnable or OnDisable when whether the script is awake, enabled and active changed.</summary>
        internal static void Refresh(MonoBehaviour m)
        {
            bool on = m.awoken && !m.destroyed && m.enabled && m.go.activeInHierarchy;
            if (on == m.live) return;
            m.live = on;
            Call(FindMethod(m.GetType(), on ? "OnEnable" : "OnDisable", 0), m);
        }

        internal static void ActiveChanged(GameObject g, bool was)
        {
            if (g.asset || g.destroyed || was == g.activeInHierarchy) return;
            if (was) Sleep(g.transform);
            else WakeTree(g.transform);
        }

        static void WakeTree(Transform t)
        {
            foreach (Component c in t.go.components.ToArray()) if (c is MonoBehaviour m) Wake(m);
            foreach (Transform child in t.children.ToArray()) if (child.go.activeSelf) WakeTree(child);
        }

        // Deactivated: OnDisable, and the coroutines stop.
        static void Sleep(Transform t)
        {
            foreach (Component c in t.go.components.ToArray())
            {
                if (!(c is MonoBehaviour m)) continue;
                Refresh(m);
                StopCoroutines(m);
            }
            foreach (Transform child in t.children.ToArray()) if (child.go.activeSelf) Sleep(child);
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (obj == null) return;
            if (delay > 0f) delayed.Add((obj, now + delay));
            else doomed.Add(obj);
        }

        // A game object: OnDisable, then OnDestroy, over it and its children; then it is gone.
        static void DestroyNow(Object o)
        {
            // Destroying a Transform is silently ignored here, while Unity refuses it and logs an
            // error.
            if (o.destroyed || o is Transform) return;
            List<Component> parts = new List<Component>();
            GameObject g = o as GameObject;
            List<GameObject> tree = new List<GameObject>();
            if (g is null) parts.Add(o as Component);
            else Collect(g.transform, tree, parts);
            if (parts[0] is null)
            {
                o.destroyed = true;
                return;
            }
            foreach (Component c in parts)
            {
                if (c is MonoBehaviour m && m.live)
                {
                    m.live = false;
                    Call(FindMethod(m.GetType(), "OnDisable", 0), m);
                }
            }
            foreach (Component c in parts)
            {
                if (c is MonoBehaviour m && m.awoken) Call(FindMethod(m.GetType(), "OnDestroy", 0), m);
            }
            if (g is null) ((Component)o).go.components.Remove((Component)o);
            else g.transform.Attach(null);
            foreach (Component c in parts)
            {
                c.destroyed = true;
                if (!(c is MonoBehaviour m)) continue;
                behaviours.Remove(m);
                invokes.RemoveAll(i => ReferenceEquals(i.owner, m));
                StopCoroutines(m);
            }
            foreach (GameObject x in tree)
            {
                x.destroyed = true;
                objects.Remove(x);
            }
        }

        static void Collect(Transform t, List<GameObject> tree, List<Component> parts)
        {
            tree.Add(t.go);
            parts.AddRange(t.go.components);
            foreach (Transform child in t.children) Collect(child, tree, parts);
        }

        // ---- invokes ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = now + time, rate = rate });
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.Where(x => x.due <= now + Eps).OrderBy(x => x.due).ToList())
            {
                if (!invokes.Contains(i)) continue;
                if (i.rate > 0f) i.due += i.rate;
                else invokes.Remove(i);
                MethodInfo m = FindMethod(i.owner.GetType(), i.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else Call(m, i.owner);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.destroyed || owner.go.asset || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        // Runs the coroutine to its next yield and notes what it waits for.
        static void Step(Coroutine c)
        {
            while (true)
            {
                bool more;
                try
                {
                    more = c.routine.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogError(e.ToString());
                    more = false;
                }
                if (c.done) return;
                if (!more)
                {
                    Finish(c);
                    return;
                }
                object y = c.routine.Current;
                if (y is CustomYieldInstruction custom)
                {
                    if (!custom.keepWaiting) continue;
                }
                else if (y is IEnumerator nested)
                {
                    y = StartCoroutine(c.owner, nested);
                }
                if (y is Coroutine inner && inner.done) continue;
                c.wait = y;
                c.frame = frameCount;
                if (y is WaitForSeconds w) c.until = now + w.seconds;
                if (y is WaitForEndOfFrame) c.until = atEndOfFrame ? frameCount + 1 : frameCount;
                return;
            }
        }

        static bool Ready(Coroutine c)
        {
            object w = c.wait;
            if (w is AsyncOperation op) return op.isDone;
            if (w is Coroutine inner) return inner.done;
            // Except for an async load or an inner coroutine, every yield waits at least until the
            // next frame's coroutine pass. A yielded null, or any value not handled below, resumes
            // there, as in Unity.
            if (w is WaitForEndOfFrame || c.frame >= frameCount) return false;
            if (w is WaitForSeconds) return now >= c.until - Eps;
            if (w is CustomYieldInstruction custom) return !custom.keepWaiting;
            return true;
        }

        // A finished coroutine lets those that wait for it go on at once.
        static void Finish(Coroutine c)
        {
            Stop(c);
            foreach (Coroutine w in coroutines.ToArray()) if (!w.done && ReferenceEquals(w.wait, c)) Step(w);
        }

        internal static void Stop(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        internal static void StopCoroutines(MonoBehaviour m)
        {
            foreach (Coroutine c in coroutines.ToArray()) if (ReferenceEquals(c.owner, m)) Stop(c);
        }

        // ---- methods by name ----

        /// <summary>The instance method of that name and argument count, of any visibility, on the type or a base below MonoBehaviour.</summary>
        internal static MethodInfo FindMethod(System.Type type, string name, int args)
        {
            var key = (type, name, args);
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (System.Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == args)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls the method; an exception it throws is logged and the game goes on, as in Unity.</summary>
        internal static object Call(MethodInfo m, object target, object[] args = null)
        {
            if (m == null) return null;
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
                return null;
            }
        }
    }

    public static class Time
    {
        /// <summary>Seconds of the current frame (always Engine.FrameTime).</summary>
        public static float deltaTime => Engine.FrameTime;
        /// <summary>Seconds since the start (or the last Engine.ResetAll).</summary>
        public static float time => (float)Engine.now;
    }
}
