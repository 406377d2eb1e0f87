/*
 * Converts loosely typed text and values from requests, replies and stored files into typed
 * values. On bad input it falls back to a default (0, false, DateTime.MinValue or an empty string)
 * instead of throwing, and the Base64 and DES helpers do the same. To<T> is the hub that GetVal
 * and JSONObject's GetSend and GetRecd rely on, and it calls back into JSONObject to turn nested
 * data to and from JSON text. EncryptDES and DecryptDES share the cipher NewDES builds, so text
 * written by one reads back through the other under the same Constants.encryptKey. The random
 * helpers draw from Unity's shared generator.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// The game's small shared helpers: dates, parsing, strings, Base64, the DES of its local files, random numbers.
/// </summary>
public class CommonUtils
{
    public static bool IsEmpty(string str)
    {
        return string.IsNullOrEmpty(str);
    }

    public static bool EqualsIgnoreCase(string a, string b)
    {
        return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }

    public static bool IsNumeric(string str)
    {
        double d;
        // NumberStyles.Float accepts surrounding whitespace, a sign, a decimal point and an
        // exponent but no thousands separator, so "1e3" counts as numeric and "1,000" does not.
        return double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
    }

    public static int ParseInt(string str)
    {
        int i;
        if (int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
            return i;
        double d;
        // Decimal text falls back to a double, and the cast truncates toward zero: "12.9" gives 12
        // and "-3.7" gives -3, unlike To<int>, which rounds. Anything unparsable, null included,
        // gives 0.
        return double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
    }

    /// <summary>Parses a hexadecimal id, such as an item id.</summary>
    public static int ParseInt16(string str)
    {
        try
        {
            // Convert.ToInt32 with base 16 also takes a 0x prefix, so "1F" and "0x1F" both give
            // 31. Null gives 0, and bad digits or overflow land in the catch and give 0.
            return Convert.ToInt32(str, 16);
        }
        catch (Exception)
        {
            return 0;
        }
    }

    public static float ParseFloat(string str)
    {
        float f;
        // A failed parse returns 0, so "0" and unparsable text read alike.
        return float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
    }

    public static string ToString(int val, int radix)
    {
        // Convert.ToString accepts only radix 2, 8, 10 or 16 and throws for any other. Negative
        // values come out as two's complement, so -1 in base 16 is "ffffffff".
        return Convert.ToString(val, radix);
    }

    public static int SubMin0(int a, int b)
    {
        // Clamps a difference at zero: 3 minus 5 gives 0, and 5 minus 3 gives 2.
        return Math.Max(0, a - b);
    }

    public static T GetVal<T>(Hashtable table, string key)
    {
        // A null table and a missing key both yield default(T) through To<T>.
        return table == null ? default(T) : To<T>(table[key]);
    }

    /// <summary>A value of a request or reply as the caller reads it.</summary>
    internal static T To<T>(object val)
    {
        if (val == null)
            return default(T);
        // A value already of type T passes through unconverted, so a Hashtable or ArrayList from a
        // parsed reply keeps its identity.
        if (val is T)
            return (T)val;
        Type t = typeof(T);
        try
        {
            // Nested tables and lists become JSON text rather than their type name.
            if (t == typeof(string))
                return (T)(object)(val is IDictionary || val is IList ? JSONObject.ToString(val) : Convert.ToString(val, CultureInfo.InvariantCulture));
            string str = Convert.ToString(val, CultureInfo.InvariantCulture);
            // The text is parsed as JSON. Bad JSON, or a root of the other container kind, gives
            // default(T).
            if (t == typeof(Hashtable) || t == typeof(ArrayList))
            {
                JSONObject jo = JSONObject.Parse(str);
                object data = jo == null ? null : (t == typeof(Hashtable) ? jo.RecdData : jo.RecdList);
                return data == null ? default(T) : (T)data;
            }
            if (t == typeof(DateTime))
                return (T)(object)DateParse(str);
            // Only "1" and "true" (in any case) count as true; "0", "yes" and empty text all give
            // false.
            if (t == typeof(bool))
                return (T)(object)(str == "1" || EqualsIgnoreCase(str, "true"));
            if (t.IsPrimitive || t == typeof(decimal))
            {
                if (str.Length == 0)
                    return default(T);
                // Convert.ToString renders a bool as "True", which double.Parse rejects, so the
                // bool is mapped to "1" or "0" first.
                if (val is bool)
                    str = (bool)val ? "1" : "0";
                double d = double.Parse(str, NumberStyles.Float, CultureInfo.InvariantCulture);
                // Going through double lets "12.7" reach an int. ChangeType rounds to nearest with
                // ties to even, so "12.7" gives 13 and "2.5" gives 2. Out-of-range values throw
                // and end as default(T).
                return (T)Convert.ChangeType(d, t, CultureInfo.InvariantCulture);
            }
            return (T)Convert.ChangeType(val, t, CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
            // Any failed conversion, overflow included, yields default(T) rather than an
            // exception.
            return default(T);
        }
    }

    public static DateTime DateParse(string str)
    {
        DateTime dt;
        // With DateTimeStyles.None, text without an offset parses to Kind Unspecified. Unparsable
        // text gives DateTime.MinValue, which callers can test for.
        if (DateTime.TryParse(str, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
            return dt;
        return DateTime.MinValue;
    }

    public static string GetFormatDate(DateTime date, string format)
    {
        return date.ToString(format, CultureInfo.InvariantCulture);
    }

    public static bool IsSameDay(DateTime a, DateTime b)
    {
        // Compares calendar dates only; the times and Kinds of the two values are ignored.
        return a.Date == b.Date;
    }

    public static string Base64Encode(string str)
    {
        // Null gives an empty string, not null.
        return str == null ? string.Empty : Convert.ToBase64String(Encoding.UTF8.GetBytes(str));
    }

    public static string Base64Decode(object val)
    {
        string str = val == null ? null : val.ToString();
        if (IsEmpty(str))
            return string.Empty;
        try
        {
            // Text that is not valid Base64 comes back unchanged. For example, "hello!" is
            // returned as is because '!' lies outside the alphabet.
            return Encoding.UTF8.GetString(Convert.FromBase64String(str));
        }
        catch (FormatException)
        {
            return str;
        }
    }

    public static string URLDecode(string str)
    {
        // WebUtility.UrlDecode turns '+' into a space and %XX escapes into characters, so "a+b%21"
        // gives "a b!".
        return str == null ? null : WebUtility.UrlDecode(str);
    }

    /// <summary>Drops the six-per-em spaces (U+2006, 8198) that some keyboards put into typed text.</summary>
    public static string Replace8198(string str)
    {
        return str == null ? null : str.Replace(((char)8198).ToString(), string.Empty);
    }

    /// <summary>Turns the \uXXXX escapes of a platform's text into the characters.</summary>
    public static string ToGB2312(string str)
    {
        if (str == null)
            return null;
        return Regex.Replace(str, @"\\u([0-9a-fA-F]{4})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
    }

    public static string GenUUID()
    {
        // Format "N" gives 32 lowercase hex digits with no hyphens.
        return Guid.NewGuid().ToString("N");
    }

    public static float GetRandom(float min, float max)
    {
        // Unity's float Range includes both ends.
        return UnityEngine.Random.Range(min, max);
    }

    public static int GetRandomInt(int max)
    {
        // Unity's int Range excludes max, so GetRandomInt(6) returns 0 to 5.
        return UnityEngine.Random.Range(0, max);
    }

    public static int GetRandomInt(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    public static string EncryptDES(string str)
    {
        if (str == null)
            return null;
        // DES.Create defaults to CBC mode with PKCS7 padding, so the cipher bytes are a multiple
        // of eight before Base64.
        using (DES des = NewDES())
        using (ICryptoTransform enc = des.CreateEncryptor())
        {
            byte[] data = Encoding.UTF8.GetBytes(str);
            return Convert.ToBase64String(enc.TransformFinalBlock(data, 0, data.Length));
        }
    }

    public static string DecryptDES(string str)
    {
        // Empty input, bad Base64, a different key and bad padding all end as an empty string, so
        // damaged data reads as empty content.
        if (IsEmpty(str))
            return string.Empty;
        try
        {
            using (DES des = NewDES())
            using (ICryptoTransform dec = des.CreateDecryptor())
            {
                byte[] data = Convert.FromBase64String(str);
                return Encoding.UTF8.GetString(dec.TransformFinalBlock(data, 0, data.Length));
            }
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }

    private static DES NewDES()
    {
        // The key is the first eight UTF-8 bytes of Constants.encryptKey. A shorter key leaves the
        // remaining bytes zero, and a longer one is cut.
        byte[] key = new byte[8];
        byte[] src = Encoding.UTF8.GetBytes(Constants.encryptKey);
        Array.Copy(src, key, Math.Min(8, src.Length));
        DES des = DES.Create();
        des.Key = key;
        // The same eight bytes serve as the IV, so encryption and decryption agree as long as both
        // build their cipher here.
        des.IV = key;
        return des;
    }
}
