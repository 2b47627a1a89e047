using System;

public class DateUtil
{
    /// <summary>
    /// The network time in Unix seconds taken at start (the local clock when it cannot be had).
    /// </summary>
    public static long nowtimeStamp;

    /// <summary>
    /// Now since the Unix epoch: in seconds when isSecond, else in milliseconds.
    /// </summary>
    public static long GetTimeStamp(bool isSecond)
    {
        DateTimeOffset now = DateTimeOffset.UtcNow;
        return isSecond ? now.ToUnixTimeSeconds() : now.ToUnixTimeMilliseconds();
    }

    public static string getCurrentDateTime()
    {
        return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
    }
}
