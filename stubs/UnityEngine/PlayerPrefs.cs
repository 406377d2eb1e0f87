// Stand-in for UnityEngine.PlayerPrefs (Unity 4): kept in a file under persistentDataPath, one escaped key=value a line;
// loaded on first use, written on each change and on Save.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string file;

        static Dictionary<string, string> Prefs()
        {
            string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
            if (prefs != null && path == file) return prefs;
            file = path;
            prefs = new Dictionary<string, string>();
            if (File.Exists(path))
                foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                {
                    int i = line.IndexOf('=');
                    if (i > 0) prefs[Unescape(line.Substring(0, i))] = Unescape(line.Substring(i + 1));
                }
            return prefs;
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e"); }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c != '\\' || i + 1 >= s.Length) { sb.Append(c); continue; }
                char n = s[++i];
                sb.Append(n == 'n' ? '\n' : n == 'r' ? '\r' : n == 'e' ? '=' : n);
            }
            return sb.ToString();
        }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var p in Prefs()) sb.Append(Escape(p.Key)).Append('=').Append(Escape(p.Value)).Append('\n');
            File.WriteAllText(file, sb.ToString(), Encoding.UTF8);
        }

        /// <summary>
        /// Every SetString, SetInt, SetFloat, DeleteKey and DeleteAll rewrites the whole file at
        /// once. Unity keeps such changes in memory until Save is called or the application quits.
        /// </summary>
        static void Set(string key, string value) { Prefs()[key] = value; Save(); }

        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }

        public static string GetString(string key) { return GetString(key, ""); }
        /// <summary>
        /// The value is stored as untyped text, so a key set with SetInt or SetFloat comes back
        /// here as its number text. Unity returns defaultValue when the key was set with another
        /// type.
        /// </summary>
        public static string GetString(string key, string defaultValue) { return Prefs().TryGetValue(key, out string v) ? v : defaultValue; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            // This only parses the stored text. A key set with SetString("3") or SetFloat(3f)
            // reads back as 3 here, where Unity returns defaultValue for a type mismatch.
            return Prefs().TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int r) ? r : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            return Prefs().TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float r) ? r : defaultValue;
        }

        public static bool HasKey(string key) { return Prefs().ContainsKey(key); }
        public static void DeleteKey(string key) { if (Prefs().Remove(key)) Save(); }
        public static void DeleteAll() { Prefs().Clear(); Save(); }
    }
}
