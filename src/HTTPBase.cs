using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Posts the game's requests: the request's sent fields as JSON in the body of a POST, the session cookies in the
/// Cookie header, the reply's JSON text in the body. The post runs through WWW (or, through a proxy, on a worker);
/// CheckTimeOut (every frame, from Global.Update) hands each finished answer to its callback on the game's thread.
/// </summary>
public class HTTPBase
{
    /// <summary>Milliseconds a request may take.</summary>
    public static int TimeoutTime = 50000;
    public static IWebProxy Proxy;

    /// <summary>
    /// One queued job: task is set for HttpClient posts, www for WWW posts, and down for downloads;
    /// CheckTimeOut picks its branch by which one is set. The clock starts at creation and times
    /// only WWW jobs.
    /// </summary>
    private class Pending
    {
        public Task<ResponseData> task;
        public WWW www;
        public JSONObject json;
        public System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        public ResponseExecute callback;
        public DownLoadData down;
        public DownCallBack downCallback;
        public string savePath;
    }

    private static List<Pending> pendings = new List<Pending>();
    private static List<KeyValuePair<string, string>> cookies = new List<KeyValuePair<string, string>>();
    private static HttpClient client;
    /// <summary>
    /// The proxy the current client was built with, so Client can tell when Proxy has changed.
    /// </summary>
    private static IWebProxy clientProxy;

    private static HttpClient Client
    {
        get
        {
            // A new client replaces the old one whenever Proxy changes, so the new proxy applies
            // to requests started afterwards.
            if (client == null || clientProxy != Proxy)
            {
                HttpClientHandler handler = new HttpClientHandler();
                // The handler's own cookie handling is off because cookies live in the static list
                // and are added by hand.
                handler.UseCookies = false;
                if (Proxy != null)
                {
                    handler.Proxy = Proxy;
                    handler.UseProxy = true;
                }
                client = new HttpClient(handler);
                // The client never times out by itself; each request's CancellationTokenSource in
                // Fetch enforces TimeoutTime instead.
                client.Timeout = System.Threading.Timeout.InfiniteTimeSpan;
                clientProxy = Proxy;
            }
            return client;
        }
    }

    public static void PostDataThread(string url, JSONObject json, ResponseExecute callback)
    {
        // Differs from PostDataNoCache only in not sending Cache-Control: no-cache.
        Post(url, json, callback, false);
    }

    public static void PostDataNoCache(string url, JSONObject json, ResponseExecute callback)
    {
        Post(url, json, callback, true);
    }

