// Part of the stand-in for the Unity engine: the base object, its null semantics and Instantiate.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>Base of what the engine owns; a destroyed object equals null and is false as a bool.</summary>
    public class Object
    {
        static int lastId;
        int id = ++lastId;
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID() { return id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        /// <summary>
        /// Plain reference equality here, while Unity's Equals compares as its == operator does, so
        /// a destroyed object equals null there but not here.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return id; }

        static bool Dead(Object o) { return o is null || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }

        /// <summary>Destroyed at the end of the frame (or after t seconds); usable until then.</summary>
        public static void Destroy(Object obj, float t = 0f) { Engine.QueueDestroy(obj, t); }

        /// <summary>Keeps a root object (or a component's root object) alive across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target is Component c ? c.gameObject : target as GameObject;
            if (g is null) return;
            if (!(g.transform.parent is null))
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            g.keep = true;
        }

        /// <summary>Live objects or components of type T on active objects of the scene.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject g in Engine.objects)
            {
                if (!g.activeInHierarchy) continue;
                if (g is T x) found.Add(x);
                foreach (Component c in g.components) if (c is T y) found.Add(y);
            }
            return found.ToArray();
        }

        public static Object Instantiate(Object original) { return Copy(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Copy(original); }

        // A registered prefab (or a component of one) is built again by its builder; anything else is
        // copied field by field. A component gives the copy's component at the same place.
        static Object Copy(Object original)
        {
            if (original == null) throw new System.ArgumentException("The Object you want to instantiate is null.");
            Component comp = original as Component;
            GameObject go = comp is null ? original as GameObject : comp.gameObject;
            if (go is null)
            {
                // Nested objects are shared by this shallow copy, while Unity copies the
                // serialized data of such an object.
                Object o = (Object)original.MemberwiseClone();
                o.id = ++lastId;
                o.name = original.name + "(Clone)";
                return o;
            }
            GameObject root = go;
            if (!(comp is null)) while (!(root.transform.parent is null)) root = root.transform.parent.gameObject;
            string path = Engine.TemplatePath(root);
            if (path == null) root = go;
            GameObject copy = path != null ? Engine.BuildLive(path, root) : CloneTree(go);
            if (comp is null) return copy;
            List<int> steps = new List<int>();
            for (Transform t = go.transform; !ReferenceEquals(t, root.transform); t = t.parent) steps.Insert(0, t.GetSiblingIndex());
            Transform d = copy.transform;
            foreach (int i in steps) d = i < d.childCount ? d.GetChild(i) : d;
            int k = 0;
            foreach (Component c in go.components)
            {
                if (ReferenceEquals(c, comp)) break;
                if (c.GetType() == comp.GetType()) k++;
            }
            foreach (Component c in d.gameObject.components)
            {
                if (c.GetType() == comp.GetType() && k-- == 0) return c;
            }
            return null;
        }

        // Copies the tree: objects, components, then every field, references into the tree pointing
        // at the copies. The copy wakes once it is complete.
        static GameObject CloneTree(GameObject src)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            Engine.BeginWake();
            try
            {
                GameObject copy = CopyObject(src, null, map, sources);
                copy.name = src.name + "(Clone)";
                foreach (Component s in sources) CopyFields(s, (Component)map[s], map);
                return copy;
            }
            finally
            {
                Engine.EndWake();
            }
        }

        static GameObject CopyObject(GameObject s, Transform parent, Dictionary<object, object> map, List<Component> sources)
        {
            Transform st = s.transform;
            GameObject d = new GameObject(s.name, st is RectTransform ? new[] { typeof(RectTransform) } : new System.Type[0]);
            Transform dt = d.transform;
            d.tag = s.tag;
            d.SetActive(s.activeSelf);
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            if (st is RectTransform a && dt is RectTransform b)
            {
                b.anchorMin = a.anchorMin;
                b.anchorMax = a.anchorMax;
                b.pivot = a.pivot;
                b.sizeDelta = a.sizeDelta;
            }
            if (!(parent is null)) dt.Attach(parent);
            map[s] = d;
            map[st] = dt;
            foreach (Component c in s.components.ToArray())
            {
                if (c is Transform) continue;
                map[c] = d.AddComponent(c.GetType());
                sources.Add(c);
            }
            foreach (Transform child in st.children.ToArray()) CopyObject(child.gameObject, dt, map, sources);
            return d;
        }

        static void CopyFields(Component s, Component d, Dictionary<object, object> map)
        {
            for (System.Type t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                // Every instance field is copied here, private and non-serialized ones included,
                // while Unity's Instantiate copies only serialized fields and leaves the others at
                // their initial values.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(d, Remap(f.GetValue(s), map));
                }
            }
            if (s is Behaviour b) ((Behaviour)d).on = b.on;
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            object m;
            if (map.TryGetValue(v, out m)) return m;
            if (v is Object) return v;
            if (v is UnityEventBase e) return map[v] = e.CloneEvent(x => map.TryGetValue(x, out object y) ? y : x);
            if (v is System.Array a)
            {
                System.Array n = (System.Array)a.Clone();
                map[v] = n;
                if (a.Rank == 1 && !a.GetType().GetElementType().IsValueType)
                {
                    for (int i = 0; i < n.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                }
                return n;
            }
            System.Type t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)System.Activator.CreateInstance(t);
                map[v] = n;
                foreach (object x in (IList)v) n.Add(Remap(x, map));
                return n;
            }
            return v;
        }
    }
}
