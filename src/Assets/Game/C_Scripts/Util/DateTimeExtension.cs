/*
 * Converts between DateTime and milliseconds since the Unix epoch, and reads the Description text
 * of enum values.
 */
using System;
using System.ComponentModel;

/// <summary> 时间与毫秒数（1970-01-01 起，同 Java currentTimeMillis） </summary>
public static class DateTimeExtension
{
    /// <summary>
    /// The Unix epoch in UTC; both conversions measure from it.
    /// </summary>
    static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static long currenttimemillis(this DateTime time)
    {
        // ToUniversalTime treats an Unspecified kind as local time, and the cast truncates
        // fractional milliseconds.
        return (long)(time.ToUniversalTime() - epoch).TotalMilliseconds;
    }

    public static DateTime ConvertLongDateTime(long millis)
    {
        // The result is in the local time zone, so it round-trips a value from currenttimemillis
        // back to the same instant.
        return epoch.AddMilliseconds(millis).ToLocalTime();
    }
}

public static class EnumHelper
{
    /// <summary> 枚举值上 [Description] 的文字，没有则是名字 </summary>
    public static string GetDescription(this Enum value)
    {
        // For combined or undefined enum values, ToString names no single field, so GetField finds
        // nothing and the name string is returned.
        System.Reflection.FieldInfo field = value.GetType().GetField(value.ToString());
        if (field != null)
        {
            DescriptionAttribute attr = Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) as DescriptionAttribute;
            if (attr != null)
                return attr.Description;
        }
        return value.ToString();
    }
}
