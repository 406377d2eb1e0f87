// Stands in for the game's servers: one HttpListener on 127.0.0.1 that is the game server (a POST whose body is the
// JSON of the request's sent fields, dispatched on "m" and "cmd"), the message server (the same requests) and the
// download server (GET of the files under down/, and of pictures uploaded through it).
using System.Net;
using System.Text;

namespace GameServer;

public delegate J Handler(Req r);

public sealed class Server
{
    public readonly int Port;
    public readonly World World;
    public string BaseUrl => "http://127.0.0.1:" + Port + "/";
    /// <summary>Pictures uploaded by the game (paths under the download server), served back by GET.</summary>
    public readonly Dictionary<string, byte[]> Uploads = new Dictionary<string, byte[]>();
    public string InnerVersion => World.Tables.Con("inner_version", "1.0.6");

    private readonly Dictionary<string, Handler> routes = new Dictionary<string, Handler>();
    private readonly string downFolder;
    private readonly HttpListener listener = new HttpListener();

    /// <summary>Starts the server on 127.0.0.1:port. Paths left null are taken from the GameServerData folder next to the
    /// program (seed.json, down/, xml/ — the game's packaged tables).</summary>
    public static Server Start(int port, string seedPath = null, string downFolder = null, string xmlFolder = null)
    {
        string home = Path.Combine(AppContext.BaseDirectory, "GameServerData");
        Tables tables = Tables.Load(xmlFolder ?? Path.Combine(home, "xml"));
        Server s = new Server(port, World.Load(seedPath ?? Path.Combine(home, "seed.json"), tables), downFolder ?? Path.Combine(home, "down"));
        s.listener.Prefixes.Add(s.BaseUrl);
        s.listener.Start();
        _ = s.Loop();
        return s;
    }

    private Server(int port, World world, string down)
    {
        Port = port;
        World = world;
        downFolder = down;
        // One file per group of modules; each adds its m/cmd handlers here.
        Account.Register(this);
        Dogs.Register(this);
        Money.Register(this);
        Shop.Register(this);
        Progress.Register(this);
        Social.Register(this);
        Families.Register(this);
        Trade.Register(this);
        Gifts.Register(this);
        Events.Register(this);
    }

    /// <summary>Adds the handler of m/cmd; cmd "*" takes every cmd of the module that has no handler of its own.</summary>
    public void On(string m, string cmd, Handler h) => routes[m + "/" + cmd] = h;

    public void Stop()
    {
        if (listener.IsListening) listener.Stop();
        listener.Close();
    }

    /// <summary>Answers one request as the game sent it: the reply object (rm "404" when nothing handles it).</summary>
    public J Handle(Req r)
    {
        lock (World)
        {
            string sid = r.Cookies.TryGetValue("sid", out string s) ? s : null;
            r.Sid = sid;
            if (sid != null && World.Sessions.TryGetValue(sid, out string uid)) r.User = World.User(uid);
            if (!routes.TryGetValue(r.M + "/" + r.Cmd, out Handler h) && !routes.TryGetValue(r.M + "/*", out h))
                return J.Rm("404");
            return h(r);
        }
    }

    private async Task Loop()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            _ = Task.Run(() => Serve(ctx));
        }
    }

    private void Serve(HttpListenerContext ctx)
    {
        HttpListenerRequest q = ctx.Request;
        HttpListenerResponse resp = ctx.Response;
        try
        {
            if (q.HttpMethod == "POST")
            {
                byte[] body;
                using (MemoryStream ms = new MemoryStream()) { q.InputStream.CopyTo(ms); body = ms.ToArray(); }
                string type = q.ContentType ?? "";
                Req r = type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase)
                    ? Req.FromMultipart(body, type.Substring(type.IndexOf("boundary=", StringComparison.Ordinal) + 9).Trim('"'))
                    : Req.FromJson(Encoding.UTF8.GetString(body));
                r.ReadCookies(q.Headers["Cookie"]);
                Send(resp, 200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(Handle(r).ToJson()));
            }
            else
            {
                byte[] file = GetFile(Uri.UnescapeDataString(q.Url.AbsolutePath.TrimStart('/')));
                if (file == null) Send(resp, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
                else Send(resp, 200, "application/octet-stream", q.HttpMethod == "HEAD" ? new byte[0] : file);
            }
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("[GameServer] " + e);
            try { Send(resp, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message)); } catch (Exception) { }
        }
    }

    private static void Send(HttpListenerResponse resp, int status, string type, byte[] data)
    {
        resp.StatusCode = status;
        resp.ContentType = type;
        resp.ContentLength64 = data.Length;
        resp.OutputStream.Write(data, 0, data.Length);
        resp.Close();
    }

    /// <summary>A file of the download server: an uploaded picture, or a file under down/ (nothing outside it).</summary>
    private byte[] GetFile(string path)
    {
        lock (World)
            if (Uploads.TryGetValue(path, out byte[] up)) return up;
        string root = Path.GetFullPath(downFolder);
        string full = Path.GetFullPath(Path.Combine(root, path));
        if (!full.StartsWith(root.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar) || !File.Exists(full)) return null;
        return File.ReadAllBytes(full);
    }
}
