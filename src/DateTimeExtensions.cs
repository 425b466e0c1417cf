/*
 * Formats dates and times as text using the shared date format, time separator and time zone from
 * RenviNexettings, and converts DateTime values to DateTimeOffset. The Format nullable overloads
 * return replaceNull, or an empty string, for null, and otherwise delegate to the matching
 * non-nullable overload. DateTime and DateOnly values are printed as stored, while DateTimeOffset
 * values are first shifted into the configured time zone. Settings are read on every call, so
 * changing RenviNexettings affects all later output.
 */
namespace RenviNex;

public static class DateTimeExtensions
{
    public static string FormatDate(this DateTime date, bool minutes = false, bool seconds = false, string? timeSeparator = null)
    {
        var format = RenviNexettings.DateFormat;
        // A caller-supplied separator, even an empty one, is kept; only null falls back to the
        // configured one.
        timeSeparator ??= RenviNexettings.TimeSeparator;
        // Asking for seconds forces minutes, so a seconds field never appears without hours and
        // minutes before it.
        if(seconds) 
            minutes = true;

        if (minutes)
        {
            // With the defaults, minutes only gives "dd-MM-yyyy HH:mm" and seconds gives
            // "dd-MM-yyyy HH:mm:ss"; with neither, only the date part is printed.
            format += $" HH{timeSeparator}mm{(seconds ? timeSeparator + "ss" : "")}";
        }

        return date.ToString(format);
    }
    public static string FormatDate(this DateTime? date, bool minutes = false, bool seconds = false, string? timeSeparator = null, string replaceNull = "")
    {
        if (date == null)
        {
            // A null or empty replaceNull both produce an empty string, so the result is never
            // null.
            return !string.IsNullOrEmpty(replaceNull) ? replaceNull : string.Empty;
        }

        return FormatDate(date.Value, minutes, seconds, timeSeparator);
    }
    public static string FormatTime(this DateTime time, bool seconds = false, string? timeSeparator = null)
    {
        timeSeparator ??= RenviNexettings.TimeSeparator;
        // Unlike FormatDate, the time format has no date part and always includes minutes.
        var tm = $"HH{timeSeparator}mm";
        if (seconds)
        {
            tm = $"HH{timeSeparator}mm{timeSeparator}ss";
        }
        return time.ToString(tm);
    }
    public static string FormatTime(this DateTime? time, bool seconds = false, string? timeSeparator = null, string replaceNull = "")
    {
        if (time == null)
        {
            return !string.IsNullOrEmpty(replaceNull) ? replaceNull : string.Empty;
        }

        return FormatTime(time.Value, seconds, timeSeparator);
    }
    public static string FormatDate(this DateOnly date)
    {
        var format = RenviNexettings.DateFormat;
        return date.ToString(format);
    }
    public static string FormatDate(this DateOnly? date, string replaceNull = "")
    {
        if (date == null)
        {
            return !string.IsNullOrEmpty(replaceNull) ? replaceNull : string.Empty;
        }

        return FormatDate(date.Value);
    }
    public static string FormatDate(this DateTimeOffset date, bool minutes = false, bool seconds = false, string? timeSeparator = null)
    {
        var format = RenviNexettings.DateFormat;
        timeSeparator ??= RenviNexettings.TimeSeparator;
        if (seconds)
            minutes = true;

        if (minutes)
        {
            format += $" HH{timeSeparator}mm{(seconds ? timeSeparator + "ss" : "")}";
        }
        
        // The instant is converted to the configured zone before formatting, so the printed clock
        // is that zone's local time rather than the value's own offset; for example, 12:00 +00:00
        // in July prints as 13:00 under Europe/Lisbon.
        return TimeZoneInfo.ConvertTime(date, RenviNexettings.TimeZone).ToString(format);
    }
    public static string FormatDate(this DateTimeOffset? date, bool minutes = false, bool seconds = false, string? timeSeparator = null, string replaceNull = "")
    {
        if (date == null)
        {
            return !string.IsNullOrEmpty(replaceNull) ? replaceNull : string.Empty;
        }

        return FormatDate(date.Value, minutes, seconds, timeSeparator);
    }
    public static string FormatTime(this DateTimeOffset time, bool seconds = false, string? timeSeparator = null)
    {
        timeSeparator ??= RenviNexettings.TimeSeparator;
        var tm = $"HH{timeSeparator}mm";
        if (seconds)
        {
            tm = $"HH{timeSeparator}mm{timeSeparator}ss";
        }
        // Same zone conversion as FormatDate, so a DateTimeOffset time and a DateTimeOffset date
        // for the same value always agree on the hour.
        return TimeZoneInfo.ConvertTime(time, RenviNexettings.TimeZone).ToString(tm);
    }
    public static string FormatTime(this DateTimeOffset? time, bool seconds = false, string? timeSeparator = null, string replaceNull = "")
    {
        if (time == null)
        {
            return !string.IsNullOrEmpty(replaceNull) ? replaceNull : string.Empty;
        }

        return FormatTime(time.Value, seconds, timeSeparator);
    }

    /// <summary>
    /// Converte um DateTime para DateTimeOffset com o Kind especificado.
    /// Caso datetime.Kind seja Unspecified, o kind é obtido do argumento kind.
    /// </summary>
    /// <param name="datetime">Valor DateTime a converter.</param>
    /// <param name="kind">Tipo de DateTimeOffset a usar ao converter um DateTime não especificado.</param>
    /// <returns>DateTimeOffset correspondente.</returns>
    public static DateTimeOffset ConvertToDateTimeOffset(
        this DateTime datetime,
        DateTimeKind kind = DateTimeKind.Local)
    {
        // Utc maps to offset zero and Local to the system offset for that instant, which accounts
        // for daylight saving. Only Unspecified values look at kind, and passing Unspecified as
        // kind throws instead of guessing.
        return datetime.Kind switch
        {
            DateTimeKind.Utc => new DateTimeOffset(datetime, TimeSpan.Zero),                                   // Offset 0
            DateTimeKind.Local => new DateTimeOffset(datetime, TimeZoneInfo.Local.GetUtcOffset(datetime)),     // Offset do sistema
            DateTimeKind.Unspecified => kind switch
            {
                DateTimeKind.Utc => new DateTimeOffset(datetime, TimeSpan.Zero),
                DateTimeKind.Local => new DateTimeOffset(datetime, TimeZoneInfo.Local.GetUtcOffset(datetime)),
                _ => throw new ArgumentOutOfRangeException(nameof(kind), "Unsupported DateTimeKind for unspecified datetime")
            },
            _ => throw new ArgumentOutOfRangeException(nameof(datetime.Kind), "Unsupported DateTimeKind")
        };
    }
    /// <summary>
    /// Converte um DateTime nullable para DateTimeOffset nullable com o Kind especificado.
    /// Caso datetime.Value.Kind seja Unspecified, o kind é obtido do argumento kind.
    /// </summary>
    /// <param name="datetime">Valor DateTime nullable a converter.</param>
    /// <param name="kind">Tipo de DateTimeOffset a usar se datetime.Kind for Unspecified.</param>
    /// <returns>DateTimeOffset nullable correspondente.</returns>
    public static DateTimeOffset? ConvertToDateTimeOffset(
        this DateTime? datetime,
        DateTimeKind kind = DateTimeKind.Local)
    {
        // Null stays null, and kind matters only when the underlying value's Kind is Unspecified.
        return datetime?.ConvertToDateTimeOffset(kind);
    }
}
