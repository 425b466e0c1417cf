/*
 * Formats time spans, either as a day count followed by dias or as a clock-style string produced
 * by the DateTime FormatTime extension.
 */
using System;

namespace RenviNex;

public static class TimeSpanExtensions
{
    public static string GetDaysDiff(this TimeSpan time)
    {
        // Spans under one whole day, such as 23 hours, give an empty string.
        string daysDiff = "";
        if (time.Days > 0)
        {
            daysDiff += $"{time.Days} dias";
        }
        return daysDiff;
    }

    public static string FormatTime(this TimeSpan time, bool seconds = false, string? timeSeparator = null)
    {
        // The span becomes ticks of a DateTime, so negative spans throw because DateTime rejects
        // negative ticks.
        return new DateTime(time.Ticks).FormatTime(seconds, timeSeparator);
    }

    public static string FormatTime(this TimeSpan? time, bool seconds = false, string? timeSeparator = null, string? replaceNull = "")
    {
        if (time is null)
        {
            // A null or empty replaceNull yields an empty string.
            if (!String.IsNullOrEmpty(replaceNull))
                return replaceNull;
            return String.Empty;
        }
        return ((TimeSpan)time).FormatTime(seconds, timeSeparator);
    }
}
