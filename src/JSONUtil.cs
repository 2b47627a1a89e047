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
        if (data.TryGetValue(key, out value) && value != null)
        {
            return value.ToString();
        }
        return null;
    }

    public static int readInt(Dictionary<string, object> data, string key)
    {
        object value;
        if (data.TryGetValue(key, out value) && value != null)
        {
            return Convert.ToInt32(value);
        }
        return 0;
    }
}
