// Stand-in for UnityEngine.WWW and AssetBundle (Unity 4): http(s) through HttpClient on a worker task (GET, or POST
// with bytes), file:// from disk. Textures, clips and bundles made from the data are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        // Cookies go as the caller sets them in the headers: the handler keeps no jar of its own.
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseCookies = false }) { Timeout = TimeSpan.FromSeconds(60) };

        readonly object gate = new object();
        volatile bool done;
        byte[] data;
        string err;
        Dictionary<string, string> headers = new Dictionary<string, string>();
        Texture2D tex;
        AssetBundle bundle;
        AudioClip clip;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            Task.Run(() => Fetch(url, postData, headers));
        }

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        /// <summary>
        /// Progress jumps from 0 straight to 1 when the fetch finishes, unlike Unity's WWW, which
        /// reports fractional download progress while the request runs.
        /// </summary>
        public float progress { get { return done ? 1f : 0f; } }
        public float uploadProgress { get { return done ? 1f : 0f; } }
        public string error { get { lock (gate) return err; } }
        public byte[] bytes { get { lock (gate) return data ?? new byte[0]; } }
        public int size { get { return bytes.Length; } }
        public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
        public Dictionary<string, string> responseHeaders { get { lock (gate) return new Dictionary<string, string>(headers); } }

        public Texture2D texture { get { return tex ?? (tex = (Texture2D)StandIn.Blank(typeof(Texture2D), Path.GetFileNameWithoutExtension(url))); } }
        public AudioClip audioClip { get { return clip ?? (clip = (AudioClip)StandIn.Blank(typeof(AudioClip), Path.GetFileNameWithoutExtension(url))); } }
        public AudioClip GetAudioClip(bool threeD) { return audioClip; }
        public AssetBundle assetBundle { get { return bundle ?? (bundle = new AssetBundle(Path.GetFileNameWithoutExtension(url))); } }

        public void Dispose() { }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }

        void Fetch(string address, byte[] postData, Dictionary<string, string> sendHeaders)
        {
            byte[] got = null;
            string fault = null;
            var hs = new Dictionary<string, string>();
            try
            {
                if (address.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                {
                    // "file:///" + an absolute path (four slashes, as the game builds it) is that path, not a network share.
                    string path = Uri.TryCreate(address, UriKind.Absolute, out Uri u) && u.IsFile ? (u.IsUnc ? "/" + address.Substring(5).TrimStart('/') : u.LocalPath) : address.Substring(5).TrimStart('/');
                    if (File.Exists(path)) got = File.ReadAllBytes(path);
                    else fault = "Couldn't open file " + path;
                }
                else if (address.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || address.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, address);
                    if (postData != null)
                    {
                        req.Content = new ByteArrayContent(postData);
                        req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                    }
                    if (sendHeaders != null)
                        foreach (var h in sendHeaders)
                        {
                            if (req.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                            {
                                req.Content.Headers.Remove(h.Key);
                                req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                            }
                            else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    using (HttpResponseMessage resp = client.SendAsync(req).GetAwaiter().GetResult())
                    {
                        got = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                        foreach (var h in resp.Headers) hs[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                        foreach (var h in resp.Content.Headers) hs[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                        hs["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                        if ((int)resp.StatusCode >= 400) fault = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    }
                }
                else fault = "Unsupported URL " + address;
            }
            catch (Exception e) { fault = e.InnerException != null ? e.InnerException.Message : e.Message; }
            lock (gate)
            {
                data = got;
                err = fault;
                headers = hs;
            }
            done = true;
        }
    }

    public sealed class AssetBundle : Object
    {
        GameObject main;

        internal AssetBundle(string name) { this.name = name; }

        public Object mainAsset { get { return main ?? (main = StandIn.Prefab(name)); } }

        public Object Load(string name) { return StandIn.Prefab(name); }
        public Object Load(string name, Type type) { return StandIn.Blank(type, name); }

        public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
    }
}
