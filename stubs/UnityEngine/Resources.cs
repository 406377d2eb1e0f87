// Stand-in for UnityEngine.Resources and TextAsset (Unity 4): loads from the Resources folder copied next to the
// program. Text files become TextAssets; art types asked for are blank placeholders; an untyped load finds the art's
// blank placeholder file by its extension (.prefab, .png, .mat, .wav), and with no file gives a blank texture.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] data = new byte[0];

        public TextAsset() { }

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            data = bytes;
        }

        public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly string[] textExtensions = { ".xml", ".txt", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml" };
        static Dictionary<string, string> files;
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        // Path under the Resources folder without extension ('/'-separated) -> file.
        static Dictionary<string, string> Files()
        {
            if (files != null) return files;
            var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (Directory.Exists(Root))
                foreach (string f in Directory.GetFiles(Root, "*", SearchOption.AllDirectories))
                {
                    string rel = Path.GetRelativePath(Root, f).Replace('\\', '/');
                    string key = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
                    if (!map.ContainsKey(key)) map[key] = f;
                }
            return files = map;
        }

        static Type ArtType(string ext)
        {
            switch (ext)
            {
                case ".prefab": return typeof(GameObject);
                case ".png": case ".jpg": case ".tga": case ".psd": return typeof(Texture2D);
                case ".mat": return typeof(Material);
                case ".wav": case ".ogg": case ".mp3": return typeof(AudioClip);
                default: return null;
            }
        }

        static bool IsText(string file) { return Array.IndexOf(textExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0; }

        static string LastPart(string path)
        {
            int i = path.LastIndexOf('/');
            return i < 0 ? path : path.Substring(i + 1);
        }

        public static Object Load(string path) { return Load(path, null); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            path = path.Trim('/');
            string key = path + "|" + (systemTypeInstance == null ? "" : systemTypeInstance.FullName);
            if (loaded.TryGetValue(key, out Object cached) && cached != null) return cached;
            Object result = Make(path, systemTypeInstance);
            if (result != null) loaded[key] = result;
            return result;
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        static Object Make(string path, Type type)
        {
            if (StandIn.prefabs.TryGetValue(path, out var scripts) && (type == null || type == typeof(Object) || type == typeof(GameObject)))
                return StandIn.Prefab(path, scripts);
            Files().TryGetValue(path, out string file);
            bool text = file != null && IsText(file);
            if (type == null || type == typeof(Object))
            {
                // Missing art asked for without a type is most often a picture: a blank texture. A path of a text
                // file (with its extension) is no asset: null, as Unity gives.
                if (file == null) return IsText(path) ? null : StandIn.Blank(typeof(Texture2D), LastPart(path));
                if (text) return new TextAsset(LastPart(path), File.ReadAllBytes(file));
                type = ArtType(Path.GetExtension(file).ToLowerInvariant());
                if (type == null) return null;
            }
            if (type == typeof(TextAsset))
                return text ? new TextAsset(LastPart(path), File.ReadAllBytes(file)) : null;
            if (type == typeof(GameObject)) return StandIn.Prefab(LastPart(path));
            if (typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type.Assembly == typeof(Object).Assembly)
                return StandIn.Blank(type, LastPart(path));
            return null;
        }

        // The text file anywhere under the Resources folder whose name without extension is 'name', or null.
        internal static TextAsset FindText(string name)
        {
            foreach (var p in Files())
                if (LastPart(p.Key) == name && IsText(p.Value)) return new TextAsset(name, File.ReadAllBytes(p.Value));
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Finish();
            return op;
        }

        public static void UnloadAsset(Object assetToUnload) { }
    }
}
