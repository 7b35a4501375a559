// Stands in for Unity's PlayerPrefs: kept in memory; the host loads and saves them as a plain text
// file of "KEY = VALUE" lines, so they last between runs as on a phone.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return values.TryGetValue(key, out object v) && v is float f ? f : 0f; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }

        // Every preference as "KEY = VALUE", sorted; a float always shows its decimal point.
        public static List<string> Lines()
        {
            return values.OrderBy(p => p.Key, System.StringComparer.Ordinal).Select(p => p.Key + " = " +
                (p.Value is float f ? f.ToString("0.0#######", CultureInfo.InvariantCulture) : p.Value.ToString())).ToList();
        }

        public static void Save(string path) { File.WriteAllLines(path, Lines()); }

        public static void Load(string path)
        {
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                int at = line.LastIndexOf(" = ");
                if (at < 0) continue;
                string key = line.Substring(0, at), text = line.Substring(at + 3).Trim();
                if (text.Contains(".")) values[key] = float.Parse(text, CultureInfo.InvariantCulture);
                else values[key] = int.Parse(text, CultureInfo.InvariantCulture);
            }
        }
    }
}
