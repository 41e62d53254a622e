using System;
using System.Globalization;

/// <summary>
/// Dates are kept in the save files as local time, "yyyy-MM-dd HH:mm:ss".
/// </summary>
public static class TimeUtils
{
    const string FORMAT = "yyyy-MM-dd HH:mm:ss";

    public static DateTime GetDateTime()
    {
        return DateTime.Now;
    }

    public static DateTime GetDateTime(string s)
    {
        return DateTime.ParseExact(s, FORMAT, CultureInfo.InvariantCulture);
    }

    public static string GetDateTimeStr()
    {
        return GetDateTimeStr(DateTime.Now);
    }

    public static string GetDateTimeStr(DateTime t)
    {
        return t.ToString(FORMAT, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// How long after b a is: a - b.
    /// </summary>
    public static TimeSpan GetTimeSub(DateTime a, DateTime b)
    {
        return a - b;
    }

    /// <summary>
    /// Whole hours, minutes and seconds, as 05:59:59; 00:00:00 once the time is up.
    /// </summary>
    public static string GetTimeStrExact(float sec)
    {
        int s = Math.Max(0, (int)sec);
        return string.Format("{0:00}:{1:00}:{2:00}", s / 3600, s / 60 % 60, s % 60);
    }
}
