// Stands in for the game server's wire format: a request as the game's HTTPBase posts it (the JSON of the sent
// fields, or a multipart form for uploads, the session in the Cookie header) and a reply as its JSONObject reads it
// (one JSON object; every scalar a string, since the game casts nested values with (string)).
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace GameServer;

/// <summary>One request: its sent fields as text (objects and arrays as their JSON text), cookies, uploaded files.</summary>
public sealed class Req
{
    public readonly Dictionary<string, string> Fields = new Dictionary<string, string>();
    public readonly Dictionary<string, string> Cookies = new Dictionary<string, string>();
    public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
    /// <summary>The signed-in player of the request's session, or null.</summary>
    public Player User;
    public string Sid;

    public string M => S("m");
    public string Cmd => S("cmd");
    public bool Has(string key) => Fields.ContainsKey(key);
    public string S(string key) => Fields.TryGetValue(key, out string v) ? v : null;
    public int I(string key) => Num.Int(S(key));

    /// <summary>A field that holds a JSON object (sent as an object or as its JSON text).</summary>
    public JsonElement? Obj(string key)
    {
        string text = S(key);
        if (string.IsNullOrEmpty(text)) return null;
        try
        {
            using JsonDocument doc = JsonDocument.Parse(text);
            return doc.RootElement.ValueKind == JsonValueKind.Object ? doc.RootElement.Clone() : null;
        }
        catch (JsonException) { return null; }
    }

    public static Req FromJson(string body)
    {
        Req r = new Req();
        if (string.IsNullOrWhiteSpace(body)) return r;
        using JsonDocument doc = JsonDocument.Parse(body);
        if (doc.RootElement.ValueKind != JsonValueKind.Object) return r;
        foreach (JsonProperty p in doc.RootElement.EnumerateObject())
            r.Fields[p.Name] = Text(p.Value);
        return r;
    }

    public static string Text(JsonElement e) => e.ValueKind switch
    {
        JsonValueKind.String => e.GetString(),
        JsonValueKind.Null or JsonValueKind.Undefined => null,
        JsonValueKind.True => "1",
        JsonValueKind.False => "0",
        _ => e.GetRawText(),
    };

    /// <summary>Reads a multipart/form-data body: text parts become fields, parts with a file name files.</summary>
    public static Req FromMultipart(byte[] body, string boundary)
    {
        Req r = new Req();
        byte[] delim = Encoding.ASCII.GetBytes("--" + boundary);
        int pos = IndexOf(body, delim, 0);
        while (pos >= 0)
        {
            int start = pos + delim.Length;
            if (start + 1 < body.Length && body[start] == '-' && body[start + 1] == '-') break;
            start += 2; // CRLF
            int headEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
            int next = IndexOf(body, delim, start);
            if (headEnd < 0 || next < 0) break;
            string head = Encoding.UTF8.GetString(body, start, headEnd - start);
            int dataStart = headEnd + 4, dataLen = Math.Max(0, next - 2 - dataStart);
            string name = HeaderParam(head, "name"), file = HeaderParam(head, "filename");
            if (name != null)
            {
                if (file != null) r.Files[name] = body.AsSpan(dataStart, dataLen).ToArray();
                else r.Fields[name] = Encoding.UTF8.GetString(body, dataStart, dataLen);
            }
            pos = next;
        }
        return r;
    }

    private static string HeaderParam(string head, string key)
    {
        foreach (string part in head.Split(';', '\n'))
        {
            string p = part.Trim();
            if (p.StartsWith(key + "=", StringComparison.OrdinalIgnoreCase))
                return p.Substring(key.Length + 1).Trim().Trim('"');
        }
        return null;
    }

    private static int IndexOf(byte[] data, byte[] find, int from)
    {
        for (int i = Math.Max(0, from); i <= data.Length - find.Length; i++)
        {
            int j = 0;
            while (j < find.Length && data[i + j] == find[j]) j++;
            if (j == find.Length) return i;
        }
        return -1;
    }

    public void ReadCookies(string header)
    {
        if (string.IsNullOrEmpty(header)) return;
        foreach (string part in header.Split(';'))
        {
            int eq = part.IndexOf('=');
            if (eq > 0) Cookies[part.Substring(0, eq).Trim()] = Uri.UnescapeDataString(part.Substring(eq + 1).Trim());
        }
    }
}

/// <summary>A reply object: "rm" and the keys the game's action reads.</summary>
public sealed class J : Dictionary<string, object>
{
    public static J Ok() => new J { ["rm"] = "0" };
    public static J Rm(string rm) => new J { ["rm"] = rm };
    /// <summary>A refusal where the game's action reads no code of its own: any rm but "0" goes to its DoFail.</summary>
    public static J Refuse() => Rm("1");

    private static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public string ToJson()
    {
        StringBuilder sb = new StringBuilder();
        Write(sb, this);
        return sb.ToString();
    }

    private static void Write(StringBuilder sb, object v)
    {
        switch (v)
        {
            case null: sb.Append("\"\""); break;
            case string s: sb.Append(JsonSerializer.Serialize(s, Plain)); break;
            case bool b: sb.Append(b ? "\"1\"" : "\"0\""); break;
            case DateTime d: sb.Append('"').Append(Num.Date(d)).Append('"'); break;
            case JsonElement e: sb.Append(e.GetRawText()); break;
            case IDictionary dict:
                sb.Append('{');
                bool first = true;
                foreach (DictionaryEntry e in dict)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    sb.Append(JsonSerializer.Serialize(e.Key.ToString(), Plain)).Append(':');
                    Write(sb, e.Value);
                }
                sb.Append('}');
                break;
            case IEnumerable list:
                sb.Append('[');
                bool head = true;
                foreach (object o in list)
                {
                    if (!head) sb.Append(',');
                    head = false;
                    Write(sb, o);
                }
                sb.Append(']');
                break;
            default: sb.Append(JsonSerializer.Serialize(Convert.ToString(v, CultureInfo.InvariantCulture), Plain)); break;
        }
    }
}

public static class Num
{
    public static int Int(string s)
    {
        if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
        return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? (int)d : 0;
    }

    public static float Float(string s) =>
        float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f;

    /// <summary>Dates as the game parses them (CommonUtils.DateParse).</summary>
    public static string Date(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

    public static string B64(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s ?? string.Empty));

    public static string UnB64(string s)
    {
        if (string.IsNullOrEmpty(s)) return string.Empty;
        try { return Encoding.UTF8.GetString(Convert.FromBase64String(s)); }
        catch (FormatException) { return s; }
    }
}
