using System;
using System.Collections.Generic;

/// <summary>
/// Reads fields of parsed JSON objects; a missing key gives the type's default.
/// </summary>
public class JSONUtil
{
    public static string readString(Dictionary<string, object> data, string key)
    {
        object value;
        data.TryGetValue(key, out value);
        return value == null ? null : value.ToString();
    }

    public static int readInt(Dictionary<string, object> data, string key)
    {
        object value;
        data.TryGetValue(key, out value);
        return Convert.ToInt32(value);
    }
}
