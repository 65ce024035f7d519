// Part of a stand-in for the Unity engine that lets the game's scripts run here.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    // Ints, floats and strings by key, in memory or in the file the host named (written on each
    // change). The file has one line a key: the kind (i, f or s), the key and the value, split by
    // tabs, with backslash, tab and line breaks escaped.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal static string file;

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return values.TryGetValue(key, out value) && value is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object value;
            return values.TryGetValue(key, out value) && value is float f ? f : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return values.TryGetValue(key, out value) && value is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        /// <summary>
        /// Each change rewrites the whole file at once here, while Unity keeps changes in memory
        /// until PlayerPrefs.Save is called or the application quits.
        /// </summary>
        static void Set(string key, object value)
        {
            values[key] = value;
            Save();
        }

        internal static void Use(string path)
        {
            values.Clear();
            file = path;
            if (path == null || !File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Unescape(parts[1]);
                string text = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i":
                        values[key] = int.Parse(text, CultureInfo.InvariantCulture);
                        break;
                    case "f":
                        values[key] = float.Parse(text, CultureInfo.InvariantCulture);
                        break;
                    case "s":
                        values[key] = text;
                        break;
                }
            }
        }

        static void Save()
        {
            if (file == null)
            {
                return;
            }
            StringBuilder lines = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in values)
            {
                string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string text = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : string.Format(CultureInfo.InvariantCulture, "{0}", pair.Value);
                lines.Append(kind).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            File.WriteAllText(file, lines.ToString());
        }

        static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string text)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\\' && i + 1 < text.Length)
                {
                    char next = text[++i];
                    result.Append(next == 't' ? '\t' : next == 'n' ? '\n' : next == 'r' ? '\r' : next);
                }
                else
                {
                    result.Append(c);
                }
            }
            return result.ToString();
        }
    }
}