    /// <summary>Without a proxy the post goes through WWW; through a proxy (GPRS) as a plain HTTP request.</summary>
    private static void Post(string url, JSONObject json, ResponseExecute callback, bool noCache)
    {
        if (Proxy == null)
        {
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers["Content-Type"] = "application/json; charset=utf-8";
            if (noCache)
                headers["Cache-Control"] = "no-cache";
            // The stored cookies go in as a header only when there are any, so no empty Cookie
            // header is sent.
            if (HasWWWCookie())
                headers["Cookie"] = GetCookie();
            Pending w = new Pending();
            w.callback = callback;
            w.json = json;
            // WWW starts the request when it is constructed; the entry is queued only so
            // CheckTimeOut can notice when it finishes.
            w.www = new WWW(url, Encoding.UTF8.GetBytes(json.SendDataJosn), headers);
            lock (pendings)
                pendings.Add(w);
            return;
        }
        HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);
        req.Content = new StringContent(json.SendDataJosn, Encoding.UTF8, "application/json");
        if (noCache)
            req.Headers.Add("Cache-Control", "no-cache");
        Send(req, json, callback);
    }

    public static void UploadFileThread(string url, string field, string path, string contentType, JSONObject json)
    {
        MultipartFormDataContent form = new MultipartFormDataContent();
        // Every sent field becomes a text part, and null values become empty strings.
        foreach (System.Collections.DictionaryEntry e in json.SendData)
            form.Add(new StringContent(Convert.ToString(e.Value, System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty), e.Key.ToString());
        // A missing file is sent as an empty part rather than failing.
        ByteArrayContent file = new ByteArrayContent(File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
        file.Headers.TryAddWithoutValidation("Content-Type", contentType);
        form.Add(file, field, Path.GetFileName(path));
        HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);
        req.Content = form;
        // No callback is given, so the answer is dropped when CheckTimeOut dequeues it.
        Send(req, json, null);
    }

    private static void Send(HttpRequestMessage req, JSONObject json, ResponseExecute callback)
    {
        if (cookies.Count > 0)
            req.Headers.TryAddWithoutValidation("Cookie", GetCookie());
        Pending p = new Pending();
        p.callback = callback;
        // Fetch runs on the thread pool; CheckTimeOut polls its task rather than awaiting it.
        p.task = Task.Run(() => Fetch(req, json));
        lock (pendings)
            pendings.Add(p);
    }

    private static async Task<ResponseData> Fetch(HttpRequestMessage req, JSONObject json)
    {
        ResponseData data = new ResponseData();
        data.sendJson = json;
        try
        {
            // TimeoutTime counts in milliseconds, so the default of 50000 cancels sending and
            // reading after 50 seconds.
            using (System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource(TimeoutTime))
            using (HttpResponseMessage resp = await Client.SendAsync(req, cts.Token))
            {
                data.status = resp.StatusCode;
                data.resp = await resp.Content.ReadAsStringAsync(cts.Token);
                IEnumerable<string> setCookies;
                // Cookies set by the reply are stored before the task completes, so requests sent
                // from the callback already carry them.
                if (resp.Headers.TryGetValues("Set-Cookie", out setCookies))
                    foreach (string c in setCookies)
                        SetCookie(c);
            }
        }
        catch (OperationCanceledException)
        {
            // Cancellation caused by the timeout is reported as status 408 with the error
            // "timeout".
            data.status = HttpStatusCode.RequestTimeout;
            data.respError = "timeout";
        }
        catch (Exception e)
        {
            // Every other failure, such as a refused connection, is reported as 503 with the
            // exception message. The task therefore never faults, and Result never throws.
            data.status = HttpStatusCode.ServiceUnavailable;
            data.respError = e.Message;
        }
        return data;
    }

    /// <summary>Fetches a file through WWW; the callback gets the data with its www once it is done.</summary>
    public static void DownloadFileThread(string url, string savePath, DownCallBack callback, DownLoadData data)
    {
        Pending p = new Pending();
        p.down = data;
        p.downCallback = callback;
        p.savePath = savePath;
        // The WWW lives on the DownLoadData, and the callback reads it from there.
        data.www = new WWW(url);
        lock (pendings)
            pendings.Add(p);
    }

    /// <summary>Hands the finished answers to their callbacks.</summary>
    public static void CheckTimeOut()
    {
        List<Pending> done;
        lock (pendings)
        {
            if (pendings.Count == 0) return;
            done = new List<Pending>();
            // Walking backwards lets RemoveAt run without skipping entries, and Insert(0) keeps
            // the done list in queue order.
            for (int i = pendings.Count - 1; i >= 0; i--)
            {
                Pending p = pendings[i];
                // The conditional binds looser than ||. An HttpClient task therefore counts as
                // done only when it completes, since Fetch times itself out. A WWW job counts as
                // done when it finishes or when its clock passes TimeoutTime.
                if (p.task != null ? p.task.IsCompleted : (p.www ?? p.down.www).isDone || p.clock.ElapsedMilliseconds > TimeoutTime)
                {
                    done.Insert(0, p);
                    pendings.RemoveAt(i);
                }
            }
        }
        // Callbacks run after the lock is released, so a callback may queue a new request; the new
        // entry is examined on the next call.
        foreach (Pending p in done)
        {
            if (p.task != null)
            {
                if (p.callback != null)
                    p.callback(p.task.Result);
            }
            else if (p.www != null)
            {
                ResponseData data = new ResponseData();
                data.www = p.www;
                data.sendJson = p.json;
                if (!p.www.isDone)
                    data.respError = "timeout";
                else if (string.IsNullOrEmpty(p.www.error))
                    data.wwwText = p.www.text;
                if (p.callback != null)
                    p.callback(data);
            }
            else
            {
                // The file is written only for a finished download with no error. The callback
                // runs either way, so it must check the www itself.
                if (!string.IsNullOrEmpty(p.savePath) && p.down.www.isDone && string.IsNullOrEmpty(p.down.www.error))
                {
                    // Missing folders on the save path are created first, since WriteAllBytes
                    // cannot create them.
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(p.savePath)));
                    File.WriteAllBytes(p.savePath, p.down.www.bytes);
                }
                if (p.downCallback != null)
                    p.downCallback(p.down);
            }
        }
    }

    public static void SetCookie(string cookie)
    {
        if (string.IsNullOrEmpty(cookie))
            return;
        // Attributes without '=', such as Secure or HttpOnly, fail the eq check, and named
        // attributes are skipped by the switch. So "sid=abc; Path=/; HttpOnly" stores only
        // sid=abc.
        foreach (string part in cookie.Split(';'))
        {
            int eq = part.IndexOf('=');
            if (eq <= 0)
                continue;
            string name = part.Substring(0, eq).Trim();
            switch (name.ToLowerInvariant())
            {
                case "path": case "domain": case "expires": case "max-age": case "samesite":
                    continue;
            }
            PutCookie(name, part.Substring(eq + 1).Trim());
        }
    }

    public static void SetCookieVal(string name, string val)
    {
        // The value is percent-escaped, so "a b" is stored as "a%20b"; null stores an empty value.
        PutCookie(name, Uri.EscapeDataString(val ?? string.Empty));
    }

    private static void PutCookie(string name, string val)
    {
        lock (cookies)
        {
            // A name already stored is replaced in place, which keeps the order in which names
            // first arrived.
            int idx = cookies.FindIndex(c => c.Key == name);
            KeyValuePair<string, string> pair = new KeyValuePair<string, string>(name, val);
            if (idx >= 0)
                cookies[idx] = pair;
            else
                cookies.Add(pair);
        }
    }

    public static string GetCookie()
    {
        lock (cookies)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> c in cookies)
            {
                // Gives "a=1; b=2" for two cookies, or an empty string when none are stored.
                if (sb.Length > 0) sb.Append("; ");
                sb.Append(c.Key).Append('=').Append(c.Value);
            }
            return sb.ToString();
        }
    }

    public static bool HasWWWCookie()
    {
        lock (cookies)
            return cookies.Count > 0;
    }

    public static void LogoutGC()
    {
        // Queued entries are dropped, so their callbacks never run even if the request still
        // finishes. The cookies are forgotten too.
        lock (pendings)
            pendings.Clear();
        lock (cookies)
            cookies.Clear();
    }
}
