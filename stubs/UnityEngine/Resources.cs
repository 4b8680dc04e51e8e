// Part of the stand-in for the Unity engine: Resources.Load and text assets.
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>A registered asset or prefab template, else a text file "path.*" of Engine.ResourcesFolder, else null.</summary>
        public static Object Load(string path)
        {
            Object found = Engine.Registered(path);
            if (!(found is null)) return found;
            string dir = Path.Combine(Engine.ResourcesFolder, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
            {
                if (!file.EndsWith(".meta")) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }

        /// <summary>Load, as T; for a prefab and a component type, that component of the prefab's root.</summary>
        public static T Load<T>(string path) where T : Object
        {
            Object found = Load(path);
            if (found is T t) return t;
            return found is GameObject g ? g.GetComponent<T>() : null;
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }

    public class TextAsset : Object
    {
        readonly string content;

        internal TextAsset(string text) { content = text; }

        public string text => content;
    }
}
