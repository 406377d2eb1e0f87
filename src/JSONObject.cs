/*
 * Keeps the sent fields in a Hashtable plus a side list of keys in first-added order, which
 * SendDataJosn walks to write the body. Received JSON is read through System.Text.Json into
 * Hashtable, ArrayList, string or null values. It is stored as recd or recdList depending on the
 * root. Read values reach callers only through CommonUtils.To<T>, which converts the stored text
 * on each read, and To<T> in turn calls Parse and ToString here for nested data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

/// <summary>
/// One request and, once the reply is in, its reply. Add puts a field that is sent; JustAdd a local attachment that
/// GetSend reads back but that is not sent. ParseRecdJosn parses the reply into the same object, so a handler reads
/// what it sent (GetSend) beside what came back (GetRecd). Replies are JSON; objects become Hashtable, arrays
/// ArrayList and every other value its text, as the callers cast them.
/// </summary>
public class JSONObject
{
    private Hashtable send = new Hashtable();
    /// <summary>
    /// Hashtable keeps no order, so this list gives the key order of the JSON body.
    /// </summary>
    private List<object> sendKeys = new List<object>();
    private Hashtable local = new Hashtable();
    private Hashtable recd;
    private ArrayList recdList;

    public void Add(object key, object val)
    {
        if (!send.ContainsKey(key))
            sendKeys.Add(key);
        send[key] = val;
        // Adding a sent field drops any local value with the same key, so GetSend then returns
        // what is sent.
        local.Remove(key);
    }

    public void JustAdd(string key, object val)
    {
        local[key] = val;
    }

    public T GetSend<T>(string key)
    {
        // A local value shadows a sent one with the same key.
        if (local.ContainsKey(key))
            return CommonUtils.To<T>(local[key]);
        return CommonUtils.To<T>(send[key]);
    }

    public bool SendHasKey(string key)
    {
        return send.ContainsKey(key) || local.ContainsKey(key);
    }

    public Hashtable SendData
    {
        get { return send; }
    }

    public string SendDataJosn
    {
        get
        {
            StringBuilder sb = new StringBuilder("{");
            for (int i = 0; i < sendKeys.Count; i++)
            {
                if (i > 0) sb.Append(',');
                // Keys are written as JSON strings whatever their type, so a key 7 becomes "7".
                Write(sb, sendKeys[i].ToString());
                sb.Append(':');
                Write(sb, send[sendKeys[i]]);
            }
            return sb.Append('}').ToString();
        }
    }

    public JSONObject ParseRecdJosn(string text)
    {
        // Null or empty text returns null without touching this object.
        if (string.IsNullOrEmpty(text))
            return null;
        object data;
        try
        {
            // A leading byte-order mark is trimmed before parsing.
            using (JsonDocument doc = JsonDocument.Parse(text.Trim('\uFEFF')))
                data = Read(doc.RootElement);
        }
        catch (JsonException)
        {
            return null;
        }
        if (data is Hashtable)
            recd = (Hashtable)data;
        else if (data is ArrayList)
            recdList = (ArrayList)data;
        else
            return null;
        return this;
    }

    public T GetRecd<T>(string key)
    {
        // Before a reply has been parsed, or when the reply is an array, every key gives
        // default(T).
        return recd == null ? default(T) : CommonUtils.To<T>(recd[key]);
    }

    public bool RecdHasKey(string key)
    {
        return recd != null && recd.ContainsKey(key);
    }

    public Hashtable RecdData
    {
        get { return recd; }
    }

    public string RecdDataJosn
    {
        get { return recd != null ? ToString(recd) : ToString(recdList); }
    }

    public ArrayList RecdList
    {
        get { return recdList; }
    }

    public string GetRecdBase64Decode(string key)
    {
        return CommonUtils.Base64Decode(GetRecd<string>(key));
    }

    /// <summary>Makes the parsed data the data that is sent, as a stored request read back from a file.</summary>
    public void SetRecdToSend()
    {
        if (recd == null)
            return;
        foreach (DictionaryEntry e in recd)
            Add(e.Key, e.Value);
    }

    public static JSONObject Parse(string text)
    {
        return new JSONObject().ParseRecdJosn(text);
    }

    public static string ToString(object data)
    {
        StringBuilder sb = new StringBuilder();
        Write(sb, data);
        return sb.ToString();
    }

    public override string ToString()
    {
        // Shows what was sent and, once a reply is in, " => " followed by the reply.
        return SendDataJosn + (recd != null || recdList != null ? " => " + RecdDataJosn : string.Empty);
    }

    private static object Read(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                Hashtable table = new Hashtable();
                foreach (JsonProperty p in e.EnumerateObject())
                    table[p.Name] = Read(p.Value);
                return table;
            case JsonValueKind.Array:
                ArrayList list = new ArrayList();
                foreach (JsonElement item in e.EnumerateArray())
                    list.Add(Read(item));
                return list;
            case JsonValueKind.String:
                return e.GetString();
            case JsonValueKind.Null:
            case JsonValueKind.Undefined:
                return null;
            default:
                // Numbers and booleans keep their raw text, so 12.50 is stored as "12.50" and true
                // as "true"; To<T> converts them when they are read.
                return e.GetRawText();
        }
    }

    private static void Write(StringBuilder sb, object val)
    {
        if (val == null)
        {
            sb.Append("null");
        }
        else if (val is string || val is char || val is Enum)
        {
            // JsonSerializer quotes and escapes the text, and an enum is written by its name.
            sb.Append(JsonSerializer.Serialize(val.ToString()));
        }
        else if (val is bool)
        {
            sb.Append((bool)val ? "true" : "false");
        }
        else if (val is IDictionary)
        {
            // Dictionaries are tested before IEnumerable because they are enumerable too; strings
            // are tested first for the same reason.
            sb.Append('{');
            bool first = true;
            foreach (DictionaryEntry e in (IDictionary)val)
            {
                if (!first) sb.Append(',');
                first = false;
                Write(sb, e.Key.ToString());
                sb.Append(':');
                Write(sb, e.Value);
            }
            sb.Append('}');
        }
        else if (val is IEnumerable)
        {
            sb.Append('[');
            bool first = true;
            foreach (object o in (IEnumerable)val)
            {
                if (!first) sb.Append(',');
                first = false;
                Write(sb, o);
            }
            sb.Append(']');
        }
        else if (val is IConvertible && !(val is DateTime))
        {
            // Numbers are written in the invariant culture, so 1.5 stays 1.5 even under a
            // comma-decimal locale.
            sb.Append(Convert.ToString(val, CultureInfo.InvariantCulture));
        }
        else
        {
            // DateTime and any other type fall back to ToString and are written as a JSON string.
            Write(sb, val.ToString());
        }
    }
}
