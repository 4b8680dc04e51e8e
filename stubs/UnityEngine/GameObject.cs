// Part of the stand-in for the Unity engine: the game object.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An object of the scene: a transform, components and an active flag.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool asset;   // built as a prefab template: no lifecycle, never found
        internal bool keep;             // DontDestroyOnLoad
        readonly Transform tr;
        bool active = true;

        public GameObject() : this("New Game Object") { }

        /// <summary>typeof(RectTransform) among the types gives a RectTransform instead of a Transform.</summary>
        public GameObject(string name, params System.Type[] types)
        {
            this.name = name;
            asset = Engine.assetDepth > 0;
            tr = System.Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            tr.go = this;
            components.Add(tr);
            if (!asset) Engine.objects.Add(this);
            foreach (System.Type t in types) AddComponent(t);
        }

        public Transform transform => tr;
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (tr.up is null || tr.up.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            Engine.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>Awake and OnEnable run at once when the object is active (later inside a builder).</summary>
        public Component AddComponent(System.Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return type.IsInstanceOfType(tr) ? tr : null;
            Component c = (Component)System.Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T x) return x;
            return default(T);
        }

        public Component GetComponent(System.Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components) if (c is T x) found.Add(x);
            return found.ToArray();
        }

        /// <summary>Depth first, this object included; only on active objects unless includeInactive.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(tr, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !t.go.activeInHierarchy) return;
            foreach (Component c in t.go.components) if (c is T x) found.Add(x);
            foreach (Transform child in t.children) Collect(child, includeInactive, found);
        }

        /// <summary>
        /// Visits this object and every parent whether or not it is active, while Unity by default
        /// skips components on inactive objects and includes them only when asked.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; !(t is null); t = t.up)
            {
                foreach (Component c in t.go.components) if (c is T x) return x;
            }
            return default(T);
        }

        /// <summary>An active object by name, by path "a/b/c" (its parents named so) or "/a/b" (from a root).</summary>
        public static GameObject Find(string name)
        {
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject g in Engine.objects)
            {
                if (!g.activeInHierarchy) continue;
                Transform t = g.tr;
                int i = parts.Length - 1;
                while (i >= 0 && !(t is null) && t.go.name == parts[i])
                {
                    t = t.up;
                    i--;
                }
                if (i < 0 && (!fromRoot || t is null)) return g;
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined just gives an empty array in this stub, unlike Unity, which
        /// throws a UnityException.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject g in Engine.objects) if (g.tag == tag && g.activeInHierarchy) found.Add(g);
            return found.ToArray();
        }

        /// <summary>Calls the method (any visibility, no arguments) on every script of this active object and its parents.</summary>
        public void SendMessageUpwards(string methodName)
        {
            bool received = false;
            for (Transform t = tr; !(t is null); t = t.up)
            {
                if (!t.go.activeInHierarchy) continue;
                foreach (Component c in t.go.components.ToArray())
                {
                    System.Reflection.MethodInfo m = c is MonoBehaviour ? Engine.FindMethod(c.GetType(), methodName, 0) : null;
                    if (m == null) continue;
                    received = true;
                    Engine.Call(m, c);
                }
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
