// Stand-in for the MiniJSON helper: JSON text to and from Hashtable / ArrayList / string / double / bool / null,
// through System.Text.Json.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

/// <summary>
/// Encoding recurses, checking strings and dictionaries before other enumerables so they become
/// strings and objects, and writes unknown types as their ToString text; decoding turns every
/// number into a double.
/// </summary>
public class MiniJSON
{
	public static string JsonEncode(object json)
	{
		using (var ms = new MemoryStream())
		{
			using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				Write(w, json);
			return Encoding.UTF8.GetString(ms.ToArray());
		}
	}

	// Null when the text is not JSON.
	public static object JsonDecode(string json)
	{
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
				return Read(doc.RootElement);
		}
		catch (JsonException)
		{
			return null;
		}
	}

	static void Write(Utf8JsonWriter w, object v)
	{
		switch (v)
		{
			case null: w.WriteNullValue(); break;
			case string s: w.WriteStringValue(s); break;
			case bool b: w.WriteBooleanValue(b); break;
			case IDictionary d:
				w.WriteStartObject();
				foreach (DictionaryEntry e in d) { w.WritePropertyName(e.Key.ToString()); Write(w, e.Value); }
				w.WriteEndObject();
				break;
			case IEnumerable list:
				w.WriteStartArray();
				foreach (object o in list) Write(w, o);
				w.WriteEndArray();
				break;
			case char c: w.WriteStringValue(c.ToString()); break;
			case float or double or decimal: w.WriteNumberValue(Convert.ToDouble(v)); break;
			case sbyte or byte or short or ushort or int or uint or long: w.WriteNumberValue(Convert.ToInt64(v)); break;
			case ulong u: w.WriteNumberValue(u); break;
			default: w.WriteStringValue(v.ToString()); break;
		}
	}

	static object Read(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				var h = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject()) h[p.Name] = Read(p.Value);
				return h;
			case JsonValueKind.Array:
				var a = new ArrayList();
				foreach (JsonElement x in e.EnumerateArray()) a.Add(Read(x));
				return a;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}
}
