// Part of the stand-in for the Unity engine: saved preferences, kept in memory and written to a file by Save.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// No float keys here, unlike Unity's GetFloat and SetFloat.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        /// <summary>
        /// Unity keeps preferences in a platform store such as the registry or a plist, while this
        /// stub writes a tab-separated text file under persistentDataPath.
        /// </summary>
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        // Read from the file on first use (and again when the data folder changes).
        static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (values != null && path == loadedFrom) return values;
                values = new Dictionary<string, object>();
                loadedFrom = path;
                if (File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path))
                    {
                        string[] f = line.Split('\t');
                        if (f.Length != 3) continue;
                        string key = System.Uri.UnescapeDataString(f[1]), v = System.Uri.UnescapeDataString(f[2]);
                        var inv = System.Globalization.CultureInfo.InvariantCulture;
                        if (f[0] == "i") values[key] = int.Parse(v, inv);
                        else values[key] = v;
                    }
                }
                return values;
            }
        }

        static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (var kv in Values)
            {
                string type = kv.Value is int ? "i" : "s";
                string v = System.Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture);
                lines.Add(type + "\t" + System.Uri.EscapeDataString(kv.Key) + "\t" + System.Uri.EscapeDataString(v));
            }
            File.WriteAllLines(FilePath, lines);
        }
    }
}
